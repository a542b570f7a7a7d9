/*
 * Grid of CellType cells, indexed Grid[x][y] by Patrocle and the frogs.
 */
using UnityEngine;
using EduUtils.GameUtil;

public class MainGrid : GridRepGenereic<CellType, GridCellArray> {
}
