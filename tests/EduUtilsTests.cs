/*
 * Tests EduUtils parts directly through EngineDriver: grid lookups, Randomizer rules, mouse event
 * order, fade events and ObjectSequence switching. The constructor clears the driver and adds a
 * tagged main camera with EDUCam, so each test builds its own objects from scratch.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using Xunit;

public class EduUtilsTests {
	public EduUtilsTests() {
		EngineDriver.Clear();
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		// At z -10 the camera faces the boxes at z 0 and 1, so Pointer can turn a world x into a
		// screen point.
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<EDUCam>();
	}

	/// <summary>
	/// Sorted "x,y" strings, so the comparison ignores the order of neighbours.
	/// </summary>
	static string Pts(IEnumerable<GridPoint> ps) => string.Join(" ", ps.Select(p => p.x + "," + p.y).OrderBy(s => s));

	// 3 rows of 4 cells, read from the hierarchy.
	static GridRep Grid() {
		GameObject go = new GameObject("Grid");
		for (int x = 0; x < 3; x++) {
			GameObject row = new GameObject("Row" + x);
			row.transform.SetParent(go.transform);
			for (int y = 0; y < 4; y++)
				new GameObject("Cell" + x + y).transform.SetParent(row.transform);
		}
		return go.AddComponent<GridRep>();
	}

	[Fact]
	public void NeighboursStayOnTheBoardWithAndWithoutDiagonals() {
		GridRep g = Grid();
		// The corner (0,0) has 2 orthogonal neighbours, or 3 with diagonals; the inner cell (1,2)
		// has all 8.
		Assert.Equal("0,1 1,0", Pts(g.getNeighbors(new GridPoint(0, 0), false)));
		Assert.Equal("0,1 1,0 1,1", Pts(g.getNeighbors(new GridPoint(0, 0), true)));
		Assert.Equal("1,3 2,2", Pts(g.getNeighbors(new GridPoint(2, 3), false)));
		Assert.Equal("0,1 1,0 1,2 2,1", Pts(g.getNeighbors(new GridPoint(1, 1), false)));
		Assert.Equal(8, g.getNeighbors(new GridPoint(1, 2), true).Length);
	}

	[Fact]
	public void OffTheBoardGivesNullAndPositionsFindTheirCells() {
		GridRep g = Grid();
		GameObject corner = g.getChild(new GridPoint(2, 3));
		Assert.Equal("Cell23", corner.name);
		Assert.Equal(new GridPoint(2, 3), g.getPositionOfDirectChild(corner));
		// Positions right of and below the corner fall off the board, at (2,4) and (3,3), and
		// getChild gives null for them and for negative coordinates.
		Assert.Equal(new GridPoint(2, 4), g.getPositionToRight(corner));
		Assert.Equal(new GridPoint(3, 3), g.getPositionBelow(corner));
		Assert.Null(g.getChild(g.getPositionToRight(corner)));
		Assert.Null(g.getChild(g.getPositionBelow(corner)));
		Assert.Null(g.getChild(new GridPoint(-1, 0)));
		Assert.Null(g.getChild(new GridPoint(0, -1)));
		Assert.Equal("Cell13", g.getAbove(new GridPoint(2, 3)).name);
		Assert.Equal("Cell22", g.getToLeft(new GridPoint(2, 3)).name);
	}

	[Fact]
	public void RandomizerSkipsBlockedIndicesAndStartsOverWhenAllAreUsed() {
		// With 5 indices and 2 blocked, the first four draws are the other four. Then none are
		// left, and getLastBlock is the last draw.
		Randomizer r = new Randomizer(new int[5]);
		r.randomRule.addBlock(2);
		int[] first = Enumerable.Range(0, 4).Select(_ => r.getRandom()).ToArray();
		Assert.Equal(new[] { 0, 1, 3, 4 }, first.OrderBy(i => i));
		Assert.False(r.randomRule.hasNumbersLeft());
		Assert.Equal(first[3], r.randomRule.getLastBlock());
		// Every later round of 5 covers all five indices, 2 included, so the block holds only for
		// the first pass.
		for (int round = 0; round < 3; round++)
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(_ => r.getRandom()).OrderBy(i => i));
		// The bounds 3 and 6 are inclusive: the first 4 draws are a permutation of 3..6, and all
		// 40 stay in range.
		Randomizer range = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom>(3, 6);
		int[] draws = Enumerable.Range(0, 40).Select(_ => range.getRandom()).ToArray();
		Assert.Equal(new[] { 3, 4, 5, 6 }, draws.Take(4).OrderBy(i => i));
		Assert.All(draws, d => Assert.InRange(d, 3, 6));
	}

	// A clickable box of 2x2 world units at (x, y, z) that records its events.
	static List<MouseEventType> Box(string name, float x, float z = 0) {
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, z);
		go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		List<MouseEventType> log = new List<MouseEventType>();
		go.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => { Assert.Same(go, target); log.Add(type); };
		return log;
	}

	/// <summary>
	/// Moves the pointer and takes one engine step; a null button leaves the button state as it
	/// was.
	/// </summary>
	static void Pointer(float x, bool? button = null) {
		EngineDriver.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(x, 0, 0)));
		if (button.HasValue)
			EngineDriver.SetMouseButton(0, button.Value);
		EngineDriver.Step();
	}

	[Fact]
	public void ATapOnTheFrontObjectGivesDownPressedUpClick() {
		// Behind overlaps Front but lies farther from the camera, so only Front gets events.
		List<MouseEventType> front = Box("Front", 0), behind = Box("Behind", 0, 1);
		Pointer(0.5f, true);
		Pointer(0.5f);
		Pointer(0.5f, false);
		Assert.Equal(new[] { MouseEventType.DOWN, MouseEventType.PRESSED, MouseEventType.UP, MouseEventType.CLICK }, front);
		Assert.Empty(behind);
	}

	[Fact]
	public void ReleasingOffTheObjectGivesUpWithoutClick() {
		List<MouseEventType> a = Box("A", 0);
		// Releasing at 5, outside the range -1 to 1, gives UP but no CLICK.
		Pointer(0, true);
		Pointer(5);
		Pointer(5, false);
		Assert.Equal(new[] { MouseEventType.DOWN, MouseEventType.PRESSED, MouseEventType.UP }, a);
	}

	[Fact]
	public void DraggingAcrossObjectsWithCaptureGivesExitThenPressedOnTheOther() {
		List<MouseEventType> a = Box("A", 0), b = Box("B", 3);
		// With capture on, a drag from A at 0 to B at 3 gives A an EXIT and B a PRESSED, while the
		// release still reaches A as UP.
		MouseEventProccessor.Instance.captureMouseMouveEvents = true;
		Pointer(0, true);
		Pointer(3);
		Pointer(3, false);
		Assert.Equal(new[] { MouseEventType.DOWN, MouseEventType.PRESSED, MouseEventType.EXIT, MouseEventType.UP }, a);
		Assert.Equal(new[] { MouseEventType.PRESSED }, b);
	}

	[Fact]
	public void FadeGoesInTransitionThenVisibleWhileCoveredThenInvisible() {
		FadeScreen fade = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		SpriteRenderer cover = fade.GetComponent<SpriteRenderer>();
		List<string> log = new List<string>();
		fade.FadeEvent += (target, state) => log.Add(state + " " + cover.color.a);
		// A second with no fade call raises nothing.
		EngineDriver.Run(1);
		Assert.Empty(log);
		fade.FadeInOut(0.7f, 0.5f);
		// Three seconds cover the whole fade, which raises at alpha 0, then 1, then 0.
		EngineDriver.Run(3);
		Assert.Equal(new[] { "IN_TRANSITION 0", "VISIBLE 1", "INVISIBLE 0" }, log);
	}

	[Fact]
	public void ObjectSequenceShowsOneChildAndRaisesOnEveryCall() {
		GameObject go = new GameObject("Seq");
		// The object is kept inactive while the children are assigned, so activating it shows only
		// C0.
		go.SetActive(false);
		ObjectSequence seq = go.AddComponent<ObjectSequence>();
		seq.children = Enumerable.Range(0, 3).Select(i => new GameObject("C" + i)).ToArray();
		go.SetActive(true);
		string Shown() => string.Join(" ", seq.children.Where(c => c.activeSelf).Select(c => c.name));
		Assert.Equal("C0", Shown());
		List<uint> raised = new List<uint>();
		seq.CurrentChildChanged += (target, index) => { Assert.Same(seq, target); raised.Add(index); };
		seq.setCurrentChildIndex(2);
		Assert.Equal("C2", Shown());
		// Setting the same index again still raises, hence 2 twice in raised.
		seq.setCurrentChildIndex(2u);
		Assert.Equal("C2", Shown());
		seq.setCurrentChildIndex(1);
		Assert.Equal("C1", Shown());
		Assert.Equal(1u, seq.CurrentChildIndex);
		Assert.Equal(new uint[] { 2, 2, 1 }, raised);
	}
}
