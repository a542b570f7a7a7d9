/*
 * GridRepGenereic specialised to GridCell and UnblockCellArray, with no members of its own.
 */
using UnityEngine;

public class UnblockGrid : EduUtils.GameUtil.GridRepGenereic<GridCell,UnblockCellArray> {

}
