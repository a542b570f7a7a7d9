/*
 * Builds five puzzle scenes: a coin-sliding grid, a snapping block grid, one-stroke figures, a
 * draggable path and a punctuation game. Each method makes the camera and a manager root, which
 * Load activates after the method returns. Each level is a Prefab root that stays inactive,
 * reachable only through the manager's fields. Layouts come from inline arrays: "row,col,type"
 * strings, points with index pairs, or mark orders. The grid builders find a block's cell by child
 * index, so the rows and cells must be created first and in order.
 */
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

/// <summary>The level puzzles with dragging.</summary>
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
			// Prefab roots are not added to the roots list, so the level and everything under it
			// stays inactive after Load.
			CoinDraggerLevel level = game.Levels[l] = Add<CoinDraggerLevel>(Prefab("Level" + (l + 1)));
			level.grid = Add<CoinDraggerGrid>(Obj("Grid", level.transform));
			for (int x = 0; x < 6; x++) {
				Transform row = Obj("row_" + x, level.grid.transform).transform;
				for (int y = 0; y < 6; y++) {
					// Column y maps to local x and row x to local y, both centred on 2.5, so cell
					// 0,0 sits at (-4.5, 4.5) and cell 5,5 at (4.5, -4.5).
					CoinDraggerCell cell = Add<CoinDraggerCell>(Obj("cell_" + x + "_" + y, row, (y - 2.5f) * 1.8f, (2.5f - x) * 1.8f));
					cell.gridPosition = new GridPoint(x, y);
					// The exit is in the top row: column 2 in level 1 and column 1 in level 2, the
					// same columns as each level's COIN entry.
					cell.isExitCell = x == 0 && y == (l == 0 ? 2 : 1);
				}
			}
			foreach (string block in levels[l]) {
				string[] fields = block.Split(',');
				int x = int.Parse(fields[0]), y = int.Parse(fields[1]);
				// Enum.Parse is case-sensitive and throws on a name that ShapeType lacks, so the
				// third field must match exactly.
				var type = System.Enum.Parse<CoinDraggerShape.ShapeType>(fields[2]);
				bool horizontal = type == CoinDraggerShape.ShapeType.HORIZONTAL2 || type == CoinDraggerShape.ShapeType.HORIZONTAL3;
				int length = type == CoinDraggerShape.ShapeType.HORIZONTAL3 || type == CoinDraggerShape.ShapeType.VERTICAL3 ? 3 : 2;
				// This relies on grid child x being row_x and row child y being cell_x_y; a row or
				// column outside 0..5 throws.
				Transform cell = level.grid.transform.GetChild(x).GetChild(y);
				// Non-coin shapes are named from the lowercased type and their cell, e.g.
				// "horizontal3_1_0".
				CoinDraggerShape shape = Add<CoinDraggerShape>(Obj(fields[2] == "COIN" ? "Coin" : fields[2].ToLower() + "_" + x + "_" + y, cell,
					CoinDraggerCell.shapePosition.x, CoinDraggerCell.shapePosition.y));
				shape.shapeType = type;
				shape.gridPosition = new GridPoint(x, y);
				// A COIN is neither horizontal nor length 3, so it is sized as a vertical two-cell
				// block, 1.8 by 3.6.
				BoxCollider2D box = Box(shape.gameObject, horizontal ? 1.8f * length : 1.8f, horizontal ? 1.8f : 1.8f * length);
				// The offset puts the box's top-left corner at the shape origin, so it spreads
				// right and down over its cells; HORIZONTAL3 is 5.4 by 1.8 with offset (2.7,
				// -0.9).
				box.offset = new Vector2(box.size.x / 2, -box.size.y / 2);
			}
		}
	}

	/// <summary>The same puzzle on the Unblock grid: a block's cell is its left (horizontal) or bottom (vertical) one, "row,col,type".</summary>
	public static void SnapToGrid() {
		MainCamera();
		// Here a vertical block names its bottom cell, so the coin over rows 3-4 is "4,2" and
		// VERTICAL_2 over rows 0-1 is "1,5".
		string[][] levels = {
			new[] { "4,2,COIN", "1,0,HORIZONTAL_3", "1,5,VERTICAL_2", "4,4,HORIZONTAL_2" },
			new[] { "5,1,COIN", "2,0,HORIZONTAL_2", "2,3,VERTICAL_3" },
		};
		SnapToGrid game = Add<SnapToGrid>(Obj("SnapToGrid"));
		game.ReloadButton = Obj("ReloadButton", null, 7.5f, 4).transform;
		Box(game.ReloadButton.gameObject, 1, 1);
		game.Levels = new LevelGrid[levels.Length];
		for (int l = 0; l < levels.Length; l++) {
			LevelGrid level = game.Levels[l] = Add<LevelGrid>(Prefab("Level" + (l + 1)));
			level.Grid = Add<UnblockGrid>(Obj("Grid", level.transform));
			for (int x = 0; x < 6; x++) {
				Transform row = Obj("row_" + x, level.Grid.transform).transform;
				for (int y = 0; y < 6; y++) {
					GridCell cell = Add<GridCell>(Obj("cell_" + x + "_" + y, row, (y - 2.5f) * 1.8f, (2.5f - x) * 1.8f));
					AddSprite(cell.gameObject);
					cell.exitCell = x == 0 && y == (l == 0 ? 2 : 1);
				}
			}
			level.AllForms = new DraggerForm[levels[l].Length];
			for (int b = 0; b < levels[l].Length; b++) {
				string[] fields = levels[l][b].Split(',');
				GridCell cell = level.Grid.transform.GetChild(int.Parse(fields[0])).GetChild(int.Parse(fields[1])).GetComponent<GridCell>();
				// The cell, not the form, carries the parsed type; the names use underscores, as
				// in HORIZONTAL_3.
				cell.cellType = System.Enum.Parse<GridCell.CellType>(fields[2]);
				// Underscores are dropped from the name, so HORIZONTAL_3 at 1,0 becomes
				// "horizontal3_1_0".
				GameObject form = Obj(fields[2] == "COIN" ? "Coin" : fields[2].ToLower().Replace("_", "") + "_" + fields[0] + "_" + fields[1], cell.transform);
				// A kinematic body is not moved by gravity or forces.
				Add<Rigidbody2D>(form).bodyType = RigidbodyType2D.Kinematic;
				// Child order sets the indices: 0 empty, 1 H2, 2 H3, 3 V2, 4 V3, 5 coin. Child 0
				// is shown first.
				cell.formSequence = AddSeq(form, "empty", "H2", "H3", "V2", "V3", "coin");
				for (int i = 1; i < cell.formSequence.children.Length; i++)
					Box(cell.formSequence.children[i], (i == 1 ? 2 : i == 2 ? 3 : 1) * 1.8f - 0.2f, (i == 3 || i == 5 ? 2 : i == 4 ? 3 : 1) * 1.8f - 0.2f);
				DraggerForm drag = level.AllForms[b] = Add<DraggerForm>(form);
				drag.Grid = level.Grid;
				// "COIN" does not start with H, so the coin drags only vertically, like a
				// VERTICAL_ form.
				drag.horizontal = fields[2].StartsWith("H");
				drag.vertical = !drag.horizontal;
			}
		}
	}

	/// <summary>Figures to draw in one stroke: circles at points, edges as "from to" indices; two colours of three are drawn at random.</summary>
	public static void LineGame() {
		MainCamera();
		Vector2[][] points = {
			new[] { new Vector2(-3, -2), new Vector2(3, -2), new Vector2(0, 3) },
			new[] { new Vector2(-3, 3), new Vector2(3, 3), new Vector2(3, -3), new Vector2(-3, -3) },
		};
		// Edges are flattened index pairs into that level's points: a triangle, then a square with
		// the diagonal 0-2.
		int[][] edges = { new[] { 0, 1, 1, 2, 2, 0 }, new[] { 0, 1, 1, 2, 2, 3, 3, 0, 0, 2 } };
		string[] colours = { "green", "yellow", "cyan" };
		LineGame game = Add<LineGame>(Obj("LineGame"));
		game.GoodFX = Clip("good");
		game.ReloadButton = Obj("ReloadButton", null, 7.5f, 4).transform;
		Box(game.ReloadButton.gameObject, 1, 1);
		Transform prefabs = Prefabs();
		game.StarsFX = Effect("Stars", prefabs);
		game.Levels = new InputHandler[points.Length];
		for (int l = 0; l < points.Length; l++) {
			InputHandler level = game.Levels[l] = Add<InputHandler>(Prefab("Figure" + (l + 1)));
			level.AllCircles = new ObjectSequence[points[l].Length];
			for (int i = 0; i < points[l].Length; i++) {
				// Circles are named A, B, C… by index, and each shows one of the three colours.
				ObjectSequence circle = level.AllCircles[i] = Seq(((char)('A' + i)).ToString(), level.transform, colours);
				circle.transform.localPosition = points[l][i];
				foreach (GameObject colour in circle.children)
					Add<Animator>(colour);
				Box(circle.gameObject, 1.5f, 1.5f);
				Add<LineRenderer>(circle.gameObject);
				DrawLine draw = Add<DrawLine>(circle.gameObject);
				draw.Level = level;
			}
			// Per-circle neighbour and line lists are filled from the edges in order, then copied
			// into the DrawLine arrays.
			var neighbours = new List<ObjectSequence>[points[l].Length];
			var lines = new List<ConnectedLine>[points[l].Length];
			for (int i = 0; i < neighbours.Length; i++) {
				neighbours[i] = new List<ObjectSequence>();
				lines[i] = new List<ConnectedLine>();
			}
			for (int e = 0; e < edges[l].Length; e += 2) {
				int a = edges[l][e], b = edges[l][e + 1];
				// The line name joins its circles' names, e.g. "line_AB". The fourth child
				// "undrawn" is index 3.
				ObjectSequence seq = Seq("line_" + level.AllCircles[a].name + level.AllCircles[b].name, level.transform, "green", "yellow", "cyan", "undrawn");
				// Each line sits at the midpoint of its ends, so points (-3,-2) and (3,-2) give
				// (0,-2).
				seq.transform.localPosition = new Vector3((points[l][a].x + points[l][b].x) / 2, (points[l][a].y + points[l][b].y) / 2);
				// Every line starts on "undrawn".
				seq.setCurrentChildIndex(3);
				ConnectedLine line = Add<ConnectedLine>(seq.gameObject);
				line.ConnectedCircles = new[] { level.AllCircles[a].GetComponent<DrawLine>(), level.AllCircles[b].GetComponent<DrawLine>() };
				// Edges are undirected, so each end lists the other as a neighbour, and both ends
				// share the same ConnectedLine.
				neighbours[a].Add(level.AllCircles[b]);
				neighbours[b].Add(level.AllCircles[a]);
				lines[a].Add(line);
				lines[b].Add(line);
			}
			for (int i = 0; i < neighbours.Length; i++) {
				DrawLine draw = level.AllCircles[i].GetComponent<DrawLine>();
				draw.ConnectedNeighbors = neighbours[i].ToArray();
				draw.ConnectedLines = lines[i].ToArray();
			}
		}
	}

	/// <summary>Paths from (-7,0) to (7,0) through points dragged in x between limits; hay ("fan"), stones, a patrolling obstacle.</summary>
	public static void FanGameMainScript() {
		MainCamera();
		FanGameMainScript game = Add<FanGameMainScript>(Obj("FanGameMainScript"));
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.ClickFX = Clip("click");
		game.lifeHud = Lives(-7.5f, 4.4f, 0.6f);
		game.AnimalButton = Seq("AnimalButton", null, "play", "pause");
		game.AnimalButton.transform.position = new Vector3(-2, 4.4f);
		Box(game.AnimalButton.gameObject, 1, 1);
		game.ReloadButton = Obj("ReloadButton", null, 7.5f, 4.4f).transform;
		Box(game.ReloadButton.gameObject, 1, 1);
		Transform prefabs = Prefabs();
		game.StarsFX = Effect("Stars", prefabs);
		game.PoofFX = Effect("Poof", prefabs);
		game.Levels = new BooringLevelManager[2];
		for (int l = 0; l < game.Levels.Length; l++) {
			BooringLevelManager level = game.Levels[l] = Add<BooringLevelManager>(Prefab("Level" + (l + 1)));
			Transform root = level.transform;
			level.character = Obj("Animal", root, -7, 0).transform;
			Box(level.character.gameObject, 1, 1);
			Add<Rigidbody2D>(level.character.gameObject).bodyType = RigidbodyType2D.Kinematic;
			level.pathLine = Add<PathLineCreator>(Obj("Path", root, -7, 0));
			level.pathLine.pathRenderer = Add<LineRenderer>(level.pathLine.gameObject);
			level.pathLine.startObject = Obj("start", root, -7, 0).transform;
			level.pathLine.endObject = Obj("end", root, 7, 0).transform;
			// Level 1 has one path point at x 0; level 2 has two, at x -3 and 3.
			float[] pointX = l == 0 ? new[] { 0f } : new[] { -3f, 3f };
			level.pathLine.IntermediateObject = new Transform[pointX.Length];
			for (int i = 0; i < pointX.Length; i++) {
				GameObject point = Obj("point" + (i + 1), root, pointX[i], 0);
				Box(point, 1, 1);
				level.pathLine.IntermediateObject[i] = point.transform;
				// Level 2's second point swings between (3,-3) and (3,3) instead of dragging. It
				// starts at the bottom end, and continue skips the DragableLimit.
				if (l == 1 && i == 1) {
					SpecialCircleControl swing = Add<SpecialCircleControl>(point);
					swing.PointA = Obj("swingBottom", root, 3, -3).transform;
					swing.PointB = Obj("swingTop", root, 3, 3).transform;
					swing.distance = 3;
					point.transform.position = swing.PointA.position;
					continue;
				}
				DragableLimit limit = Add<DragableLimit>(point);
				// The drag limits lie 3 either side of the start, so the point at 0 gets -3 and 3.
				limit.LeftTarget = Obj("left" + (i + 1), root, pointX[i] - 3, 0).transform;
				limit.RighTarget = Obj("right" + (i + 1), root, pointX[i] + 3, 0).transform;
			}
			Vector2[] hay = l == 0 ? new[] { new Vector2(0, 3) } : new[] { new Vector2(-3, -3), new Vector2(3, 2) };
			foreach (Vector2 h in hay)
				Solid("hay", root, h.x, h.y, 1, 1, "fan", true);
			if (l == 0) {
				Solid("stone", root, 3.5f, 0, 1, 1, "stone", true);
				// The guard's Left end is at (-7,-4.5) and its Right end at (-7,4.5), where it
				// starts.
				ObstacleController guard = Add<ObstacleController>(Solid("guard", root, -7, 4.5f, 1, 1, "obstacle", true));
				guard.Left = Obj("guardBottom", root, -7, -4.5f).transform;
				guard.Right = Obj("guardTop", root, -7, 4.5f).transform;
			}
		}
	}

	/// <summary>Four big circles carry the marks; each sheet is a sentence whose slots expect marks in order; two sheets are asked.</summary>
	public static void PunctonMarksManager() {
		MainCamera();
		string[] marks = { "full stop", "comma", "question mark", "exclamation mark" };
		string[] sentences = { "Tom, come here!", "Yes, it is.", "Where is Ana?" };
		// Each order lists mark indices for the sentence's slots, left to right: "Tom, come here!"
		// expects comma then exclamation mark (1, 3).
		int[][] orders = { new[] { 1, 3 }, new[] { 1, 0 }, new[] { 2 } };
		PunctonMarksManager game = Add<PunctonMarksManager>(Obj("PunctonMarksManager"));
		game.goodFX = Clip("good");
		game.badFX = Clip("bad");
		game.lifeHUD = Lives(-7.5f, 4.4f, 0.6f);
		game.bigCircles = new ObjectSequence[marks.Length];
		for (int i = 0; i < marks.Length; i++) {
			// Each big circle holds all four marks but shows mark i. The circles stand 4 apart, at
			// x -6, -2, 2 and 6.
			ObjectSequence circle = game.bigCircles[i] = SpriteSeq("circle" + (i + 1), null, marks);
			circle.transform.position = new Vector3(-6 + 4 * i, -3);
			circle.setCurrentChildIndex(i);
			AddSprite(circle.gameObject);
			Box(circle.gameObject, 1.5f, 1.5f);
		}
		game.boat = Obj("boat", null, -6, 0).transform;
		game.patrocle = Seq("Patrocle", game.boat, "normal", "dive", "hit", "sad");
		game.patrocle.transform.localPosition = new Vector3(0, 0.5f);
		game.paperMaxY = 9;
		game.paperPosition = Obj("paperPosition", null, 0, 2.5f).transform;
		game.paper = Seq("paper", null, sentences);
		// The paper starts at paperMaxY, well above paperPosition's y of 2.5.
		game.paper.transform.position = new Vector3(0, game.paperMaxY);
		for (int s = 0; s < sentences.Length; s++) {
			Transform sheet = game.paper.children[s].transform;
			Add<MarksOrder>(sheet.gameObject).marksOrder = new List<int>(orders[s]);
			for (int m = 0; m < orders[s].Length; m++) {
				// Slots are 4 apart from x -2, so a two-mark sentence uses x -2 and 2.
				GameObject slot = Obj("slot" + (m + 1), sheet, -2 + 4 * m, 0);
				// The hidden mark sequence is the slot's first child. The dim/lit sequence added
				// next covers only its own two children.
				SpriteSeq("mark", slot.transform, marks).gameObject.SetActive(false);
				AddSeq(slot, "dim", "lit");
			}
		}
		// Placing the particle system under a Prefabs holder keeps it inactive.
		game.spoof = Add<ParticleSystem>(Obj("Spoof", Prefabs()));
		game.boatExitXSecene = 11;
		game.boatEnterXSecene = -11;
		game.boatWaitXScene = -6;
		// Two of the three sentences are asked.
		game.toAsk = 2;
	}
}
