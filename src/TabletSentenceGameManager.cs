/*
 * Runs a sentence-completion quiz of toAsk rounds. Each round draws a sentence index and spawns a
 * paper at every spawn position. Each paper shows the answer group with that same index and a
 * random answer from it, and an answer at an even child index is correct. A correct click locks
 * input and plays an exit sequence before the next round. A wrong click costs a life and disables
 * that paper for the round. canClick gates input during every slide, so clicks only land once the
 * papers are in place.
 */
using UnityEngine;
using EduUtils.Interface;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
public class TabletSentenceGameManager : MainGameScript {

	public AudioClip goodFX;
	public AudioClip badFX;
	public LifeHUD lifeHUD;
	public ObjectSequence sentences;
	public ObjectSequence paperPrefab;
	public Transform[] paperSpawnPositions;
	public ObjectSequence mouth;
	public float paperInSceneX;



	public float sentencesMaxY;
	public float sentencesMiddleY;
	public float sentencesMinY;

	[Range(1,8)]
	public int toAsk;

	[ReadOnly]
	public int asked;
	List<GameObject> paperBadClickList;

	List<ObjectSequence> papersOnScreen = new List<ObjectSequence>();
	/// <summary>
	/// Holds one answer randomizer per paper-prefab child, indexed like the sentences, so
	/// randomizerAnswersList[questionIndex] draws within the current sentence's group.
	/// </summary>
	List<Randomizer> randomizerAnswersList = new List<Randomizer> ();

	Randomizer randomSentence;

	bool canClick;
	int questionIndex;

	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;

	void Start()
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip = sManager.addSound (goodFX,"SFX");
		badFXClip = sManager.addSound (badFX,"SFX");
		CreateRandomizers(sentences, paperPrefab);
		PutQuestion();
	}

	void doPaperClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP && canClick) {
			if (paperBadClickList.Contains (target)) {
				return;
			}


			ObjectSequence paperSequence = target.GetComponent<ObjectSequence> ();
			ObjectSequence answersSequence = paperSequence.CurrentChild.GetComponent<ObjectSequence>();	
			// Parity decides correctness: answer children 0 and 2 are right, and 1 and 3 are
			// wrong.
			if (answersSequence.CurrentChildIndex % 2 == 0) {
				//Good
				canClick = false;
				sManager.Play (goodFXClip);
				Debug.Log ("good");
				StartCoroutine (EndLevelGood (target));

			} else {
				//Bad
				sManager.Play (badFXClip);
				Debug.Log ("Bad");
				paperBadClickList.Add (target);
				StartCoroutine (BadClick ());
				TakeLife ();

			}
		}
	}

	void TakeLife(){
		if (lifeHUD.decreaseLifes () <= 0) {
			canClick = false;
			Debug.Log ("End Game Bad");
			die (0);
		}
	}

	IEnumerator BadClick(){
		mouth.setCurrentChildIndex (2);
		yield return new WaitForSeconds(1.5f);
		// After a winning click or game over, canClick is false, so the mouth is left as those
		// paths set it.
		if(canClick)
			mouth.setCurrentChildIndex (1);
	}

	IEnumerator EndLevelGood(GameObject paper){
		mouth.setCurrentChildIndex (1);
		for (int i = 0; i < papersOnScreen.Count; i++) {
			if (paper != papersOnScreen [i].gameObject) {
				// The other papers slide to the first spawn point's x, which is the exit used for
				// every paper.
				papersOnScreen [i].transform.DOMoveX (paperSpawnPositions [0].position.x,0.8f).SetEase(Ease.Linear);

			}
		}
		yield return new WaitForSeconds (0.8f);

		paper.transform.DOMoveY (0, 0.4f).SetEase(Ease.Linear);
		yield return new WaitForSeconds (1.2f);
		paper.transform.DOMoveX (paperSpawnPositions [0].position.x, 0.8f).SetEase(Ease.Linear);
		yield return new WaitForSeconds (0.8f);
		sentences.transform.DOMoveY (sentencesMinY, 0.8f).SetEase(Ease.Linear);
		yield return new WaitForSeconds (0.8f);
		mouth.setCurrentChildIndex (0);
		// Snaps the sentence back up so that PutQuestion's tween to sentencesMiddleY brings in the
		// new one.
		sentences.transform.position = new Vector3 (sentences.transform.position.x, sentencesMaxY);
		PutQuestion ();
	}
	void PutQuestion()
	{
		asked++;
		// asked is raised before the check, so with toAsk 3 the fourth call ends the game.
		if (asked > toAsk) {
			Debug.Log ("End Game Good");
			die (1);
			return;
		}

		for (int i = 0; i < papersOnScreen.Count; i++) {
			// The old papers are destroyed before CreatePapers clears the list, since after the
			// clear they can no longer be reached from here.
			Destroy (papersOnScreen [i].gameObject);
		}
		paperBadClickList = new List<GameObject> ();
		//Creates papers on spawn position
		CreatePapers ();

		//Selects the sentece and answers
		SelectSentece (sentences);
		SelectPapersAnswers (papersOnScreen);
		sentences.transform.DOMoveY (sentencesMiddleY, 0.8f).SetEase(Ease.Linear);
		StartCoroutine (WaitToCanClick());
	}
	void CreatePapers()
	{
		papersOnScreen.Clear ();
		for (int i = 0; i < paperSpawnPositions.Length; i++) {
			var paper = Instantiate (paperPrefab, paperSpawnPositions [i].position, Quaternion.identity);
			paper.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += doPaperClick;
			papersOnScreen.Add (paper);
		}
	}
	IEnumerator WaitToCanClick(){
		// Clicks open 1.6 s after PutQuestion: 0.8 s for the sentence tween, then 0.8 s for the
		// papers to slide to paperInSceneX.
		yield return new WaitForSeconds (0.8f);
		for (int i = 0; i < papersOnScreen.Count; i++) {
			papersOnScreen[i].transform.DOMoveX (paperInSceneX,0.8f).SetEase(Ease.Linear);
		}
		yield return new WaitForSeconds (0.8f);
		canClick = true;
	}


	void CreateRandomizers(ObjectSequence sentences, ObjectSequence paperPrefab)
	{
		randomSentence = new Randomizer (sentences.children, false);

		for(int i=0;i<paperPrefab.children.Length;i++)
		{
			ObjectSequence answers = paperPrefab.children [i].GetComponent<ObjectSequence> ();
			Randomizer randomAnswers = new Randomizer (answers.children, false);
			randomizerAnswersList.Add (randomAnswers);

		}

	}

	void SelectSentece(ObjectSequence sentences  )
	{
		questionIndex = randomSentence.getRandom (false);
		sentences.setCurrentChildIndex (questionIndex);
	}
	void SelectPapersAnswers(List<ObjectSequence> papersOnScreen)
	{
		for (int i = 0; i < papersOnScreen.Count; i++) {
			papersOnScreen [i].setCurrentChildIndex (questionIndex);
			ObjectSequence answersSequence = papersOnScreen [i].CurrentChild.GetComponent<ObjectSequence> ();

			answersSequence.setCurrentChildIndex (randomizerAnswersList [questionIndex].getRandom (false));
		}
	}




}
