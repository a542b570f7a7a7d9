/*
 * Controls a character that hides in a bush, jumps out, walks to the x of each click, and loses
 * fill from a draining bar. The flags isHidden, canClick, canMove and isImune are shared with the
 * main script and gate clicks, movement and trigger hits. Bone triggers pause the bar, refill it
 * and raise CollectDone. Firefly triggers make it flee off screen, reset it into the bush and
 * raise Hit. An empty bar raises EndBad and deactivates the object.
 */
using UnityEngine;
using EduUtils.Visual;
using DG.Tweening;
using System.Collections;

using EduUtils.Events;
using UnityEngine.Events;

public class PatrocleMainController : MonoBehaviour {

	public Transform BushFrontPosition;
	public Transform BushHidePosition;

	public ScalingBar patrocleBar;

	[ReadOnly]
	public bool isHidden = true;

	[ReadOnly]
	public bool canClick = true;

	[ReadOnly]
	public bool canMove;

	[ReadOnly]
	public bool moving;

	public float decreaseBarDuration;
	public float increaseBarPrecentage;

	Tweener barTween;

	public bool isImune = true;

	public Rigidbody2D rBody;


	public event UnityAction CollectDone;
	public event UnityAction EndBad;
	public event UnityAction Hit;


	public float runSpeed;
	public float speed;

	// Use this for initialization
	void Start () {

		isHidden = true;
		Patrocle = this.GetComponent<ObjectSequence> ();

		// The collider event component is added at runtime, so triggers reach PatrocleTriggerEnter
		// without a separate setup step.
		gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += PatrocleTriggerEnter;

		// tCalc times the flee from fireflies, and mCalc times the walks to clicked points.
		tCalc = new TimeCalculator (runSpeed, 1);
		mCalc = new TimeCalculator (speed, 1);

		// This must run after Patrocle is assigned, because the reset reads its current child.
		PatrocleReset ();
		
	}

	ObjectSequence Patrocle;


	void DoPatrocleBar()
	{

		// Scales the drain time by the bar's current fill, so draining stays at the same rate: a
		// 10 second full drain from 40% becomes 4 seconds.
		float duration = (patrocleBar.precentage * decreaseBarDuration) / 100;

		// The tween is kept in barTween so that hits can kill it, which freezes the bar at its
		// current fill. If it reaches 0, BarTweenDone ends the game.
		barTween = DOTween.To (getBarPrecentage, setBarPrecentage, 0, duration).SetEase (Ease.Linear)
			.OnComplete (BarTweenDone);
	}

	float getBarPrecentage()
	{

		return patrocleBar.precentage;
	}

	void setBarPrecentage(float v)
	{

		patrocleBar.precentage = v;
	}

	void BarTweenDone()
	{
		if(EndBad != null)
			EndBad();

		canClick = false;
		canMove  = false;

		gameObject.SetActive(false);
	}


	/// <summary>
	/// Runs at start and after each firefly flee. isImune and canMove stay as they were until the
	/// next ShowPatrocle and DoShow.
	/// </summary>
	void PatrocleReset()
	{
		Patrocle.setCurrentChildIndex (0);
		PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
		PatrocleAnim.Play ("front_moving_leg_idle");

		isHidden = true;
		DoPatrocleBar ();

		transform.position = BushHidePosition.position;

		canClick = true;

	}

	void PatrocleTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
	{
		// While jumping, hidden or eating, triggers are ignored. This also keeps a bone from being
		// taken twice.
		if (isImune) {
			return;
		}


		if (other.tag == "bone") {

			canMove = false;
			canClick = false;
			isImune = true;

			transform.DOKill(false);

			moving = false;

			barTween.Kill(false);


			PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
			PatrocleAnim.Play ("side_getting_bone");


			Destroy(other.gameObject);
			StartCoroutine(EndEat());


		}

		if (other.tag == "fireFly")
		{
			isImune = true;

			barTween.Kill(false);

			canMove = false;
			transform.DOKill(false);
			moving = false;
			canClick = false;


			PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
			PatrocleAnim.Play ("side_running_firefly");


			// The character runs to whichever side it is nearer. At x = 5 it runs left to -16 with
			// x scale 1; at x = 12 it runs right to 28 with x scale -1.
			Vector3 movePos = new Vector3(transform.position.x <= 9 ? -16: 28, transform.position.y);
			float runTimeDuration = tCalc.calcTime(transform.position, movePos);


			Vector3 thisScale = transform.localScale;
			thisScale.x = transform.position.x >= 9.0f ? -1: 1;
			transform.localScale = thisScale;


			transform.DOMoveX(movePos.x, runTimeDuration)
				.SetEase(Ease.Linear)
				.OnComplete(()=>
				            {
				               PatrocleReset();
							});

			// Raised after the flee starts, so a last-life hit that kills all tweens stops it too.
			if(Hit != null)
				Hit();
		}

	}

