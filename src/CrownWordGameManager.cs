/*
 * Runs a matching game in rounds: two crowns each show a letter, and frames each show a word tied
 * to one of those letters. The player picks a crown and a frame, and a pair whose letter indexes
 * match is animated into place. Start registers sounds, the fade handler and crown clicks, then
 * calls PutQuestion, which rebuilds the frames and assigns letters and words for each round. The
 * click handlers fill tempCrownGroupWord and tempFrameGroupWord, and CheckCombination compares
 * them once both are set, while canClick blocks input during tweens and the match coroutine. After
 * four matches a fade runs, and its INVISIBLE event starts the next round until asked passes
 * toAsk.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/*
 * 
 * 1 - Connect sequence letters
 * 
 */

public class CrownWordGameManager : MainGameScript {

	public AudioClip goodFX, badFX, clickFX;

	public LifeHUD lifeHUD;
	public ObjectSequence letters,words;
	public Transform framePrefab;
	public Transform[] frameCreatePositions;
	public Transform[] frameInScenePositions;
	public Transform[] crowns;
	public Transform[] crownsPositions;
	/// <summary>
	/// The clickable child of the picked crown and of the picked frame; null means nothing is
	/// picked on that side.
	/// </summary>
	[ReadOnly]public GameObject tempCrownGroupWord,tempFrameGroupWord; 
	public int toAsk;
	/// <summary>
	/// Counts rounds started; the call that pushes it past toAsk ends the game as a win instead of
	/// building a round.
	/// </summary>
	[ReadOnly]public int asked;

	// -- Game --
	private int goodFrameCheck;
	// ---------
	private FadeScreen fadeScreen;
	private Randomizer randomlettersGroup;
	/// <summary>
	/// Frames of the current round, matched by index to frameInScenePositions for their slide-in
	/// target.
	/// </summary>
	private List<Transform> frameOnScreen = new List<Transform>();
	/// <summary>
	/// Frames already matched; clicks on them are ignored.
	/// </summary>
	private List<GameObject> goodFrameClick = new List<GameObject>();
	/// <summary>
	/// One word randomizer per letter index, so a frame showing letter n draws its word from entry
	/// n.
	/// </summary>
	private List<Randomizer> randomizerWord = new List<Randomizer>();
	/// <summary>
	/// The two letter indexes shown on the crowns this round.
	/// </summary>
	private int[] indexes;
	private bool canClick;

	private SoundManager sManager;
	private SoundClip goodFXClip, badFXClip, clickFXClip;
	void Start () { 
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		goodFXClip = sManager.addSound(goodFX, "SFX");
		badFXClip = sManager.addSound(badFX, "SFX");
		clickFXClip = sManager.addSound(clickFX, "SFX");

		// fadeScreen
		fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;

		CreateRandomizers();
		for(int i = 0; i < crowns.Length; i++){
			// Clicks are heard on each crown's first child, which is also the object whose
			// sequence CheckCombination compares.
			crowns[i].GetChild(0).gameObject.AddComponent<MouseEventSystem>().MouseEvent += doCrownClick;

		}

		PutQuestion();
	}

	// -- Event Function  --
	private void doCrownClick(GameObject target, MouseEventType type){
		if(type==MouseEventType.DOWN){
			if(canClick){
				// Hides the highlight of any crown picked before, while the picked frame keeps its
				// own highlight.
				HoverTarget(false,true);
				// Only the first pick of a pair plays the click sound; the pick that completes a
				// pair gets the good or bad sound from CheckCombination instead.
				if(tempFrameGroupWord==null){
					sManager.Play(clickFXClip);
				}
				// Clicking the picked crown again unpicks it.
				if(tempCrownGroupWord==target){
					tempCrownGroupWord = null;
				}else{
					tempCrownGroupWord = target;
					HoverTarget(true,true);
					CheckCombination();
				}
			}
		}
	}

	private void doFrameClick(GameObject target, MouseEventType type){
		if(type==MouseEventType.DOWN){
			if(canClick){
				HoverTarget(true,false);
				if(tempCrownGroupWord==null){
					sManager.Play(clickFXClip);
				}
				if(tempFrameGroupWord==target){
					tempFrameGroupWord = null;
				}else{
					// check if the frame have corret word 
					if (goodFrameClick.Contains(target)) {
						return;
					}
					else {
						tempFrameGroupWord = target;

						HoverTarget(true, true);
						CheckCombination();
					}
				}
			}
		}
	}


