using EduUtils.GameUtil;

/// <summary>
/// Grid of CrushCell cells; indexed [x][y].
/// </summary>
public class CrushGrid : GridRepGenereic<CrushCell, CrushCellArray> {
}
