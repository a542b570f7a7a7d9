/*
 * Runs a quiz of toAsk rounds in which two logs show a pair of words and the player clicks the
 * right one. PutQuestion replaces and labels the logs, and doWoodClick judges a click. A good
 * answer plays the animations, marks the next ladder point and asks again two seconds later; a
 * wrong one ends the game at once with die(0). canClick is set when a log's fade-in ends and
 * cleared on the first click, so each round takes one answer.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.GameUtil;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;

public class PatrocleContestGameManager : MainGameScript {

	public AudioClip goodFX;
	public AudioClip badFX;

	public Animator patrocle;

	public Animator woodPrefab;
	public ObjectSequence words;

	/// <summary>
	/// Rounds assume two logs. PutWordOnWoods labels slots from a two-entry array, and MovePatrocle
	/// fades whichever of slots 0 and 1 was not clicked.
	/// </summary>
	List<GameObject> woodOnScreen = new List<GameObject>();

	public Transform[] woodPositions;
	public Transform[] points;

	public Sprite goodPoint;

	Randomizer wordsRandom;

	bool canClick;

	public int toAsk;

	[ReadOnly]
	public int asked;

	[ReadOnly]
	public int ladder;

	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXCLip;

	void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();

		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXCLip = sManager.addSound (badFX, "SFX");

		wordsRandom = new Randomizer (words.children, false);

		PutQuestion ();
	}

	void doWoodClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.PRESSED && canClick) {
			canClick = false;

			ObjectSequence wood = target.transform.GetChild (0).GetComponent<ObjectSequence> ();

			// Words come in pairs whose even index is the correct one, as set in PutWordOnWoods.
			if (wood.CurrentChildIndex % 2 == 0) {
				sManager.Play (goodFXClip);
				Debug.Log ("Good");
				StartCoroutine (EndLevelGood (target));
			}
			else {
				sManager.Play (badFXCLip);
				Debug.Log ("Bad");
				EndGameBad ();
			}

		}
	}

	void EndGameBad()
	{
		patrocle.Play ("patrocle_bad");
		Debug.Log ("END GAME BAD");
		this.die (0);
	}

	IEnumerator EndLevelGood(GameObject wood)
	{
		StartCoroutine (MovePatrocle(wood));

		// The waits pace the round: the ladder mark comes after 0.8 seconds and the next question
		// 1.2 seconds later, while MovePatrocle returns the character to idle after 2 seconds.
		yield return new WaitForSeconds (0.8f);

		PutPawnOnLadder ();

		StartCoroutine (MoveWood(wood));

		yield return new WaitForSeconds (1.2f);
		
		PutQuestion ();
	}

	IEnumerator MovePatrocle(GameObject wood)
	{
		// Fades the log that was not clicked. A click on slot 0 fades slot 1, and any other click
		// fades slot 0.
		SpriteRenderer[] allRenderer = woodOnScreen[(woodOnScreen.IndexOf(wood) == 0 ? 1 : 0)].GetComponentsInChildren<SpriteRenderer>();

		foreach (SpriteRenderer r in allRenderer) {
			r.DOFade (0.5f, 0.5f).SetEase (Ease.Linear);
		}
	

		string stateName = ((woodOnScreen.IndexOf(wood) == 0) ? "patrocle_lemn_sus" : "patrocle_lemn_jos");

		patrocle.Play (stateName);

		yield return new WaitForSeconds (2f);

		patrocle.Play ("patrocle_idle");
	}

	IEnumerator MoveWood(GameObject wood)
	{
		Animator woodAnimator = wood.GetComponent<Animator> ();

		woodAnimator.enabled = true;

		yield return new WaitForSeconds (0.571f);

		woodAnimator.enabled = false;
	}

	void PutPawnOnLadder()
	{
		// ladder counts good answers, so points needs at least toAsk entries. Each step lights the
		// new point's marker child and hides the previous one.
		points [ladder].GetComponent<SpriteRenderer> ().sprite = goodPoint;

		if (ladder > 0) {
			points [ladder - 1].GetChild (0).gameObject.SetActive (false);
		}

		points [ladder].GetChild (0).gameObject.SetActive (true);

		ladder++;
	}

	void PutQuestion()
	{
		// Counting before the check means that with toAsk = 3, three questions are shown and the
		// fourth call ends the game with die(1).
		asked += 1;

		if (asked > toAsk) {
			Debug.Log ("END GAME GOOD");
			this.die (1);
			return;
		}

		//clear woods

		for (int i = 0; i < woodOnScreen.Count; i++) {
			Destroy (woodOnScreen [i]);
		}

		woodOnScreen.Clear ();

		CreateWoods ();

		PutWordOnWoods ();
	}

	void CreateWoods()
	{
		for (int i = 0; i < woodPositions.Length; i++) {
			Animator newWood = Instantiate (woodPrefab, woodPositions [i].position, Quaternion.identity);

			newWood.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += doWoodClick;

			SpriteRenderer r = newWood.GetComponent<SpriteRenderer> ();

			r.DOFade (1, 0.5f).SetEase (Ease.Linear).OnComplete (() => {
				canClick = true;
			});

			woodOnScreen.Add (newWood.gameObject);
		}
	}

	void PutWordOnWoods()
	{
		int wordIndex = wordsRandom.getRandom (false);

		// Pairs indices 2k and 2k+1. Index 5 gives partner 4, so the correct log lands in slot 1;
		// index 4 gives partner 5, so it lands in slot 0.
		int partnerIndex = wordIndex % 2 == 0 ? wordIndex + 1 : wordIndex - 1;

		wordsRandom.randomRule.addBlock (partnerIndex);

		// Slot 0 always receives wordIndex, which may be even or odd, so the correct log is
		// the one whose index is even.
		int[] randChilds = new int[]{wordIndex, partnerIndex };

		for (int i = 0; i < woodOnScreen.Count; i++) {

			ObjectSequence holder = woodOnScreen[i].transform.GetChild (0).GetComponent<ObjectSequence> ();

			holder.setCurrentChildIndex (randChilds [i]);

		}

	}
}