	// -- Game Function --
	private void HoverTarget(bool crownIsActive,bool frameIsActive ){
		if(tempCrownGroupWord!=null){
			tempCrownGroupWord.transform.parent.GetChild(1).gameObject.SetActive(crownIsActive);
		}
		if (tempFrameGroupWord != null) {
			tempFrameGroupWord.transform.parent.GetChild (1).gameObject.SetActive(frameIsActive);
		}
	}

	private void CheckCombination(){
		if(tempCrownGroupWord != null && tempFrameGroupWord != null){
			HoverTarget(false,false);
			ObjectSequence tempCrown = tempCrownGroupWord.GetComponent<ObjectSequence>();
			ObjectSequence tempFrame = tempFrameGroupWord.GetComponent<ObjectSequence>();
			// Both sequences hold letter indexes: the crown's was set in PutWordsOnCrowns and the
			// frame's in PutWordOnFrame, so equal indexes mean the frame's word belongs to the
			// crown's letter.
			if(tempCrown.CurrentChildIndex == tempFrame.CurrentChildIndex){
				sManager.Play(goodFXClip);
				// Input stays off until DoAnimation finishes, because every step there reads both
				// picks and they must not change meanwhile.
				canClick = false;
				Debug.Log("Good");
				goodFrameCheck++;
				StartCoroutine(DoAnimation());
			}else{
				sManager.Play(badFXClip);
				Debug.Log("Bad");
				tempCrownGroupWord = null;
				tempFrameGroupWord = null;
				TakeLife();
			}
		}
	}

	private void TakeLife () {
		// decreaseLifes returns the lives left; at zero or below the game ends with die(0).
		if (lifeHUD.decreaseLifes () <= 0) {
			canClick = false;
			Debug.Log ("End Game Bad");
			this.die (0);
		}
	}

	// --
	IEnumerator DoAnimation(){
		// The crown flies to the frame over 0.5 s, then the frame fades to 0.75 alpha, then the
		// crown snaps home and fades back in; the picks are cleared only after all of these.
		MoveCrownToFrameEmptySpot();
		yield return new WaitForSeconds( 1f );
		ChangeFrameColor();
		yield return new WaitForSeconds( 0.3f );
		ResetTempCrown();
		yield return new WaitForSeconds( 0.5f );
		goodFrameClick.Add(tempFrameGroupWord);
		tempCrownGroupWord=null;
		tempFrameGroupWord=null;
		// The fourth match finishes the round: canClick stays false, and the fade's INVISIBLE
		// event calls PutQuestion.
		if (goodFrameCheck == 4) {
			fadeScreen.FadeInOut (0.7f, 0.5f);
		} else {
			canClick = true;
		}
	}

