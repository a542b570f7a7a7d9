/*
 * Builds the board mini-game scenes in code: each public method creates the camera, cell grids as
 * named row and cell objects, prefab objects and clips, then assigns the game component's fields.
 * FrogLevel and HexLevel each build one level from layout data, and the catch-frog and hex-puzzle
 * methods call them once per level. Cell names and positions follow the loop indices, so rows go
 * downwards and columns rightwards.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;

// The board mini-games: Pacman words, the bone board, catching frogs, the hex puzzle.
public static partial class Scenes {
	/// <summary>A stars effect prefab: a ParticleSystemCleaner over a particle system of one second.</summary>
	static ParticleSystemCleaner BoardStars(Transform holder) {
		GameObject go = Obj("Stars", holder);
		Add<ParticleSystem>(Obj("particles", go.transform));
		return Add<ParticleSystemCleaner>(go);
	}

	public static void PacmanWordGameManager() {
		MainCamera();
		// These letters give both the child names of every letter sequence and array.characters,
		// so child i stands for characters[i]; every letter of the nine words below is among them.
		const string letters = "abcdeghilnoprstuwx";
		string[] letterNames = new string[letters.Length];
		for (int i = 0; i < letters.Length; i++)
			letterNames[i] = letters[i].ToString();
		// Word group i goes with question i: animals, colours, numbers.
		string[][] words = { new[] { "sun", "bed", "cat" }, new[] { "cup", "box", "red" }, new[] { "hat", "pig", "two" } };
		string[] questions = { "eat the animal", "eat the colour", "eat the number" };
		const int rows = 3, cols = 6;

		GameObject board = Obj("Board");
		for (int r = 0; r < rows; r++) {
			Transform row = Obj("row_" + r, board.transform).transform;
			for (int c = 0; c < cols; c++) {
				// Cells are 1.5 apart and centred: columns at x -3.75 to 3.75, rows at y 1.5, 0
				// and -1.5.
				GameObject cell = Obj("cell_" + r + "_" + c, row, c * 1.5f - 3.75f, 1.5f - r * 1.5f);
				ObjectSequence look = AddSeq(cell, "plain", "visited");
				foreach (GameObject child in look.children)
					Seq("letter", child.transform, letterNames).gameObject.SetActive(false);
				Add<PacmanWordCell>(cell);
				Box(cell, 1.5f, 1.5f);
			}
		}
		// The GridRep added here is the one later handed to the manager.
		Add<GridRep>(board);
		PacmanWordArray array = Add<PacmanWordArray>(board);
		array.characters = letters.ToCharArray();
		array.question = new Question[words.Length];
		for (int i = 0; i < words.Length; i++)
			array.question[i] = new Question { stringArray = words[i] };

		LifeHUD hud = Lives(-7, 4, 0.8f);

		PacmanWordGameManager manager = Add<PacmanWordGameManager>(Obj("PacmanWordGame"));
		manager.goodFX = Clip("good");
		manager.badFX = Clip("bad");
		manager.clickFX = Clip("click");
		manager.lifeHUD = hud;
		manager.ball = Seq("Ball", null, "ball", "eating", "hurt");
		manager.question = Seq("Question", null, questions);
		manager.question.transform.position = new Vector3(0, 4);
		manager.board = board.GetComponent<GridRep>();
		manager.toAsk = 2;
	}

	public static void PatrocleBonneGridElement() {
		MainCamera();
		Transform prefabs = Prefabs();
		string[] types = { "red", "green", "blue", "yellow" };
		const int rows = 5, cols = 7;
		const float pitch = 1.8f;

		GameObject board = Obj("Board");
		// Here x counts rows and y columns, so cell_x_y sits at horizontal y * pitch - 4.5 (-4.5
		// to 6.3) and vertical 3.6 - x * pitch (3.6 to -3.6).
		for (int x = 0; x < rows; x++) {
			Transform row = Obj("row_" + x, board.transform).transform;
			for (int y = 0; y < cols; y++) {
				GameObject cell = Obj("cell_" + x + "_" + y, row, y * pitch - 4.5f, 3.6f - x * pitch);
				Add<CrushCell>(cell);
				Box(cell, pitch, pitch);
			}
		}

		// The tile prefab shows four colours plus "bone" as child 4; poofs exist only for the four
		// colours, in the same order.
		CrushCellElement element = AddSeq<CrushCellElement>(Obj("Tile", prefabs), types[0], types[1], types[2], types[3], "bone");
		Transform[] poofs = new Transform[types.Length];
		for (int i = 0; i < types.Length; i++)
			poofs[i] = Obj("poof_" + types[i], prefabs).transform;

		GameObject patrocle = Obj("Patrocle", null, -7.5f, -3);
		PatrocleBonneGridElement manager = Add<PatrocleBonneGridElement>(Obj("BoneBoard"));
		manager.GoodFX = Clip("good");
		manager.BamfFX = Clip("bamf");
		manager.ToCollect = Number("ToCollect", null, -7.5f, 4, "digit");
		manager.Collected = Number("Collected", null, -7.5f, 3, "digit");
		manager.BonneJumpPosition = Obj("BoneJumpPosition", null, -7.5f, -2).transform;
		manager.patrocleEatAnim = Add<Animator>(patrocle);
		manager.bonePrefab = Obj("Bone", prefabs).transform;
		manager.SpufCellAnims = poofs;
		manager.CellPrefab = element;
		manager.CellGrid = Add<CrushGrid>(board);
		manager.bonesToEat = 2;
		manager.distance = 12;
		manager.canClick = true;
	}

	/// <summary>A frog-game level template: the grid (x rows, y columns) from a layout (. empty, s stone, b bush), Patrocle at (3,6), the three buttons, the frogs at the given cells.</summary>
	static LevelGridManager FrogLevel(string name, string[] layout, Transform overFrame, params int[] frogCells) {
		const float pitch = 1.2f;
		GameObject level = Prefab(name);
		GameObject gridObject = Obj("Grid", level.transform);
		for (int x = 0; x < layout.Length; x++) {
			Transform row = Obj("row_" + x, gridObject.transform).transform;
			for (int y = 0; y < layout[x].Length; y++) {
				// With pitch 1.2, an eight-column, five-row layout spans x -3.6 to 4.8 and y 2.4
				// to -2.4.
				GameObject cell = Obj("cell_" + x + "_" + y, row, y * pitch - 3.6f, 2.4f - x * pitch);
				CellType type = AddSeq<CellType>(cell, "empty", "stone", "bush");
				AddSeq(type.children[2], "bush", "frog in bush");
				// Any character other than s or b makes an empty cell; the bush child gets its own
				// sequence for showing a frog inside.
				type.cellType = layout[x][y] == 's' ? CellType.Type.STONE : layout[x][y] == 'b' ? CellType.Type.BUSH : CellType.Type.EMPTY;
				AddSprite(cell);
				Box(cell, pitch, pitch);
			}
		}
		MainGrid grid = Add<MainGrid>(gridObject);

		string[] kinds = { "bark", "mow", "jump" };
		GameButtonsAction[] buttons = new GameButtonsAction[kinds.Length];
		for (int i = 0; i < kinds.Length; i++) {
			GameObject button = Obj(kinds[i], level.transform, -7.5f, 2 - i * 2);
			AddSprite(button);
			Box(button, 1.5f, 1.5f);
			Add<ScalingBar>(Obj("bar", button.transform, 0, -0.9f));
			buttons[i] = Add<GameButtonsAction>(button);
			// Button i gets ClickType value i, so the order of kinds decides each button's type.
			buttons[i].eType = (GameButtonsAction.ClickType)i;
			buttons[i].OverFrame = overFrame;
			buttons[i].decreaseBarDuration = 3;
		}

		string[] faces = { "down", "up", "left", "right" };
		PatrocleGridController controller = AddSeq<PatrocleGridController>(Obj("Patrocle", level.transform), faces);
		foreach (GameObject face in controller.children)
			Add<Animator>(face);
		controller.Grid = grid;
		controller.ActionButtons = buttons;

		LevelGridManager manager = Add<LevelGridManager>(level);
		manager.Patrocle = controller;
		manager.Buttons = buttons;
		// frogCells holds x, y pairs, and integer division drops an unpaired last value: Level2's
		// 0, 0, 0, 1, 3, 3 gives frogs at (0, 0), (0, 1) and (3, 3).
		manager.Frogs = new FrogGridController[frogCells.Length / 2];
		for (int i = 0; i < manager.Frogs.Length; i++) {
			FrogGridController f = AddSeq<FrogGridController>(Obj("Frog" + (i + 1), level.transform), faces);
			f.Patrocle = controller;
			f.Grid = grid;
			f.x_pos = frogCells[2 * i];
			f.y_pos = frogCells[2 * i + 1];
			manager.Frogs[i] = f;
		}
		return manager;
	}

	public static void PatrocleCatchFrogGame() {
		MainCamera();
		Transform prefabs = Prefabs();
		Transform frame = Obj("ButtonFrame", prefabs).transform;
		PatrocleCatchFrogGame manager = Add<PatrocleCatchFrogGame>(Obj("CatchFrogGame"));
		manager.GoodFX = Clip("good");
		manager.ClickFX = Clip("click");
		// The sounds follow the bark, mow, jump order of the level buttons.
		manager.ButtonSounds = new[] { Clip("bark"), Clip("mow"), Clip("jump") };
		manager.starsFX = BoardStars(prefabs);
		// Level1 has one stone, one bush and one frog; Level2 has five stones, one bush and three
		// frogs.
		manager.Levels = new[] {
			FrogLevel("Level1", new[] { "........", "..s.....", "....b...", "........", "........" }, frame, 1, 3),
			FrogLevel("Level2", new[] { "........", "ss..s...", ".....b..", "..s.....", "......s." }, frame, 0, 0, 0, 1, 3, 3),
		};
	}

	/// <summary>A hex-puzzle level template: hex cells at the given points (the blocked ones show child 1) and pieces of hexes, each piece a start point and its hexes' offsets.</summary>
	static LevelHexManager HexLevel(string name, float[] cells, int[] blocked, float[][] pieces, int decoy = -1) {
		GameObject level = Prefab(name);
		Transform cellsRoot = Obj("Cells", level.transform).transform;
		ObjectSequence[] all = new ObjectSequence[cells.Length / 2];
		for (int i = 0; i < all.Length; i++) {
			// cells holds x, y pairs, one hex per pair; each hex gets nine state children, and the
			// blocked indices switch to child 1 once all hexes exist.
			all[i] = Seq("hex_" + i, cellsRoot, "free", "blocked", "lit", "3", "4", "5", "6", "7", "done");
			all[i].transform.localPosition = new Vector3(cells[2 * i], cells[2 * i + 1]);
			Add<CellState>(all[i].gameObject);
		}
		foreach (int b in blocked)
			all[b].setCurrentChildIndex(1);
		PartDragger[] parts = new PartDragger[pieces.Length];
		for (int p = 0; p < pieces.Length; p++) {
			string piece = "Piece" + (char)('A' + p);
			GameObject go = Obj(piece, level.transform, pieces[p][0], pieces[p][1]);
			Add<Rigidbody2D>(go).bodyType = RigidbodyType2D.Kinematic;
			parts[p] = Add<PartDragger>(go);
			parts[p].AllCells = all;
			parts[p].Distance = 10;
			// The default decoy of -1 matches no index, so no piece is marked unused.
			parts[p].notUsed = p == decoy;
			// After a piece's start point, its array lists one offset pair per hex: {4, -3, 0, 0}
			// is a single hex at (4, -3).
			parts[p].AllShapes = new PolygonCollider2D[(pieces[p].Length - 2) / 2];
			for (int s = 0; s < parts[p].AllShapes.Length; s++) {
				ObjectSequence shape = Seq(piece + (s + 1), go.transform, "tile");
				shape.transform.localPosition = new Vector3(pieces[p][2 + 2 * s], pieces[p][3 + 2 * s]);
				AddSprite(shape.children[0]);
				parts[p].AllShapes[s] = Add<PolygonCollider2D>(shape.gameObject);
			}
		}
		LevelHexManager manager = Add<LevelHexManager>(level);
		manager.AllCells = all;
		manager.LevelParts = parts;
		return manager;
	}

	public static void HexPuzzleMain() {
		MainCamera();
		Transform prefabs = Prefabs();
		HexPuzzleMain manager = Add<HexPuzzleMain>(Obj("HexPuzzle"));
		manager.GoodFX = Clip("good");
		manager.dropFX = Clip("drop");
		GameObject reload = Obj("ReloadButton", null, 7.5f, 4);
		Box(reload, 1, 1);
		manager.ReloadButton = reload.transform;
		manager.StarsFX = BoardStars(prefabs);
		// 0.866 approximates the square root of 3 over 2, the vertical distance between rows of
		// hexes whose centres are 1 apart; Level2's second row is shifted by half a hex.
		const float h = 0.866f;
		// Level1 is four free hexes in a row with two side-by-side pairs; Level2 has two rows of
		// three, blocks hex 4, and makes the single-hex piece C the decoy.
		manager.Levels = new[] {
			HexLevel("Level1", new[] { -1.5f, 1.5f, -0.5f, 1.5f, 0.5f, 1.5f, 1.5f, 1.5f }, new int[0],
				new[] { new[] { -5f, -3f, 0, 0, 1, 0 }, new[] { 3f, -3f, 0, 0, 1, 0 } }),
			HexLevel("Level2", new[] { -1f, 1.5f, 0, 1.5f, 1, 1.5f, -0.5f, 1.5f - h, 0.5f, 1.5f - h, 1.5f, 1.5f - h }, new[] { 4 },
				new[] { new[] { -5f, -3f, 0, 0, 1, 0 }, new[] { 0f, -3f, 0, 0, 0.5f, -h }, new[] { 4f, -3f, 0, 0 } }, 2),
		};
	}
}
