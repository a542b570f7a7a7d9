/*
 * Runs a mark-matching round. A random paper child is shown, and for each of its slots in turn the
 * player must click the big circle whose current child index equals that slot's MarksOrder entry.
 * A click starts MovePatrocle, which moves the boat to the circle and dips patrocle, then either
 * flies a copy of the mark to the paper or costs a life, and finally sends the boat out and back
 * in, calling CheckLevel as it leaves. canClick blocks clicks during this trip. PutQuestion ends
 * the game with die(1) after toAsk papers, and running out of lives ends it with die(0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class PunctonMarksManager : MainGameScript
{
	public AudioClip goodFX;
	public AudioClip badFX;

	public LifeHUD lifeHUD;	
	public ObjectSequence[] bigCircles;
	public ObjectSequence paper;
	public ObjectSequence patrocle;
	public Transform boat;
	public Transform paperPosition;
	public ParticleSystem spoof;
	public float paperMaxY;
	public float boatExitXSecene;
	public float boatEnterXSecene;
	public float boatWaitXScene;
	public int toAsk;
	[ReadOnly]
	public int asked;

	[ReadOnly]
	public int currentMark;

	private MarksOrder marksOrder;
	private List<GameObject> badMarkClick =new List<GameObject> ();
	private Randomizer randomQuestion;
	private TimeCalculator boatMoveTime = new TimeCalculator(3f,0.25f);
	/// <summary>
	/// White with zero alpha, so tweening a sprite to it fades the sprite out and tweening to
	/// normal fades it back in.
	/// </summary>
	private Color transparent = new Color(1f,1f,1f,0f);
	private Color normal =  new Color(1f,1f,1f,1f);
	public bool canClick;
	private bool isLevelLoad;

	SoundManager sManager;
	SoundClip goodFXClip;
	SoundClip badFXClip;

	// Use this for initialization
	void Start ()
	{
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();

		goodFXClip = sManager.addSound (goodFX, "SFX");
		badFXClip = sManager.addSound (badFX, "SFX");

		// Questions are drawn from the paper's children, and each child carries its own
		// MarksOrder.
		randomQuestion = new Randomizer(paper.children,false);

		for (int i=0; i < bigCircles.Length;i++) {			
			// Every big circle reports its mouse events to doBigCircleClick.
			bigCircles [i].gameObject.AddComponent<MouseEventSystem> ().MouseEvent += doBigCircleClick;
		}

		PutQuestion ();
	}

	/// <summary>
	/// Only a mouse-down while canClick is set does anything. A circle that was already wrong for
	/// the current slot is ignored, so it costs no second life. Clearing canClick holds off clicks
	/// until MovePatrocle ends. Example: with marksOrder [2, 0, 1] and currentMark 1, only the
	/// circle showing child index 0 is right.
	/// </summary>
	private void doBigCircleClick(GameObject target,MouseEventType type){
		if (type == MouseEventType.DOWN && canClick) {
			if (badMarkClick.Contains (target)) {
				return;
			}			
			canClick = false;
			bool good = false;
			ObjectSequence os = target.GetComponent<ObjectSequence> ();
			if (marksOrder.marksOrder [currentMark] == os.CurrentChildIndex) {
				good = true;
				// A right answer forgets earlier misses and stops the blinking hint, leaving the
				// slot on sprite 1.
				badMarkClick.Clear ();
				StopSwitchSmallCircleSprite ();
			} else {
				good = false;
				badMarkClick.Add (target);
			}	
			StartCoroutine (MovePatrocle (target,good));
		}
	}

	/// <summary>
	/// The clicked circle stays where it is but is made transparent. A clone flies to the current
	/// slot's marker and fades out, the marker is revealed, and the original fades back in after
	/// 0.75 s, once the clone has been destroyed. currentMark is advanced last because
	/// SetMarkActive and the paper_mark lookup both need the slot that was just answered.
	/// </summary>
	private void MoveMarkToPaper(GameObject target){
		GameObject go = Instantiate (target, target.transform.position, Quaternion.identity);
		SpriteRenderer target_sr = target.GetComponent<SpriteRenderer> ();
		target_sr.color = transparent;
		SpriteRenderer target_child_sr = target.GetComponent<ObjectSequence> ().CurrentChild.GetComponent<SpriteRenderer> ();
		target_child_sr.color = transparent;

		Transform paper_mark = paper.GetCurrentSavedComponent<Transform> ().GetChild (currentMark).GetChild (0);

		go.transform.DOMove (paper_mark.position, 0.5f).SetEase (Ease.Linear);		
		SpriteRenderer sr = go.GetComponent<SpriteRenderer> ();
		sr.DOColor (transparent, 0.5f).SetEase (Ease.Linear);                 
		GameObject go_child = go.GetComponent<ObjectSequence> ().CurrentChild;
		SpriteRenderer go_child_sr = go_child.GetComponent<SpriteRenderer> ();
		go_child_sr.DOColor (transparent, 0.5f).SetEase (Ease.Linear);	
		SetMarkActive ();
		Destroy (go, 0.75f);
		target_sr.DOColor (normal, 0.5f).SetEase (Ease.Linear).SetDelay (0.75f);
		target_child_sr.DOColor (normal, 0.5f).SetEase (Ease.Linear).SetDelay (0.75f);
		currentMark++;
	}

	private void TakeLife(){
		// decreaseLifes returns the lives left; at zero or fewer the blink stops and the round
		// ends as a loss.
		if (lifeHUD.decreaseLifes () <= 0) {			
			StopCoroutine ("SwitchCurrentSmallCircleSprite");
			Debug.Log ("End Game Bad");
			die (0);
		}
	}

	/// <summary>
	/// Each WaitForSeconds matches the length of the tween started just before it, so the trip,
	/// dip, result, rise and exit play one after another.
	/// </summary>
	IEnumerator MovePatrocle(GameObject target, bool good){
		// The trip time is worked out from the distance between the boat and the clicked circle.
		float duration = boatMoveTime.calcTime(boat.position, target.transform.position);

		boat.DOMoveX (target.transform.position.x, duration).SetEase (Ease.Linear);

		yield return new WaitForSeconds (duration);

		patrocle.setCurrentChildIndex (1);

		patrocle.transform.DOMoveY (target.transform.position.y - 3.5f, 0.25f).SetEase (Ease.Linear);

		yield return new WaitForSeconds (0.25f);

		if (!good) {
			patrocle.setCurrentChildIndex (2);
			// The puff appears at patrocle's x and the circle's y.
			Vector3 positionParticle = new Vector3 (patrocle.transform.position.x, target.transform.position.y);
			Instantiate (spoof, positionParticle, Quaternion.identity);
			sManager.Play (badFXClip);
			TakeLife ();	
			Debug.Log ("bad");
		} else {
			Debug.Log ("good");
			sManager.Play (goodFXClip);
			// This advances currentMark, which CheckLevel reads when the boat leaves.
			MoveMarkToPaper (target);
		}


		patrocle.transform.DOMoveY (boat.position.y, 0.25f).SetEase (Ease.Linear);

		yield return new WaitForSeconds (0.25f);

		if (!good) {
			patrocle.setCurrentChildIndex (3);
		} else {
			patrocle.setCurrentChildIndex (0);
		}

		yield return new WaitForSeconds (0.75f);	

		Vector3 boatPosition = new Vector3 (boatExitXSecene, boat.position.y);
		duration = boatMoveTime.calcTime(boat.position, boatPosition);
		// The exit trip never takes under one second, even when the boat is already close to
		// boatExitXSecene.
		if (duration < 1) {
			duration = 1; 
		}

		// CheckLevel runs when this tween ends, while the boat is off screen and before it
		// re-enters.
		boat.DOMoveX (boatExitXSecene, duration).SetEase (Ease.Linear).OnComplete(CheckLevel);

		yield return new WaitForSeconds (duration);

		// The boat jumps to the entry x and then slides to its waiting x over 0.5 s.
		boat.position = new Vector3 (boatEnterXSecene, boat.position.y);

		patrocle.setCurrentChildIndex (0);

		boat.DOMoveX (boatWaitXScene, 0.5f).SetEase (Ease.Linear);

		yield return new WaitForSeconds (0.5f);


		// If CheckLevel has started loading a new paper, clicks stay blocked; the completion
		// callback in PutQuestion turns them back on.
		if (isLevelLoad) {
			canClick = false;
		} else {
			canClick = true;
		}
	}

	/// <summary>
	/// Once every slot is answered, the paper slides to paperMaxY and then the next question is
	/// put. Otherwise the blink restarts on the new current slot, and stopping it first keeps a
	/// single blinking loop running.
	/// </summary>
	void CheckLevel(){		
		//Fim do nivel
		if (currentMark == marksOrder.marksOrder.Count) {
			isLevelLoad = true;
			paper.transform.DOMoveY (paperMaxY, 1f).SetEase (Ease.Linear).OnComplete(()=> PutQuestion());			
		} else {
			StopCoroutine ("SwitchCurrentSmallCircleSprite");
			StartCoroutine ("SwitchCurrentSmallCircleSprite");
		}
	}

	void SetMarkActive(){
		// The marker is the first child of slot currentMark on the shown paper. It is switched to
		// the expected mark and its sprite fades in from transparent over 0.5 s.
		Transform paper_mark = paper.GetCurrentSavedComponent<Transform> ().GetChild (currentMark).GetChild (0);		
		paper_mark.gameObject.SetActive (true);
		paper_mark.GetComponent<ObjectSequence> ().setCurrentChildIndex (marksOrder.marksOrder [currentMark]);

		GameObject go_child = paper_mark.GetComponent<ObjectSequence> ().CurrentChild;
		SpriteRenderer go_child_sr = go_child.GetComponent<SpriteRenderer> ();
		go_child_sr.color = transparent;
		go_child_sr.DOColor (normal, 0.5f).SetEase (Ease.Linear);                 
	}

	void PutQuestion(){
		// asked counts every call, including the call that goes past toAsk. With toAsk 3, three
		// papers are shown and the fourth call ends the game.
		asked++;
		if (asked > toAsk) {
			Debug.Log ("END GAME GOOD");
			die (1);
		} else {			
			paper.setCurrentChildIndex(randomQuestion.getRandom(false));
			marksOrder = paper.CurrentChild.GetComponent<MarksOrder>();
			currentMark = 0;
			// Clicks and blinking begin only once the paper has reached paperPosition's height.
			paper.transform.DOMoveY (paperPosition.position.y, 1f).SetEase (Ease.Linear).OnComplete(() => {
				StopCoroutine ("SwitchCurrentSmallCircleSprite");
				StartCoroutine ("SwitchCurrentSmallCircleSprite");
				isLevelLoad = false;
				canClick = true;
			});
		}
	}

	/// <summary>
	/// Blinks the current slot by switching its ObjectSequence to child 1 and then to child 0 at
	/// 0.5 s intervals, then starts itself again by name, so StopCoroutine with that name can end
	/// the loop.
	/// </summary>
	IEnumerator SwitchCurrentSmallCircleSprite(){
		yield return new WaitForSeconds (0.5f);
		CurrentSmallCircleSprite (1);
		yield return new WaitForSeconds (0.5f);
		CurrentSmallCircleSprite (0);
		StartCoroutine ("SwitchCurrentSmallCircleSprite");
	}

	private void CurrentSmallCircleSprite(int index){		
		// Once currentMark is past the last slot, there is no slot to change.
		if (currentMark < marksOrder.marksOrder.Count) {
			Transform paper_mark = paper.GetCurrentSavedComponent<Transform> ().GetChild (currentMark);	
			ObjectSequence os = paper_mark.GetComponent<ObjectSequence> ();
			os.setCurrentChildIndex (index);
		}
	}

	void StopSwitchSmallCircleSprite(){		
		StopCoroutine ("SwitchCurrentSmallCircleSprite");
		CurrentSmallCircleSprite (1);
	}


}
