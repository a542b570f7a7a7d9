/*
 * Plays each word-choice game through a scripted player session and checks how it ends. Each test
 * reads the live scene to decide which objects are right in the current round. Seqs and Word find
 * sequences and the child each one shows, Split turns them into names to click, and
 * WinAfterOneWrongPick sends the "wait" and "click" commands to PlayerSession round after round.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static Play;

public class WordChoiceTests {
	/// <summary>
	/// Matches on the object name alone, so every clone that shares a name is returned.
	/// </summary>
	static IEnumerable<ObjectSequence> Seqs(string name) => UnityEngine.Object.FindObjectsOfType<ObjectSequence>().Where(s => s.name == name);

	static string Word(ObjectSequence seq) => seq.CurrentChild.name;

	/// <summary>The names to click for the right items and for the first wrong one.</summary>
	static (string[] right, string wrong) Split<T>(IEnumerable<T> items, Func<T, bool> right, Func<T, string> name) =>
		(items.Where(right).Select(name).ToArray(), items.Where(i => !right(i)).Select(name).First());

	/// <summary>
	/// Plays every round right, after picking a wrong item twice in the first round: the game is won with one life lost.
	/// </summary>
	static void WinAfterOneWrongPick(string game, string firstWait, string roundWait, Func<(string[] right, string wrong)> pick) {
		PlayerSession.Start(game);
		LifeHUD hud = One<LifeHUD>();
		// Result stays null until the game decides. The cap of 10 rounds stops the loop if it
		// never does.
		for (int round = 0; PlayerSession.Result == null && round < 10; round++) {
			// pick runs at the start of each round, before any wait, so it reads the layout the
			// round already shows. Split throws if no item is wrong.
			var (right, wrong) = pick();
			if (round == 0) {
				PlayerSession.Execute("wait " + firstWait);
				// In round 0 the same wrong item is clicked twice, and the final check expects two
				// lives still active afterwards.
				PlayerSession.Execute("click " + wrong);
				PlayerSession.Execute("click " + wrong);
				PlayerSession.Execute("wait 1.1");
			}
			foreach (string name in right)
				PlayerSession.Execute("click " + name);
			PlayerSession.Execute("wait " + roundWait);
		}
		// Result 1 is the outcome these tests expect after playing every round right.
		Assert.Equal(1, PlayerSession.Result);
		Assert.Equal(2, hud.lifes.Count(l => l.activeSelf));
	}

	[Fact]
	public void BeansSpoonOfTheBoneWordWinsAndNoSpoonRepeatsAWord() => WinAfterOneWrongPick("BeansExpressionGameManager", "0.5", "3.5", () => {
		BeansExpressionGameManager g = One<BeansExpressionGameManager>();
		// Before picking, the test checks that the three spoons show three different words.
		Assert.Equal(3, g.beansWords.Select(s => s.CurrentChildIndex).Distinct().Count());
		// Clicks target the spoon's parent object, so that name is used instead of the sequence's
		// own.
		return Split(g.beansWords, s => s.CurrentChildIndex == g.boneWords.CurrentChildIndex, s => s.transform.parent.name);
	});

	[Fact]
	public void BuratinoLittleSignOfTheBigSignWins() => WinAfterOneWrongPick("BuratinoSpellingGameManager", "0", "5", () => {
		BuratinoSpellingGameManager g = One<BuratinoSpellingGameManager>();
		return Split(g.littleSigns, s => s.CurrentChildIndex == g.bigSign.CurrentChildIndex, s => s.name);
	});

	[Fact]
	public void CheeseOfTheWordSetWins() => WinAfterOneWrongPick("CheeseWordGameManager", "0", "7", () =>
		Split(Seqs("Letter"), s => s.CurrentChildIndex == One<CheeseWordGameManager>().wordSets.CurrentChildIndex, Word));

	/// <summary>
	/// A word group is right when its saved sequence shows child 0.
	/// </summary>
	[Fact]
	public void PergamentCorrectSpellingWins() => WinAfterOneWrongPick("PergamentGameManager", "0.5", "3", () =>
		Split(UnityEngine.Object.FindObjectsOfType<PergamentPrefabScript>().Select(p => p.wordGroup.GetCurrentSavedComponent<ObjectSequence>()),
			s => s.CurrentChildIndex == 0, Word));

	/// <summary>
	/// A paper is right when its saved sequence shows an even child index, for example 0 or 2, and
	/// wrong when the index is odd.
	/// </summary>
	[Fact]
	public void TabletPaperWithAnEvenAnswerWins() => WinAfterOneWrongPick("TabletSentenceGameManager", "1.6", "5.5", () =>
		Split(Seqs("Paper(Clone)").Select(p => p.GetCurrentSavedComponent<ObjectSequence>()), s => s.CurrentChildIndex % 2 == 0, Word));

	/// <summary>
	/// A head is right when its index matches the syllable's, but the click goes to the word shown
	/// by the head's saved sequence.
	/// </summary>
	[Fact]
	public void SunflowersOfTheSyllableWin() => WinAfterOneWrongPick("SunflowerManager", "1.6", "5.6", () =>
		Split(Seqs("Head"), s => s.CurrentChildIndex == One<SunflowerManager>().silabe.CurrentChildIndex,
			s => Word(s.GetCurrentSavedComponent<ObjectSequence>())));

	[Fact]
	public void LockKeyOfTheLockWordWins() => WinAfterOneWrongPick("LockGameManager", "0", "4.8", () => {
		LockGameManager g = One<LockGameManager>();
		return Split(g.keysGroupWord, s => s.CurrentChildIndex == g.lockGroupWord.CurrentChildIndex, s => s.transform.parent.name);
	});

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void PatrocleContestRightLogsWinAndOneWrongLogLoses(bool right) {
		PlayerSession.Start("PatrocleContestGameManager");
		for (int round = 0; PlayerSession.Result == null && round < 10; round++) {
			PlayerSession.Execute("wait 0.6");
			// The right run clicks a word at an even index and the wrong run one at an odd index;
			// First throws if no such word exists.
			PlayerSession.Execute("click " + Word(Seqs("Word").First(s => s.CurrentChildIndex % 2 == (right ? 0 : 1))));
			PlayerSession.Execute("wait 2");
		}
		// The right run expects a win with the ladder at 3, and the wrong run expects Result 0
		// with the ladder at 0.
		Assert.Equal(right ? 1 : 0, PlayerSession.Result);
		Assert.Equal(right ? 3 : 0, One<PatrocleContestGameManager>().ladder);
	}
}
