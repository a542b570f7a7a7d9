/*
 * Serializable CellType array, sized by its constructor, that holds one line of MainGrid.
 */
using UnityEngine;
using EduUtils.Common;


[System.Serializable]
public class GridCellArray : MultiDimensionalArray<CellType> {
    public GridCellArray(int size) : base(size){
        
    }
}
