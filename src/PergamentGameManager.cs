/*
 * Runs a quiz in rounds. Each round instantiates a parchment per position, shows the same randomly
 * chosen word on all of them with different spelling variants, and opens their margins before
 * enabling clicks. Clicking the variant at child index 0 wins the round, fades the other
 * parchments and fades the screen, whose VISIBLE state starts the next round; any other variant is
 * tinted, locked out and costs a life. The game ends once asked exceeds toAsk or the lives run
 * out.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Interface;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual.FadeScreen;
using DG.Tweening;
using EduUtils.GameUtil;

public class PergamentGameManager : MainGameScript {

	public AudioClip goodFX;
	public AudioClip badFX;

	public LifeHUD lifeHUD;

	public PergamentPrefabScript pergamentPrefab;
	public ObjectSequence wordSet;
	public Transform[] pergamentPositions;

	public float pergamentMaxRightMargin;
	public float pergamentMaxLeftMargin;

	public float pergamentMinRightMargin;
	public float pergamentMinLeftMargin;
	public float toAsk;
	[ReadOnly]
	public float asked;
	/// <summary>
	/// Word groups already clicked wrongly this round; reset in PutQuestion.
	/// </summary>
	List<GameObject> pergamentBadClick; 
	List<PergamentPrefabScript> pergamenteOnScreen = new List<PergamentPrefabScript>();
	Randomizer randomWordSet;
	FadeScreen fadeScreen;
	/// <summary>
	/// False until the first round's margins have opened.
	/// </summary>
	bool canClick;
	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;
	// Use this for initialization
	void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXClip = sManager.addSound (badFX, "SFX");
		fadeScreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;
		randomWordSet = new Randomizer (wordSet.children,false);
		PutQuestion ();
	}

	void doPergamentClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK && canClick) {
			if(pergamentBadClick.Contains(target)){
				return;
			}
			ObjectSequence spelling = target.GetComponent<ObjectSequence> ().GetCurrentSavedComponent<ObjectSequence> ();
			// The clicked object is a parchment's word group, so the PergamentPrefabScript is
			// found on its parent.
			PergamentPrefabScript pergament = target.transform.parent.gameObject.GetComponent<PergamentPrefabScript>();
			// Spelling variant 0 is treated as the correct one.
			if (spelling.CurrentChildIndex == 0) {
				sManager.Play (goodFXClip);
				canClick = false;
				Debug.Log ("Good");
				// Moves the winning parchment's margins to the min offsets.
				MoveMargin (pergament, pergamentMinRightMargin, pergamentMinLeftMargin);
				StartCoroutine(EndLevelGood(pergament));
			} else {
				sManager.Play (badFXClip);
				pergamentBadClick.Add(target);
				ChangePergamentColor (pergament, false);
				Debug.Log ("Bad");
				TakeLife();
			}
		}
	}

	void TakeLife ()
	{
		if (lifeHUD.decreaseLifes () <= 0) {
			canClick = false;
			Debug.Log ("End Game Bad");
			die (0);
			return;
		}
	}

	IEnumerator EndLevelGood(PergamentPrefabScript goodPergament)
	{
		for (int i = 0; i < pergamenteOnScreen.Count; i++) {
			if(goodPergament != pergamenteOnScreen[i]){
				ChangePergamentColor(pergamenteOnScreen[i], true);
			}
		}
		yield return new WaitForSeconds (1.0f);
		fadeScreen.FadeInOut (0.7f, 0.5f);
	}

	void ChangePergamentColor(PergamentPrefabScript pergament, bool fadeOut)
	{
		SpriteRenderer[] renderers = pergament.GetComponentsInChildren<SpriteRenderer> ();
		if (fadeOut) {
			foreach (SpriteRenderer renderer in renderers) {
				renderer.DOFade (0.0f, 0.5f).SetEase (Ease.Linear);
			}
		} else {
			Color col;
			// Wrongly chosen parchments are recoloured with this fixed hex colour.
			ColorUtility.TryParseHtmlString ("#C5AB97", out col);
			foreach (SpriteRenderer renderer in renderers) {
				renderer.color = col;
			}
		}
	}

	void doFadeScreen(FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE)
			PutQuestion ();
	}

	void PutQuestion()
	{
		asked++;
		// Example: toAsk 3 gives rounds 1 to 3, and the fourth call ends the game.
		if (asked > toAsk) {
			Debug.Log ("END GAME GOOD");
			die(1);
			return;
		}
		for (int i = 0; i < pergamenteOnScreen.Count; i++) {
			Destroy(pergamenteOnScreen[i].gameObject);
		}
		pergamenteOnScreen.Clear ();
		pergamentBadClick = new List<GameObject> ();
		CreatePergamente ();
		PutWordOnPergament ();
		StartCoroutine(MovePergamentsMargin ());
	}

	void CreatePergamente()
	{
		for (int i = 0; i < pergamentPositions.Length; i++) {
			PergamentPrefabScript pergament = Instantiate(pergamentPrefab,pergamentPositions[i].position,Quaternion.identity);
			pergament.wordGroup.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doPergamentClick;
			pergamenteOnScreen.Add(pergament);
		}
	}

	void PutWordOnPergament()
	{
		int randomWord = randomWordSet.getRandom ();
		// The word is picked once, and the spelling randomizer is built from the first parchment's
		// variants, which every copy of the prefab shares.
		ObjectSequence tmpWord = pergamenteOnScreen [0].wordGroup;
		tmpWord.setCurrentChildIndex (randomWord);
		ObjectSequence tmpComp = tmpWord.GetCurrentSavedComponent<ObjectSequence> ();
		Randomizer currentRandom = new Randomizer (tmpComp.children,false);
		for (int i = 0; i < pergamenteOnScreen.Count; i++) {
			tmpWord = pergamenteOnScreen [i].wordGroup;
			tmpWord.setCurrentChildIndex (randomWord);
			tmpComp = tmpWord.CurrentChild.GetComponent<ObjectSequence> ();
			// Each parchment draws its spelling from the same randomizer.
			tmpComp.setCurrentChildIndex (currentRandom.getRandom ());
		}
	}

	IEnumerator MovePergamentsMargin()
	{
		// Later rounds wait 0.75 s after the fade screen becomes visible; the first round opens at
		// once.
		if(asked != 1 )
			yield return new WaitForSeconds (0.75f);
		for (int i = 0; i < pergamenteOnScreen.Count; i++) {
			MoveMargin(pergamenteOnScreen[i],pergamentMaxRightMargin,pergamentMaxLeftMargin);
		}
		// Clicks are enabled only after the 0.5 s margin tweens finish.
		yield return new WaitForSeconds (0.5f);
		canClick = true;
	}

	void MoveMargin(PergamentPrefabScript pergament, float positionRight, float positionLeft)
	{
		pergament.pergamentRightMargin.DOLocalMoveX (positionRight, 0.5f).SetEase (Ease.Linear);
		pergament.pergamentLeftMargin.DOLocalMoveX (positionLeft, 0.5f).SetEase (Ease.Linear);
	}
}
