/*
 * Serializable MultiDimensionalArray of GridCell that passes its size straight to the base.
 */
using UnityEngine;

[System.Serializable]
public class UnblockCellArray : EduUtils.Common.MultiDimensionalArray<GridCell>{
	public UnblockCellArray (int size) : base (size){
		
	}
}
