using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>The level puzzles with dragging (issue 9).</summary>
public static partial class Scenes {
	/// <summary>Rush hour on a 6x6 grid of 1.8-unit cells: row x goes down, column y right; blocks as "row,col,type".</summary>
	public static void CoinDragerGame() {
		MainCamera();
		string[][] levels = {
			new[] { "3,2,COIN", "1,0,HORIZONTAL3", "0,5,VERTICAL2", "4,4,HORIZONTAL2" },
			new[] { "4,1,COIN", "2,0,HORIZONTAL2", "0,3,VERTICAL3" },
		};
		CoinDragerGame game = Add<CoinDragerGame>(Obj("CoinDragerGame"));
		game.GoodFX = Clip("good");
		game.ReloadButton = Obj("ReloadButton", null, 7.5f, 4);
		Box(game.ReloadButton, 1, 1);
		game.Levels = new CoinDraggerLevel[levels.Length];
		for (int l = 0; l < levels.Length; l++) {
			CoinDraggerLevel level = Add<CoinDraggerLevel>(Prefab("Level" + (l + 1)));
			level.grid = Add<CoinDraggerGrid>(Obj("Grid", level.transform));
			for (int x = 0; x < 6; x++) {
				Transform row = Obj("row_" + x, level.grid.transform).transform;
				for (int y = 0; y < 6; y++) {
					CoinDraggerCell cell = Add<CoinDraggerCell>(Obj("cell_" + x + "_" + y, row, (y - 2.5f) * 1.8f, (2.5f - x) * 1.8f));
					cell.gridPosition = new GridPoint(x, y);
					cell.isExitCell = x == 0 && y == (l == 0 ? 2 : 1);
				}
			}
			foreach (string block in levels[l]) {
				string[] p = block.Split(',');
				int x = int.Parse(p[0]), y = int.Parse(p[1]);
				var type = System.Enum.Parse<CoinDraggerShape.ShapeType>(p[2]);
				bool horizontal = type == CoinDraggerShape.ShapeType.HORIZONTAL2 || type == CoinDraggerShape.ShapeType.HORIZONTAL3;
				int length = type == CoinDraggerShape.ShapeType.HORIZONTAL3 || type == CoinDraggerShape.ShapeType.VERTICAL3 ? 3 : 2;
				Transform cell = level.grid.transform.GetChild(x).GetChild(y);
				CoinDraggerShape shape = Add<CoinDraggerShape>(Obj(p[2] == "COIN" ? "Coin" : p[2].ToLower() + "_" + x + "_" + y, cell,
					CoinDraggerCell.shapePosition.x, CoinDraggerCell.shapePosition.y));
				shape.shapeType = type;
				shape.gridPosition = new GridPoint(x, y);
				BoxCollider2D box = Box(shape.gameObject, horizontal ? 1.8f * length : 1.8f, horizontal ? 1.8f : 1.8f * length);
				box.offset = new Vector2(box.size.x / 2, -box.size.y / 2);
			}
		}
	}
}
