/*
 * Runs a quiz of toAsk rounds. Each round spawns one cheese per position, picks a random word and
 * waits for a click. The right cheese flies to the word and is eaten by the mouse, and a
 * fade-out-and-in leads to the next round. A wrong cheese dims, is ignored afterwards and costs a
 * life. Running out of lives ends with die(0), and finishing every round ends with die(1). The
 * canClick flag gates input between rounds and during animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;

public class CheeseWordGameManager : MainGameScript {

	public AudioClip goodFX;
	public AudioClip badFX;
	public LifeHUD lifeHUD;
	public Transform cheesePrefab;
	public Transform[] cheesePositions;
	public ObjectSequence wordSets;
	public ObjectSequence mouse;
	public float mousePositionLevelStart;
	public float mousePositionOutOfScreen;
	public float toAsk;
	/// <summary>
	/// Count of rounds started, including the one on screen.
	/// </summary>
	[ReadOnly]public float asked;

	private List<Transform> cheeseOnScreen = new List<Transform>();
	/// <summary>
	/// Cheeses already clicked wrongly this round; the list is rebuilt for each question so repeat
	/// clicks on them are ignored and cost no extra life.
	/// </summary>
	private List<GameObject> cheeseBadClick;
	private Randomizer wordSetsRandom;
	private List<Randomizer> wordSetRandomizerList = new List<Randomizer>();
	private FadeScreen fadeScreen;
	private bool canClick = false;
	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;

	// Use this for initialization
	void Start () {

		SoundManager.reset ();
		sManager = SoundManager.getInstance ();

		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXClip = sManager.addSound (badFX, "SFX");

		fadeScreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;
		wordSetsRandom = new Randomizer (wordSets.children, true);
		CreateRandomizers();
		PutQuestion ();

	}

	void doCheeseClick(GameObject target, MouseEventType type){

		if (type == MouseEventType.DOWN && canClick) {
			if (cheeseBadClick.Contains (target)) {
				return;
			}
			Transform cheeseParent = target.transform.GetChild (0);
			ObjectSequence cheeseSeq = cheeseParent.GetComponent<ObjectSequence> ();

			// CreateCheese set each cheese's ObjectSequence to its position index, so the cheese
			// at position i is correct when word set i is showing; e.g. word set 2 matches the
			// third position.
			if (wordSets.CurrentChildIndex == cheeseSeq.CurrentChildIndex) {
				sManager.Play (goodFXClip);
				canClick = false;
				Debug.Log ("Good");
				StartCoroutine (EndLevelGood (target));
			}else{
				sManager.Play (badFXClip);
				SpriteRenderer[] cheeseRenders = target.GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer render in cheeseRenders) {
					render.DOFade (0.6f, 1f).SetEase (Ease.Linear);
				}
				cheeseBadClick.Add (target);
				// Stopping by name before restarting keeps only one BadMouse running, so an
				// earlier timer cannot reset the frames early.
				StopCoroutine ("BadMouse");
				StartCoroutine("BadMouse");
				Debug.Log ("Bad");
				TakeLife ();
			}
		}
	}

	void TakeLife(){
		int restantes = lifeHUD.decreaseLifes ();
		if (restantes <= 0) {
			canClick = false;
			Debug.Log ("Emd Game Bad");
			die (0);
		}

	}

	IEnumerator BadMouse(){
		
		GameObject word = wordSets.GetCurrentSavedComponent<ObjectSequence> ().CurrentChild;
		ObjectSequence wordCheese = word.GetComponent<ObjectSequence> ();

		mouse.setCurrentChildIndex(1);
		wordCheese.setCurrentChildIndex (1);

		yield return new WaitForSeconds (1f);
		// Skipped when clicking is off, e.g. after a correct answer or game over, so the reset
		// does not overwrite those frames.
		if (canClick) {
			mouse.setCurrentChildIndex(0);
			wordCheese.setCurrentChildIndex (0);
		}
	}

	IEnumerator EndLevelGood(GameObject cheese){
		// Returns the mouse to its idle frame in case BadMouse left it on frame 1, since its reset
		// is skipped once canClick is false.
		mouse.setCurrentChildIndex(0);
		GameObject word = wordSets.GetCurrentSavedComponent<ObjectSequence> ().CurrentChild;
		MoveCheeseToWord (cheese, word);
		yield return new WaitForSeconds (1.5f);
		ChangeWordColor (cheese, word, 0f);
		yield return new WaitForSeconds (1f);
		MoveMouseToCheese (cheese);
		yield return new WaitForSeconds (2f);
		MoveMouseOutOfScreen ();
	}

	void MoveCheeseToWord(GameObject cheese, GameObject word){

		ObjectSequence wordObjSeq = word.GetComponent<ObjectSequence> (); 
		Transform wordCheese = wordObjSeq.CurrentChild.transform;
		// Child 1 is detached and stays where it was while the rest of the cheese moves onto the
		// word's slot, which is hidden on arrival.
		Transform cheeseCheeyse = cheese.transform.GetChild (1);
		cheeseCheeyse.SetParent (null);

		cheese.transform.DOMove (wordCheese.position, 0.75f).SetEase(Ease.Linear).OnComplete(delegate{
			wordCheese.gameObject.SetActive(false);
		});
	}

	void ChangeWordColor(GameObject cheese, GameObject word, float alfa){
		Transform cheeseParent = cheese.transform.GetChild (0);
		GameObject cheeseRender = cheeseParent.GetComponent<ObjectSequence> ().CurrentChild;
		SpriteRenderer spriteChe = cheeseRender.GetComponent<SpriteRenderer> ();
		SpriteRenderer spriteWord = word.GetComponent<SpriteRenderer>();

		spriteChe.DOFade(alfa, 1f).SetEase(Ease.Linear);
		spriteWord.DOFade(alfa, 1f).SetEase(Ease.Linear);

	}

	void MoveMouseToCheese(GameObject cheese){
		
		mouse.setCurrentChildIndex (2);
		// The mouse lands one unit left of the cheese, at its current height.
		Vector3 newPos = new Vector3 (cheese.transform.position.x - 1, mouse.transform.position.y);

		mouse.transform.DOJump (newPos, 2.5f, 1, 1f).SetEase(Ease.Linear).OnComplete(delegate {
			MouseTakeCheese(cheese);
		});

	}

	void MouseTakeCheese(GameObject cheese){
		mouse.setCurrentChildIndex (3);
		cheese.SetActive (false);
	}

	void MoveMouseOutOfScreen(){
		mouse.setCurrentChildIndex(4);
		Vector3 newPos = new Vector3 (mousePositionOutOfScreen, mouse.transform.position.y);
		mouse.transform.DOJump (newPos, 2.5f, 1, 1f).SetEase(Ease.Linear).OnComplete(delegate {
			fadeScreen.FadeInOut(0.7f, 0.5f);
		});
	}

	void doFadeScreen(FadeScreen target, FadeState state){
		if (state == FadeState.VISIBLE) {
			PutQuestion ();
		}
	}

	void PutQuestion(){

		asked = asked + 1;
		// With toAsk 3, calls one to three set up rounds and the fourth ends the game as won.
		if (asked > toAsk) {
			Debug.Log ("END GAME GOOD");
			die (1);
			return;
		}

		for (int i = 0; i < cheeseOnScreen.Count; i++) {
			Destroy (cheeseOnScreen [i].gameObject);
		}
		cheeseOnScreen.Clear ();
		cheeseBadClick = new List<GameObject>();

		CreateCheese ();
		RandomWord ();
		MoveMouseToStart ();
		StartCoroutine (WaitToCanClick ());
	}


	IEnumerator WaitToCanClick(){
		// The first round becomes clickable at once; later rounds wait half a second after the
		// fade.
		if (asked != 1) {
			yield return new WaitForSeconds (0.5f);
		}
		canClick = true;
	}

	void CreateCheese(){

		for (int i = 0; i < cheesePositions.Length; i++) {
			
			Transform cheese = Instantiate (cheesePrefab, cheesePositions [i].position, Quaternion.identity);
			Transform cheeseParent = cheese.GetChild (0); 
			ObjectSequence objSeq = cheeseParent.GetComponent<ObjectSequence> ();
			objSeq.setCurrentChildIndex (i);
			cheese.gameObject.AddComponent<MouseEventSystem> ().MouseEvent +=  doCheeseClick;
			cheeseOnScreen.Add (cheese);
		}
	}

	void RandomWord(){
		int random = wordSetsRandom.getRandom (false);
		wordSets.setCurrentChildIndex (random);
		// Word set and word are chosen in two steps. wordSetRandomizerList must follow
		// wordSets.children order so the same index picks that set's own randomizer, which needs
		// CreateRandomizers to run first.
		wordSets.GetCurrentSavedComponent<ObjectSequence> ().setCurrentChildIndex (wordSetRandomizerList[random].getRandom (false));
	}

	void MoveMouseToStart(){
		mouse.setCurrentChildIndex (0);
		Vector3 newPos = new Vector3 (mousePositionLevelStart, mouse.transform.position.y);
		mouse.transform.position = newPos;
	}

	void CreateRandomizers(){
		for (int i = 0; i < wordSets.children.Length; i++) {
			ObjectSequence objSeq = wordSets.children [i].GetComponent<ObjectSequence> ();
			Randomizer rnd = new Randomizer (objSeq.children, false);
			wordSetRandomizerList.Add (rnd);
		}
	}
	 
}
