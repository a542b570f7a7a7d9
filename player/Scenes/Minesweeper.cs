using EduUtils.GameUtil;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// A hex board on doubled rows: cell (row, col) is on the board when row + col is even, the other slots are inactive;
	/// a cell's neighbours are two rows up and down and the four diagonals. A cell shows Cover, then Content: Number (its
	/// child index is the count; child 0 is an empty cell) or Mine (child 1 the hot mine after a loss).
	/// </summary>
	public static void MinesweeperGameManager() {
		MainCamera();
		const int rows = 9, cols = 7;
		GameObject board = Obj("Board");
		for (int r = 0; r < rows; r++) {
			Transform row = Obj("Row " + r, board.transform).transform;
			for (int c = 0; c < cols; c++) {
				float x = (c - (cols - 1) / 2f) * 0.9f, y = ((rows - 1) / 2f - r) * 0.5f;
				if ((r + c) % 2 != 0) {
					Obj("Slot " + r + "," + c, row, x, y).SetActive(false);
					continue;
				}
				GameObject cell = Seq("Cell " + r + "," + c, row, "Cover", "Content").gameObject;
				cell.transform.localPosition = new Vector3(x, y);
				Box(cell, 0.8f, 0.9f);
				Add<MinesweeperCell>(cell);
				GameObject content = cell.transform.GetChild(1).gameObject;
				AddSeq(content, "Number", "Mine");
				AddSeq(content.transform.GetChild(0).gameObject, "Empty", "1", "2", "3", "4", "5", "6");
				AddSeq(content.transform.GetChild(1).gameObject, "Mine", "Hot Mine");
			}
		}
		GridRep grid = Add<GridRep>(board);
		MinesweeperBoard boardManager = Add<MinesweeperBoard>(board);
		boardManager.board = grid;
		GameObject bar = Obj("Timer Bar", null, 0, 4);
		MinesweeperGameManager manager = Add<MinesweeperGameManager>(Obj("Minesweeper"));
		manager.endGameGoodFX = Clip("Won Sound");
		manager.hotFX = Clip("Hot Sound");
		manager.clickFX = Clip("Click Sound");
		manager.barRenderer = AddSprite(bar);
		manager.barRenderer.size = new Vector2(8, 0.4f);
		manager.boardGrid = grid;
		manager.boardManager = boardManager;
		manager.bombNumbers = 5;
		manager.time = 20;
	}
}
