/*
 * Plays the grid and line puzzles with drag, press, point and release commands given in world
 * coordinates. The tests check block grid positions, sequence indices, lives and
 * PlayerSession.Result, in both winning and losing runs.
 */
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static Play;

public class PuzzlesTests {
	[Fact]
	public void CoinDraggerBlocksStopAtBlocksAndWallsAndBothLevelsWin() {
		PlayerSession.Start("CoinDragerGame");
		Run("drag Coin -0.9 4", "drag horizontal3_1_0 -6 2.7", "drag horizontal3_1_0 2.7 2.7");
		// Blocks stop the coin at grid row 2, and the horizontal block, dragged both ways, ends at
		// column 2.
		Assert.Equal(2, Get<CoinDraggerShape>("Coin").gridPosition.x);
		Assert.Equal(2, Get<CoinDraggerShape>("horizontal3_1_0").gridPosition.y);
		Run("drag vertical2_0_5 4.5 -3", "drag horizontal3_1_0 4 2.7", "drag Coin -0.9 5", "wait 3");
		Assert.Null(PlayerSession.Result);
		Run("drag vertical3_0_3 0.9 -5", "drag horizontal2_2_0 2 0.9", "drag Coin -2.7 9", "wait 2");
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void SnapToGridBlocksDoNotPassThroughAndTheLastLevelWins() {
		PlayerSession.Start("SnapToGrid");
		Run("drag Coin -0.9 5");
		// A coin dragged into a blocked path stays at y 0, compared to two decimals.
		Assert.Equal(0, PlayerSession.Find("Coin").transform.position.y, 2);
		Run("drag horizontal3_1_0 4 2.7", "drag vertical2_1_5 4.5 -4", "drag horizontal3_1_0 4 2.7", "drag Coin -0.9 5", "wait 1.9");
		// The coin flies for 1 s, the fade covers the screen in 0.5 s and stays 0.7 s: the swap is under cover.
		Assert.NotNull(PlayerSession.Find("Level2(Clone)"));
		Run("drag vertical3_2_3 0.9 -4", "drag horizontal2_2_0 0 0.9", "drag Coin -2.7 6", "wait 2");
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void SnapToGridBlockFlungPastTheGridEdgeThrowsNothing() {
		PlayerSession.Start("SnapToGrid");
		// Presses a block, moves the pointer past the grid edge and releases it, which must log no
		// exception.
		Run("press horizontal2_4_4", "point -8 -2.7", "wait 0.1", "release");
		Assert.DoesNotContain(PlayerSession.Lines, l => l.Contains("Exception"));
	}

	[Fact]
	public void LineGameDrawsEachFigureInOneStroke() {
		PlayerSession.Start("LineGame");
		Run("drag A 3 -2", "drag C -3 -2", "drag B -3 -2");
		// Drawing A, C, B leaves line_CA showing child 3.
		Assert.Equal(3u, Get<ObjectSequence>("line_CA").CurrentChildIndex);
		Run("drag B 0 3", "drag C -3 -2", "wait 3");
		Assert.Null(PlayerSession.Result);
		Run("drag A 3 3", "drag B 3 -3", "drag C -3 -3", "drag D -3 3", "drag A 3 -3", "wait 2");
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void FanGameRunsCollectHayAndWin() {
		PlayerSession.Start("FanGameMainScript");
		Run("drag point1 0 3", "click AnimalButton", "wait 9", "drag point1 -3 -3", "wait 0.65", "click AnimalButton", "wait 9");
		Assert.Equal(1, PlayerSession.Result);
		Assert.Equal(3, Get<LifeHUD>("Lives").lifes.Count(l => l.activeSelf));
	}

	[Fact]
	public void FanGameGuardPatrolsBackAndForthAndTheLastLifeLostIdleLoses() {
		PlayerSession.Start("FanGameMainScript");
		Run("wait 12");
		// After 12 s the guard must be above y -4.4.
		Assert.True(PlayerSession.Find("guard").transform.position.y > -4.4f);
		Run("wait 6");
		Assert.Equal(0, PlayerSession.Result);
	}

	[Fact]
	public void PunctonMarksInOrderWinAndWrongOnesCostLives() {
		PlayerSession.Start("PunctonMarksManager");
		PunctonMarksManager game = Object.FindObjectsOfType<PunctonMarksManager>()[0];
		Run("wait 1");
		for (int sheet = 0; sheet < 2; sheet++) {
			// Clicks the circles in the order the current sheet's MarksOrder lists.
			foreach (int mark in game.paper.CurrentChild.GetComponent<MarksOrder>().marksOrder)
				Run("click " + game.bigCircles.First(c => c.CurrentChildIndex == mark).name, "wait 4");
			Run("wait 3");
		}
		Assert.Equal(1, PlayerSession.Result);

		PlayerSession.Start("PunctonMarksManager");
		game = Object.FindObjectsOfType<PunctonMarksManager>()[0];
		int first = game.paper.CurrentChild.GetComponent<MarksOrder>().marksOrder[0];
		// Every circle whose index differs from the first mark is wrong.
		ObjectSequence[] wrong = game.bigCircles.Where(c => c.CurrentChildIndex != first).ToArray();
		Run("wait 1", "click " + wrong[0].name, "wait 2");
		// The boat leaves at 12 units a second, the speed of its other moves.
		float x = game.boat.position.x;
		Run("wait 0.5");
		// Half a second at 12 units a second gives 6, compared to one decimal.
		Assert.Equal(6, game.boat.position.x - x, 1);
		Run("wait 2", "click " + wrong[0].name, "wait 1");
		Assert.Equal(2, game.lifeHUD.lifes.Count(l => l.activeSelf));
		// Two more wrong marks end the game with a Result of 0.
		Run("click " + wrong[1].name, "wait 4", "click " + wrong[2].name, "wait 4");
		Assert.Equal(0, PlayerSession.Result);
	}
}