	private void MoveCrownToFrameEmptySpot(){
		Transform root = tempCrownGroupWord.transform.parent;
		tempCrownGroupWord.transform.localPosition = Vector3.zero;

		// The empty spot lies two sequence levels down: the frame's current letter child, then
		// that child's current word child, whose first child is the spot.
		GameObject tempFrameSpot = tempFrameGroupWord.GetComponent<ObjectSequence>().CurrentChild;
		GameObject tempFrame = tempFrameSpot.GetComponent<ObjectSequence>().CurrentChild;
		Transform tempFrameEmptySpot = tempFrame.transform.GetChild(0);

		// Only x and y are taken, so the crown moves to z 0.
		Vector3 finalPos = new Vector3(tempFrameEmptySpot.position.x, tempFrameEmptySpot.position.y);
		root.DOMove(finalPos, 0.5f).SetEase(Ease.InCubic).OnComplete(()=>{
			// When the crown arrives it fades out, and the spot's own object is shown in its
			// place.
			ChangeCrownColor(0);

			tempFrameEmptySpot.gameObject.SetActive(true);
		});
	}
	private void ChangeFrameColor(){
		SpriteRenderer[] renderers = tempFrameGroupWord.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer renderer in renderers){
			renderer.DOFade(0.75f, 0.5f).SetEase(Ease.InCubic);
		}
		 
	}
	private void ResetTempCrown(){
		Transform root = tempCrownGroupWord.transform.parent;
		// crownsPositions is parallel to crowns, so the root's index there gives its home
		// position.
		int index = System.Array.IndexOf(crowns, root);
		root.position = crownsPositions[index].position;
		ChangeCrownColor(1);
	}

	private void ChangeCrownColor(float alfa){
		Transform root = tempCrownGroupWord.transform.parent;
		SpriteRenderer[] renderers = root.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer renderer in renderers){
			renderer.DOFade(alfa, 0.5f).SetEase(Ease.InCubic);
		}
	}

	// -- FADE SCREEN FUNCTION --
	private void doFadeScreen(FadeScreen target, FadeState state){
		if(state == FadeState.INVISIBLE){
			PutQuestion();
		}
	}
	private void PutQuestion(){
		asked ++;
		// With toAsk 3, calls one to three build rounds and the fourth call ends the game with
		// die(1).
		if(asked > toAsk){ 
			Debug.Log ("End Game Good");
			this.die(1);
		}
		else {
			// Frames from the previous round are destroyed before new ones are made at
			// frameCreatePositions.
			for (int i = 0; i < frameOnScreen.Count; i++) {
				Destroy( frameOnScreen [i].gameObject );
			}
			frameOnScreen.Clear ();
			goodFrameCheck = 0;
			CreateFrames ();
			PutWordsOnCrowns (crowns);
			PutWordOnFrame (frameOnScreen);
			for (int i = 0; i < frameOnScreen.Count; i++) {
				// Frames slide to their scene height, delayed 0.5 s in every round but the first;
				// each finished tween turns input on.
				frameOnScreen [i].DOMoveY (frameInScenePositions [i].position.y, 0.5f).SetDelay (asked != 1 ? 0.5f : 0f).SetEase (Ease.InCubic).OnComplete (() => {
					canClick = true;
				});
			}
		}
	}

	private void CreateFrames(){
		for(int i = 0; i < frameCreatePositions.Length; i++){
			Transform frame = Instantiate(framePrefab, frameCreatePositions[i].position, Quaternion.identity);
			frame.GetChild(0).gameObject.AddComponent<MouseEventSystem>().MouseEvent += doFrameClick;
			frameOnScreen.Add(frame);
		}
	}
	private void CreateRandomizers(){
		randomlettersGroup = new Randomizer (letters.children, false);

		// Letters and words are read by the same index, so words needs at least as many children
		// as letters.
		for (int i = 0; i < letters.children.Length; i++) {
			ObjectSequence wordGroup = words.children [i].GetComponent<ObjectSequence>();

			randomizerWord.Add (new Randomizer (wordGroup.children, false));
		}
	}
	// -- Function --
	// crown
	private void PutWordsOnCrowns(Transform[] crowns){
		
		int i = randomlettersGroup.getRandom (false);
		// Crown letters come in pairs by index: 2 pairs with 3, and 5 with 4, because an even
		// index takes the next one and an odd index the previous one.
		int j = (i % 2 == 0 ? i + 1 : i - 1);

		randomlettersGroup.randomRule.addBlock(j);
		indexes = new int[] { i, j };

		// crowns[k] takes indexes[k], so only two crowns fit here.
		for (int k = 0; k < crowns.Length; k++) {
			ObjectSequence crownLetter = crowns [k].GetChild (0).GetComponent<ObjectSequence>();
			crownLetter.setCurrentChildIndex(indexes[k]);
		}
	}

	private void PutWordOnFrame(List<Transform> frameOnScreen){
		List<int> finalOrder = RandomOrder (frameOnScreen);

		for(int i = 0; i < frameOnScreen.Count; i++){
			ObjectSequence frameSequence = frameOnScreen [i].GetChild (0).GetComponent<ObjectSequence> ();
			frameSequence.setCurrentChildIndex (finalOrder [i]);

			ObjectSequence wordSequence=frameSequence.CurrentChild.GetComponent<ObjectSequence> ();
			// The frame's letter child holds the word list, and its word is drawn from that
			// letter's randomizer.
			wordSequence.setCurrentChildIndex(randomizerWord [finalOrder [i]].getRandom (false));
		}
	}

	private List<int> RandomOrder(List<Transform> frameOnScreen){
		List<int> order = new List<int> ();
		// The first two frames get both letters, so each letter appears at least once when there
		// are two or more frames, and the rest get one of the two at random; with four frames the
		// list is i, j and two random picks, shuffled afterwards.
		for(int i = 0; i < frameOnScreen.Count ; i++){
			if (i < indexes.Length) {
				order.Add (indexes [i]);
			} else {
				int randomIndex = Random.Range (0, indexes.Length);
				order.Add (indexes [randomIndex]);
			}
		}

		ArrayUtils.randomizeList (ref order);

		return order;
	}
}
