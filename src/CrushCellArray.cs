using EduUtils.Common;

/// <summary>
/// Row type for the crush grid, serializable for the inspector.
/// </summary>
[System.Serializable]
public class CrushCellArray : MultiDimensionalArray<CrushCell>{
	public CrushCellArray (int size) : base (size){
		
	}
}
