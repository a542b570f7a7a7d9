/*
 * Plays scenes end to end through PlayerSession: each test starts a scene by name, drives it with
 * text commands such as "hold D 0.6", "click Bush" or "wait 3", and reads live objects between
 * commands to choose the next one. Result stays null during play and must be 1 after the winning
 * runs and 0 after the losing ones. Loops are capped, so an endless game fails instead of hanging.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using EduUtils.Visual;
using Xunit;
using static Play;

public class ActionTests {
	/// <summary>
	/// Gives two decimals with a dot in any culture, e.g. 0.4 gives "0.40".
	/// </summary>
	static string Secs(float s) => s.ToString("0.00", CultureInfo.InvariantCulture);

	[Fact]
	public void SwimmingToThePaperShellsRevealsTheMapAndWins() {
		PlayerSession.Start("ShellMainAction");
		Transform patrocle = PlayerSession.Find("Patrocle").transform;
		// Heads for an open shell with uncollected paper: with none it waits, within 0.2 units it
		// taps D, else it holds D or A for |dx| / 5 s, e.g. dx = -2 gives "hold A 0.40".
		for (int i = 0; i < 300 && PlayerSession.Result == null; i++) {
			Shell shell = Object.FindObjectsOfType<Shell>().FirstOrDefault(s => s.isOpen && s.hasPapper && !s.collected);
			float dx = shell == null ? 0 : shell.transform.position.x - patrocle.position.x;
			PlayerSession.Execute(shell == null ? "wait 0.2" : Mathf.Abs(dx) < 0.2f ? "key D" : "hold " + (dx > 0 ? "D " : "A ") + Secs(Mathf.Abs(dx) / 5));
		}
		Assert.Equal(1, PlayerSession.Result);
		Assert.All(One<ShellMainAction>().Maps, m => Assert.True(m.gameObject.activeSelf));
	}

	[Fact]
	public void SwimmingByTheArrowsThenWaitingForTheFishLoses() {
		PlayerSession.Start("ShellMainAction");
		PlayerSession.Execute("press Left Arrow");
		PlayerSession.Execute("wait 0.5");
		PlayerSession.Execute("release");
		Assert.InRange(PlayerSession.Find("Patrocle").transform.position.x, -6, -5.5f);
		// A minute idle must lose, logging "Take life!" exactly three times.
		PlayerSession.Execute("wait 60");
		Assert.Equal(0, PlayerSession.Result);
		Assert.Equal(3, PlayerSession.Lines.Count(l => l.EndsWith("Take life!")));
	}

	[Fact]
	public void TakingThePaperWhileTheShellOpensLeavesItClosed() {
		PlayerSession.Start("ShellMainAction");
		Run("hold D 0.6", "wait 0.36", "key D", "wait 0.15");
		Assert.Contains(PlayerSession.Lines, l => l.EndsWith("Paper collected"));
		Assert.False(Get<Shell>("Shell 2").isOpen);
	}

	[Fact]
	public void EatingTheBonesWins() {
		PlayerSession.Start("PatrocleMainScript");
		PatrocleMainController patrocle = One<PatrocleMainController>();
		for (int i = 0; i < 30 && PlayerSession.Result == null; i++) {
			if (patrocle.isHidden)
				PlayerSession.Execute("click Bush");
			PlayerSession.Execute("wait 0.6");
			// The bone nearest in x is chosen, the first found on a tie; its parent is clicked by
			// name.
			BoneBar bone = Object.FindObjectsOfType<BoneBar>().OrderBy(b => Mathf.Abs(b.transform.position.x - patrocle.transform.position.x)).First();
			PlayerSession.Execute("click " + bone.transform.parent.name);
			PlayerSession.Execute("wait 3");
		}
		Assert.Equal(1, PlayerSession.Result);
		Assert.Equal(3u, PlayerSession.Find("Collected/Digit").GetComponent<ObjectSequence>().CurrentChildIndex);
	}

	[Fact]
	public void TheHungerBarDrainsAtOneRateAndStaysHiddenLoses() {
		PlayerSession.Start("PatrocleMainScript");
		ScalingBar bar = PlayerSession.Find("Hunger Bar").GetComponent<ScalingBar>();
		LifeHUD lives = One<LifeHUD>();
		for (int hits = 1; hits <= 2; hits++) {
			PlayerSession.Execute("click Bush");
			// Clicks Slot 6 every 0.5 s until only 3 - hits lives stay active, at most 40 times.
			for (int i = 0; i < 40 && lives.lifes.Count(l => l.activeSelf) > 3 - hits; i++) {
				PlayerSession.Execute("click Slot 6");
				PlayerSession.Execute("wait 0.5");
			}
			PlayerSession.Execute("wait 4");
			float before = bar.precentage;
			PlayerSession.Execute("wait 1");
			// Both values are rounded to one decimal, so a drain of 4.97 passes as 5.0.
			Assert.Equal(5, before - bar.precentage, 1);
		}
		// Allows time for the bar to empty at 5 per second plus 0.1 s, e.g. 37 gives "wait 7.50".
		PlayerSession.Execute("wait " + Secs(bar.precentage / 5 + 0.1f));
		Assert.Equal(0, PlayerSession.Result);
	}

	[Fact]
	public void TheThirdFireflyHitLosesOnce() {
		PlayerSession.Start("PatrocleMainScript");
		for (int i = 0; i < 200 && PlayerSession.Result == null; i++) {
			PlayerSession.Execute("click Slot 6");
			PlayerSession.Execute("wait 0.5");
		}
		Assert.Equal(0, PlayerSession.Result);
		// The bad ending must be logged only once, even 30 s later.
		PlayerSession.Execute("wait 30");
		Assert.Single(PlayerSession.Lines, l => l.EndsWith("END GAME BAD!"));
	}

	[Fact]
	public void TappingAwayFromTheBranchesWins() {
		PlayerSession.Start("TimbermanGame");
		TrunkManager trunks = One<TrunkManager>();
		for (int i = 0; i < 20 && PlayerSession.Result == null; i++) {
			// Taps the side away from the first trunk's branch: "LEFT" clicks Right Tap.
			PlayerSession.Execute(trunks.getDirectionFirstTrunk() == "LEFT" ? "click Right Tap" : "click Left Tap");
			PlayerSession.Execute("wait 1");
		}
		Assert.Equal(1, PlayerSession.Result);
		Assert.Equal(3, One<LifeHUD>().lifes.Count(l => l.activeSelf));
	}

	[Fact]
	public void ChoppingOnTheBranchSideLosesALifeEachTime() {
		PlayerSession.Start("TimbermanGame");
		TrunkManager trunks = One<TrunkManager>();
		for (int i = 0; i < 3; i++) {
			Assert.Null(PlayerSession.Result);
			PlayerSession.Execute("key " + (trunks.getDirectionFirstTrunk() == "LEFT" ? "LeftArrow" : "RightArrow"));
		}
		Assert.Equal(0, PlayerSession.Result);
		Assert.Equal(4, trunks.branches.Count);
	}

	[Fact]
	public void AChoppedPieceFliesFiveUnitsAsideInTwoSeconds() {
		PlayerSession.Start("TimbermanGame");
		Trunk piece = One<TrunkManager>().branches[0];
		// Chops away from the piece's side; 1.5 s later its local x must be 3.5 to 5 from zero.
		PlayerSession.Execute(piece.direction == "LEFT" ? "key RightArrow" : "key LeftArrow");
		PlayerSession.Execute("wait 1.5");
		Assert.InRange(Mathf.Abs(piece.transform.localPosition.x), 3.5f, 5);
	}
}
