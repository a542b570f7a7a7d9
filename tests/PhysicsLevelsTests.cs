/*
 * Drives the Gulliver and rotating-panel levels with timed key holds and waits, and the cat-dog
 * battle with timed pairs of clicks. Positions depend on hold lengths, so changing a duration
 * changes where a character stops. WaitFor polls in 0.02 s steps, and Faulted reports any logged
 * line containing "Exception".
 */
using Func = System.Func<bool>;
using System.Linq;
using DG.Tweening;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static Play;

public class PhysicsLevelsTests {
	static void WaitFor(Func condition) {
		// Gives up after 1000 polls (20 simulated seconds) without failing; the asserts that
		// follow catch a condition never met.
		for (int i = 0; i < 1000 && !condition(); i++)
			PlayerSession.Execute("wait 0.02");
	}

	static bool Faulted => PlayerSession.Lines.Any(l => l.Contains("Exception"));

	[Fact]
	public void GulliverPushesBoxesTeleportsAndPassesTheCraneBombToWin() {
		PlayerSession.Start("GuliverPuzzleGame");
		// Level 1: the box onto the button opens the door; stop in the teleport door and use it over the pit.
		Run("hold D 1.4", "hold D 0.9", "click TeleportButton", "wait 1", "hold D 1.5", "wait 2");
		Assert.NotNull(PlayerSession.Find("Level2(Clone)"));
		// Level 2: pass the laser while it is off, the box onto the button runs the crane, its bomb breaks the trash wall.
		LaserActivity laser = One<LaserActivity>();
		// Starts the run only once the laser shows child 0.
		WaitFor(() => laser.CurrentChildIndex == 0);
		Run("hold D 4.2", "wait 8");
		Assert.Null(PlayerSession.Find("TrashWall"));
		Run("hold D 1.5");
		Assert.Equal(1, PlayerSession.Result);
		Assert.Equal(3, One<LifeHUD>().lifes.Count(l => l.activeSelf));
		Assert.False(Faulted);
	}

	[Fact]
	public void FallingCostsALifeAndTheLastLifeLostToTheLaserEndsTheGameWithoutAReload() {
		PlayerSession.Start("GuliverPuzzleGame");
		GuliverPuzzleGame game = One<GuliverPuzzleGame>();
		Run("hold D 3", "wait 3", "hold D 3", "wait 3");
		// Two runs leave 1 of the 3 lives, and the game is still undecided.
		Assert.Equal(1, game.lifeHud.lifes.Count(l => l.activeSelf));
		Assert.Null(PlayerSession.Result);
		// Setting levelIndex to 1 makes the reload open level 2.
		game.levelIndex = 1;
		Run("click ReloadButton", "wait 2", "hold D 1");
		LaserActivity laser = One<LaserActivity>();
		WaitFor(() => laser.CurrentChildIndex == 0);
		// Waiting for 0 and then 1 starts the run just as the laser changes state.
		WaitFor(() => laser.CurrentChildIndex == 1);
		Run("hold D 0.6", "wait 3");
		Assert.Equal(0, PlayerSession.Result);
		// Guliver still being past x -3 is the sign that no reload moved him.
		Assert.True(PlayerSession.Find("Guliver").transform.position.x > -3);
	}

	[Fact]
	public void TurningThePanelBringsStarsAndExitWithinReachAndASecondClickWaits() {
		PlayerSession.Start("RotateProperMain");
		Run("click hand_left", "wait 0.5", "click hand_right", "wait 3");
		// Left hand, then right hand, leaves the panel at 270 degrees, compared to one decimal.
		Assert.Equal(270f, PlayerSession.Find("Panel").transform.eulerAngles.z, 1);
		Run("hold D 1.5", "wait 3", "click hand_right", "wait 3", "hold A 2.5", "wait 3");
		Assert.Equal(1, PlayerSession.Result);
		Assert.False(Faulted);
	}

	[Fact]
	public void ALostNumberedStarKeepsTheExitShutUntilTheReload() {
		PlayerSession.Start("RotateProperMain");
		Run("click hand_left", "wait 3", "hold D 1.5", "wait 13", "click hand_right", "wait 3", "hold A 2.5");
		// After a lost star, collectedIndex is 1 and ExitWall still stands.
		Assert.Equal(1, One<LevelManager>().collectedIndex);
		Assert.NotNull(PlayerSession.Find("ExitWall"));
		Run("click ReloadButton", "wait 2", "click hand_right", "wait 3", "hold A 2.5", "wait 3");
		Assert.Equal(1, PlayerSession.Result);
	}

	static void PlayerThrows(string animal, float strength) {
		// Waits until the animal's Arrow exists; the time between the two clicks sets the throw
		// strength.
		WaitFor(() => PlayerSession.Find(animal + "/Arrow") != null);
		Run("wait 0.2", "click " + animal, "wait " + strength, "click " + animal, "wait 3");
	}

	[Fact]
	public void TheDogHitsTheCatTwiceAndWins() {
		PlayerSession.Start("CatDogBattle");
		Run("click patrocle_choice", "wait 1");
		ScalingBar catLife = PlayerSession.Find("motan/LifeBarFrame/life_bar").GetComponent<ScalingBar>();
		PlayerThrows("patrocle", 0.5f);
		// One hit leaves the cat's bar at 50.
		Assert.Equal(50, catLife.precentage);
		PlayerThrows("patrocle", 0.5f);
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void ClicksBeforeTheFirstArrowThrowNothingAndTheTurnThrowsOnce() {
		PlayerSession.Start("CatDogBattle");
		// Clicks made before the arrow appears must throw nothing.
		Run("click motan_choice", "wait 0.5", "click motan", "click motan", "wait 1.2");
		Assert.DoesNotContain(PlayerSession.Lines, l => l.Contains("Player threw!"));
		Run("click motan", "wait 0.2", "click motan", "wait 6");
		Assert.Single(PlayerSession.Lines, l => l.Contains("Player threw!"));
	}

	[Fact]
	public void TheRivalArrowKeepsOneTweenChainOverTurnsAndMissingLoses() {
		PlayerSession.Start("CatDogBattle");
		Run("click motan_choice", "wait 1");
		Transform rivalArrow = PlayerSession.Find("patrocle").GetComponent<PlayerBattleActionController>().arrow.transform;
		// Keeps making weak throws until the rival has thrown three times.
		while (PlayerSession.Lines.Count(l => l.Contains("Rival threw!")) < 3)
			PlayerThrows("motan", 0.1f);
		// One chain has at most its two tweens alive; every turn that starts one more without a kill adds to them.
		Assert.InRange(DOTween.Kill(rivalArrow), 1, 2);
		while (PlayerSession.Result == null)
			PlayerThrows("motan", 0.1f);
		Assert.Equal(0, PlayerSession.Result);
	}
}
