/*
 * Serializable MultiDimensionalArray of CoinDraggerCell that passes its size straight to the base.
 */
using UnityEngine;
using EduUtils.Common;

[System.Serializable]
public class CoinDragerArray : MultiDimensionalArray<CoinDraggerCell>{
	public CoinDragerArray (int size) : base (size){
		
	}
}
