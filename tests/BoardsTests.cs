/*
 * Plays four board games through PlayerSession with the typed commands of Play.Run. Each test
 * reads the live scene before every move to choose its next click or drag. Each test starts a
 * session by its manager's name and, where it loops, runs a bounded number of moves until
 * PlayerSession.Result is set. It then checks lives, board contents or the final Result. The
 * Pacman and bone tests pick their targets by scanning grid cells, the frog test ranks cells with
 * the king-move distance Far, and the hex test searches for a drop position with PlaceHexPiece.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static Play;

public class BoardsTests {
	[Fact]
	public void PacmanEatsTheTargetWordsAndPaysALifeForAWrongLetter() {
		// The session must be started first, because Get looks objects up by name in the running
		// scene.
		PlayerSession.Start("PacmanWordGameManager");
		PacmanWordGameManager game = Get<PacmanWordGameManager>("PacmanWordGame");
		GridRep board = game.board;
		// cell(r, c) gives the PacmanWordCell of the element in row r, column c of the board's
		// grid.
		Func<int, int, PacmanWordCell> cell = (r, c) => board.grid[r].elements[c].GetComponent<PacmanWordCell>();
		for (int round = 0; round < 2; round++) {
			// Re-read each round because the current cell moves with every click; p.x is used as
			// the row and p.y as the column.
			GridPoint p = board.getPositionOfDirectChild(game.currentCell);
			int r = p.x, c = p.y;
			// Back along the row to column 0 (always free), down that column, then along the row.
			Action<int, int> go = (tr, tc) => {
				// The lambda changes the captured r and c after each click, so when go returns
				// they hold the cell reached. This first loop is skipped when already on the
				// target row: from (2,5) to (2,1) only the last loop runs, clicking columns 4, 3,
				// 2 and 1.
				for (; c > 0 && r != tr; c--) Run("click cell_" + r + "_" + (c - 1), "wait 0.6");
				// Math.Sign gives the step, +1 or -1, toward the target row.
				for (; r != tr; r += Math.Sign(tr - r)) Run("click cell_" + (r + Math.Sign(tr - r)) + "_" + c, "wait 0.6");
				for (; c != tc; c += Math.Sign(tc - c)) Run("click cell_" + r + "_" + (c + Math.Sign(tc - c)), "wait 0.6");
			};
			// The target is the first row, from the top, that holds any letter flagged canBeEat.
			int target = Enumerable.Range(0, board.rows).First(i => Enumerable.Range(0, board.cols).Any(k => cell(i, k).cellHaveChar && cell(i, k).canBeEat));
			if (round == 0) {
				// The next row, wrapping by modulo: with 4 rows, target 3 gives row 0. A letter
				// there is expected to take one life, leaving 2 active.
				int other = (target + 1) % board.rows;
				go(other, Enumerable.Range(0, board.cols).First(k => cell(other, k).cellHaveChar));
				Assert.Equal(2, game.lifeHUD.lifes.Count(l => l.activeSelf));
			}
			// Ends on the last (rightmost) eatable letter of the target row.
			go(target, Enumerable.Range(0, board.cols).Last(k => cell(target, k).cellHaveChar && cell(target, k).canBeEat));
		}
		Assert.Equal(1, PlayerSession.Result);
	}

	// Seed 21 has no move after two of the first fill's columns: the half-filled board is not shuffled. The board is wider than tall.
	[Fact]
	public void BoneBoardFillsEveryColumnAndClearingTheBonesWayWins() {
		// The second argument is the seed the comment above relies on.
		PlayerSession.Start("PatrocleBonneGridElement", 21);
		Run("wait 2");
		Assert.DoesNotContain(PlayerSession.Lines, l => l.Contains("No more moves"));
		CrushGrid grid = Get<CrushGrid>("Board");
		// After the first fill settles, every cell must hold exactly one tile.
		Assert.All(grid, cell => Assert.Single(cell.GetComponentsInChildren<CrushCellElement>()));
		// At most 200 moves, and the loop stops as soon as a Result is set.
		for (int move = 0; move < 200 && PlayerSession.Result == null; move++) {
			// type maps each cell to its tile's index, with -1 for an empty cell.
			int[,] type = new int[grid.Length, grid[0].elements.Length];
			GridPoint bone = null;
			foreach (CrushCell cell in grid) {
				CrushCellElement tile = cell.GetComponentInChildren<CrushCellElement>();
				GridPoint p = grid.getPositionOfDirectChild(cell);
				type[p.x, p.y] = tile == null ? -1 : tile.cellIndex();
				// The bone is the tile whose index is the last of its children.
				if (tile != null && tile.cellIndex() == tile.children.Length - 1)
					bone = p;
			}
			List<GridPoint> best = null;
			int bestScore = 0;
			// Flood fill: a group grows while it is walked, adding same-type orthogonal
			// neighbours, because getNeighbors is called with false.
			bool[,] seen = new bool[type.GetLength(0), type.GetLength(1)];
			foreach (CrushCell cell in grid) {
				GridPoint p = grid.getPositionOfDirectChild(cell);
				// Visited, empty and bone cells never start a group.
				if (seen[p.x, p.y] || type[p.x, p.y] < 0 || p == bone)
					continue;
				List<GridPoint> group = new List<GridPoint> { p };
				seen[p.x, p.y] = true;
				for (int i = 0; i < group.Count; i++)
					foreach (GridPoint n in grid.getNeighbors(group[i], false))
						if (!seen[n.x, n.y] && type[n.x, n.y] == type[p.x, p.y]) {
							seen[n.x, n.y] = true;
							group.Add(n);
						}
				// Tiles left of the bone in its row first, then in the rows beside it.
				int score = group.Count + group.Sum(g => bone == null || g.y >= bone.y ? 0 : g.x == bone.x ? 10000 : Math.Abs(g.x - bone.x) == 1 ? 100 : 0);
				// Single tiles are never chosen. When no group of two exists, the move just waits
				// a second.
				if (group.Count > 1 && score > bestScore) {
					best = group;
					bestScore = score;
				}
			}
			// Clicks the group's seed cell, the first one found.
			Run(best == null ? "wait 1" : "click cell_" + best[0].x + "_" + best[0].y, "wait 1.5");
		}
		Assert.Equal(1, PlayerSession.Result);
		Assert.Equal(2, Get<PatrocleBonneGridElement>("BoneBoard").eatenBones);
	}

	/// <summary>
	/// Chebyshev distance, counted in king moves: (0,0) to (2,1) gives 2.
	/// </summary>
	static int Far(GridPoint a, GridPoint b) => Math.Max(Math.Abs(a.x - b.x), Math.Abs(a.y - b.y));

	// Level 2 starts with Frog1 walled in by a stone pocket and Frog2: it stays, and the frogs after it still move.
	[Fact]
	public void PatrocleCatchesEveryFrogOfBothLevels() {
		PlayerSession.Start("PatrocleCatchFrogGame");
		bool trapChecked = false;
		for (int turn = 0; turn < 150 && PlayerSession.Result == null; turn++) {
			// Re-read every turn because level 2 is a new clone; the last manager found is taken.
			LevelGridManager level = UnityEngine.Object.FindObjectsOfType<LevelGridManager>().Last();
			FrogGridController[] frogs = level.Frogs.Where(f => f.gameObject.activeSelf).ToArray();
			MainGrid grid = level.Patrocle.Grid;
			// p is null when Patrocle's parent cell isn't a direct child of the grid; that turn,
			// like one with no active frog or no clickable Patrocle, only waits.
			GridPoint p = grid.getPositionOfDirectChild(level.Patrocle.transform.parent.GetComponent<CellType>());
			if (frogs.Length == 0 || !level.Patrocle.canClick || p == null) {
				Run("wait 1");
				continue;
			}
			// Records all frogs, inactive ones too, so the indices match level.Frogs in the trap
			// check.
			GridPoint[] before = level.Frogs.Select(f => f.cellPoint).ToArray();
			// The nearest active frog by Far.
			GridPoint frog = frogs.Select(f => f.cellPoint).OrderBy(f => Far(p, f)).First();
			CellType.Type at = grid[frog.x][frog.y].cellType;
			GameButtonsAction jump = level.Buttons[2], mow = level.Buttons[1];
			GridPoint to = frog;
			// Cases: an adjacent bush is mowed and then clicked, an empty cell two away is jumped
			// to, and an adjacent empty cell is clicked directly. Otherwise Patrocle steps to the
			// empty neighbour, diagonals included, closest to the frog by squared distance.
			if (Far(p, frog) == 1 && at == CellType.Type.BUSH && mow.canClick)
				Run("click mow");
			else if (Far(p, frog) == 2 && at == CellType.Type.EMPTY && jump.canClick)
				Run("click jump");
			else if (Far(p, frog) != 1 || at != CellType.Type.EMPTY)
				to = grid.getNeighbors(p, true).Where(n => grid[n.x][n.y].cellType == CellType.Type.EMPTY)
					.OrderBy(n => (n.x - frog.x) * (n.x - frog.x) + (n.y - frog.y) * (n.y - frog.y)).First();
			Run("click cell_" + to.x + "_" + to.y, "wait 1");
			// Runs once, on the first move made in Level2, and compares against the cells recorded
			// before that click.
			if (level.name == "Level2(Clone)" && !trapChecked) {
				trapChecked = true;
				Assert.Equal(before[0], level.Frogs[0].cellPoint);
				Assert.NotEqual(before[1], level.Frogs[1].cellPoint);
				Assert.NotEqual(before[2], level.Frogs[2].cellPoint);
			}
		}
		// Fails if the level 2 check never ran.
		Assert.True(trapChecked);
		Assert.DoesNotContain(PlayerSession.Lines, l => l.Contains("Exception"));
		Assert.Equal(1, PlayerSession.Result);
	}

	static LevelHexManager HexLevel() => UnityEngine.Object.FindObjectsOfType<LevelHexManager>().Last();

	/// <summary>Drags the piece so that each hex lands on a free cell, the first such fit.</summary>
	static void PlaceHexPiece(PartDragger piece) {
		// freeAt finds the board cell within 0.1 units of v whose CurrentChildIndex isn't 1 and
		// whose CellState isn't used, or null.
		Func<Vector3, ObjectSequence> freeAt = v => piece.AllCells.FirstOrDefault(c => c.CurrentChildIndex != 1 && !c.GetComponent<CellState>().isUsed
			&& Vector3.Distance(c.transform.position, v) < 0.1f);
		// Each shape's offset from shape 0 is added to a candidate cell to find where that shape
		// would land.
		Vector3 first = piece.AllShapes[0].transform.localPosition;
		ObjectSequence cell = piece.AllCells.First(c => freeAt(c.transform.position) != null
			&& piece.AllShapes.All(s => freeAt(c.transform.position + s.transform.localPosition - first) != null));
		// InvariantCulture keeps '.' as the decimal point in the command whatever the locale.
		Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2}", piece.AllShapes[0].name, cell.transform.position.x, cell.transform.position.y), "wait 0.5");
		Assert.True(piece.isPlaced);
	}

	[Fact]
	public void HexPiecesFillBothLevelsAfterABadDropAndAReload() {
		PlayerSession.Start("HexPuzzleMain");
		PartDragger firstPiece = HexLevel().LevelParts[0];
		Vector3 start = firstPiece.transform.position;
		// A drop at (0, -1) must leave the piece unplaced and back at its start.
		Run("drag " + firstPiece.AllShapes[0].name + " 0 -1", "wait 1");
		Assert.False(firstPiece.isPlaced);
		Assert.Equal(start, firstPiece.transform.position);
		// Parts marked notUsed are skipped.
		foreach (PartDragger piece in HexLevel().LevelParts.Where(p => !p.notUsed))
			PlaceHexPiece(piece);
		Run("wait 5");
		Assert.Equal("Level2(Clone)", HexLevel().name);
		PlaceHexPiece(HexLevel().LevelParts[0]);
		// After the reload, the piece placed before it must be unplaced.
		Run("click ReloadButton", "wait 3");
		Assert.False(HexLevel().LevelParts[0].isPlaced);
		foreach (PartDragger piece in HexLevel().LevelParts.Where(p => !p.notUsed))
			PlaceHexPiece(piece);
		Run("wait 5");
		Assert.Equal(1, PlayerSession.Result);
	}
}
