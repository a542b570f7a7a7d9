/*
 * Plays five pairing games by reading the current child indices of ObjectSequences to find
 * matches. Most tests make one wrong pair first and expect it to cost a life; the Snow test
 * instead plays a second session of wrong pairs to a loss. Right pairs are then clicked round by
 * round until Result is 1. Lives counts the active hearts of the first LifeHUD, and Shown names
 * the clickable object two sequence levels down.
 */
using System.Linq;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using Xunit;
using static Play;

public class PairingTests {
	static int Lives() => One<LifeHUD>().lifes.Count(l => l.activeSelf);

	static string Shown(ObjectSequence seq) => seq.CurrentChild.GetComponent<ObjectSequence>().CurrentChild.name;

	[Fact]
	public void CrownsPairedWithTheirFramesWinAfterAWrongPair() {
		PlayerSession.Start("CrownWordGameManager");
		Run("wait 1");
		// Each crown's index is read from the ObjectSequence on its first child.
		ObjectSequence[] crowns = One<CrownWordGameManager>().crowns.Select(c => c.GetChild(0).GetComponent<ObjectSequence>()).ToArray();
		for (int round = 0; round < 2; round++) {
			// Frames are found through their MouseEventSystem, keeping only those under
			// "Frame(Clone)". They are re-read each round because new frames appear.
			ObjectSequence[] frames = Object.FindObjectsOfType<MouseEventSystem>().Select(m => m.GetComponent<ObjectSequence>())
				.Where(s => s != null && s.transform.parent.name == "Frame(Clone)").ToArray();
			if (round == 0) {
				// Clicks frame 0, then the crown it doesn't match: if its index equals crown 0's,
				// Crown 2 is clicked, otherwise Crown 1.
				Run("click " + Shown(frames[0]), "click Crown " + (frames[0].CurrentChildIndex == crowns[0].CurrentChildIndex ? 2 : 1));
				Assert.Equal(2, Lives());
			}
			foreach (ObjectSequence frame in frames)
				Run("click Crown " + (frame.CurrentChildIndex == crowns[0].CurrentChildIndex ? 1 : 2), "click " + Shown(frame), "wait 3");
			Run("wait 2");
		}
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void TheBallOfTheSentenceWinsAndAWrongBallCostsOneLife() {
		PlayerSession.Start("GardenWordGameManager");
		GardenWordGameManager game = One<GardenWordGameManager>();
		for (int question = 0; question < 3; question++) {
			// The right ball carries the sentence's index.
			ObjectSequence right = game.ballsWords.First(b => b.CurrentChildIndex == game.sentences.CurrentChildIndex);
			if (question == 0) {
				string wrong = game.ballsWords.First(b => b != right).CurrentChild.name;
				// The wrong ball is clicked twice, yet only one life is expected to go.
				Run("click " + wrong, "click " + wrong, "wait 0.5");
				Assert.Equal(2, Lives());
			}
			Run("click " + right.CurrentChild.name, "wait 4");
		}
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void TilesPairedWithTheirSentencesWinAndAWrongPairLoses() {
		PlayerSession.Start("SnowWordGameManager");
		Run("wait 2");
		SnowWordGameManager game = One<SnowWordGameManager>();
		for (int question = 0; question < 2; question++) {
			// Each tile's word is the ObjectSequence on the first child of a "Snow Tile(Clone)"
			// object.
			ObjectSequence[] tiles = Object.FindObjectsOfType<MouseEventSystem>().Where(m => m.name == "Snow Tile(Clone)")
				.Select(m => m.transform.GetChild(0).GetComponent<ObjectSequence>()).ToArray();
			foreach (ObjectSequence sentence in game.sentences)
				Run("click " + sentence.name, "click " + tiles.First(t => t.CurrentChildIndex == sentence.CurrentChildIndex).CurrentChild.name, "wait 3.5");
			Run("wait 1.5");
		}
		Assert.Equal(1, PlayerSession.Result);

		PlayerSession.Start("SnowWordGameManager");
		Run("wait 2");
		// In the fresh session, a tile not matching the first sentence is paired with it three
		// times, which ends with a Result of 0.
		string wrongTile = Object.FindObjectsOfType<MouseEventSystem>().Where(m => m.name == "Snow Tile(Clone)")
			.Select(m => m.transform.GetChild(0).GetComponent<ObjectSequence>())
			.First(t => t.CurrentChildIndex != One<SnowWordGameManager>().sentences[0].CurrentChildIndex).CurrentChild.name;
		for (int i = 0; i < 3; i++)
			Run("click Sentence 1", "click " + wrongTile);
		Assert.Equal(0, PlayerSession.Result);
	}

	[Fact]
	public void PatrocleTakesTheSynonymAndTheTailorTheAntonym() {
		PlayerSession.Start("WordsDuelManager");
		WordsDuelManager game = One<WordsDuelManager>();
		for (int round = 0; round < 2; round++) {
			Run("wait 3");
			for (int hero = 0; hero < 2; hero++) {
				// The target flag has the shield's word index and a saved sequence index equal to
				// hero: 0 for Patrocle, 1 for the Tailor.
				ObjectSequence target = game.flagsWords.First(f => f.CurrentChildIndex == game.sheildWords.CurrentChildIndex
					&& f.GetCurrentSavedComponent<ObjectSequence>().CurrentChildIndex == hero);
				string heroName = hero == 0 ? "Patrocle" : "Tailor";
				Run("click " + heroName);
				// Selecting a hero enables the outline effect on its current child.
				Assert.True((hero == 0 ? game.patrocle : game.croitoras).CurrentChild.GetComponent<_2dxFX_Outline>().enabled);
				if (round == 0 && hero == 0) {
					// The antonym is the other flag with the same word index. Choosing it costs a
					// life, and the hero is then selected again.
					ObjectSequence antonym = game.flagsWords.First(f => f != target && f.CurrentChildIndex == target.CurrentChildIndex);
					Run("click " + Shown(antonym), "wait 1.2", "click " + heroName);
					Assert.Equal(2, Lives());
				}
				Run("click " + Shown(target), "wait 1.5");
			}
			Run("wait 3");
		}
		Assert.Equal(1, PlayerSession.Result);
	}

	[Fact]
	public void ARightColourShootsTheButterflyAndAWrongOneSplashesPatrocle() {
		PlayerSession.Start("ButterflyGameManager");
		ButterflyGameManager game = One<ButterflyGameManager>();
		for (int round = 0; round < 2; round++) {
			Run("wait 3");
			foreach (ButterflyPrefabScript butterfly in Object.FindObjectsOfType<ButterflyPrefabScript>()) {
				ObjectSequence group = game.groups.First(g => g.CurrentChildIndex == butterfly.wordGroup.CurrentChildIndex);
				// The wrong colour is tried only once, on the first butterfly while all 3 lives
				// remain.
				if (round == 0 && Lives() == 3) {
					ObjectSequence wrong = game.groups.First(g => g != group);
					Run("click " + wrong.name, "click " + Shown(butterfly.wordGroup), "wait 2.2");
					// Patrocle shows child 2, carrying the wrong group's colour index.
					Assert.Equal(2u, game.patrocle.CurrentChildIndex);
					Assert.Equal(wrong.CurrentChildIndex, game.patrocle.CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>().CurrentChildIndex);
					Assert.Equal(2, Lives());
					Run("wait 0.5");
				}
				Run("click " + Shown(butterfly.wordGroup), "click " + group.name, "wait 3.5");
				// A right shot gives the butterfly its group's index.
				Assert.Equal(group.CurrentChildIndex, butterfly.butterfly.CurrentChildIndex);
			}
		}
		Run("wait 1");
		Assert.Equal(1, PlayerSession.Result);
	}
}