	TimeCalculator tCalc;
	TimeCalculator mCalc;

	/// <summary>
	/// After one second of eating, the bar gains increaseBarPrecentage and drains again from the
	/// new fill. With a 10 second full drain, going from 40% to 60% gives a 6 second drain.
	/// </summary>
	IEnumerator EndEat()
	{
		yield return new WaitForSeconds (1);

		PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
		PatrocleAnim.Play ("side_idle");

		canMove = true;
		canClick = true;

		setBarPrecentage (patrocleBar.precentage + increaseBarPrecentage);
		DoPatrocleBar ();

		isImune = false;
		if(CollectDone != null)
			CollectDone();
	}



	void Update()
	{

		// This path and BushClickEvent can both fire on the same click. The canClick guard in
		// ShowPatrocle lets only the first one start the jump.
		if (Input.GetMouseButtonDown (0) && isHidden) {
			ShowPatrocle ();		
		}

		if (!canMove) {
			return;
		}

		// The bar's parent copies the character's x scale, so the bar flips along with it.
		patrocleBar.transform.parent.transform.localScale = transform.localScale;

		if (isImune) {
			return;
		}


		if (Input.GetMouseButtonDown (0)) {
			
			clickPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			clickPosition.z = 0;
			MoveTo(clickPosition);

			moving = true;



		}

		// Runs every frame, turning toward the last click and choosing the walk or idle animation.
		DoSwitchDirection(clickPosition);
	}



	/// <summary>
	/// Earlier tweens are killed first, so a new click replaces the walk in progress. Only x
	/// changes; y is kept.
	/// </summary>
	void MoveTo(Vector3 pos)
	{

		transform.DOKill (false);

		float moveTime = mCalc.calcTime(transform.position, pos);

		transform.DOMove (new Vector3(pos.x, transform.position.y), moveTime).SetEase (Ease.Linear)
			.OnComplete (() => {
			
				moving = false;

			});
	}

	Vector3 clickPosition = Vector3.zero;

	void DoSwitchDirection(Vector3 pos)
	{


		if (isHidden) {
			return;
		}

		PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();


		if (moving) {

			Vector3 thisScale = transform.localScale;
			// A scale of -1 means the target is to the right or at the same x, and 1 means it is
			// to the left.
			thisScale.x = pos.x >= transform.position.x ? -1 : 1;
			transform.localScale = thisScale;

			PatrocleAnim.Play ("side_walking");


		} else {
			PatrocleAnim.Play("side_idle");
		}


	}

	public void HidePatrocle()
	{

		if (!canClick) {
			return;
		}
		
		canClick = false;
		canMove  = false;

		if (!isHidden) {

			isImune = true;

			transform.DOKill(false);
			// Switches to child 2 before reading its Animator, so the jump animation plays on that
			// child.
			Patrocle.setCurrentChildIndex(2);

			PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
			PatrocleAnim.Play ("back_jump_in_bush");
			
			transform.DOJump(BushHidePosition.position, 4.2f, 0, 0.5f).SetEase (Ease.Linear)
				.OnComplete (() => {
					DoHide();
				});
		}
	}

	void DoHide()
	{
		moving = false;
		// Clears any leftover physics velocity so the character stays at the hide position.
		rBody.velocity = Vector3.zero;

		Patrocle.setCurrentChildIndex(0);

		transform.position = BushHidePosition.position;

		PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
		PatrocleAnim.Play ("front_moving_leg_idle");


		isHidden = true;
		canClick = true;


	}

	public void ShowPatrocle()
	{

		if (!canClick) {
			return;
		}

		isImune = true;
		canClick = false;

		// The jumping sprite is drawn on foreground5 during the jump. DoShow sets it back to
		// foreground1 before switching to child 1.
		Patrocle.CurrentChild.GetComponent<SpriteRenderer> ().sortingLayerName = "foreground5";

		PatrocleAnim = Patrocle.CurrentChild.GetComponent<Animator> ();
		PatrocleAnim.Play ("front_jump_out_bush");
		
		transform.DOJump(BushFrontPosition.position, 4.3f, 0, 0.5f).SetEase (Ease.Linear)
			.OnComplete (() => {
				DoShow();
			});

	
	}

	void DoShow()
	{

		Patrocle.CurrentChild.GetComponent<SpriteRenderer> ().sortingLayerName = "foreground1";

		canMove = true;
		canClick = true;
		isImune = false;
		Patrocle.setCurrentChildIndex(1);
		transform.position = BushFrontPosition.position;
		isHidden = false;
	}

	Animator PatrocleAnim;

}
