/*
 * Moves the player character from the A and D keys, the arrow keys or the on-screen arrow buttons,
 * by setting ArrowMainMover flags and facing. While swimming, the box collider is off and the
 * child object shows; on release both revert, and a rise animation returns to idle. DoAnimSequence
 * sets moving after its 0.2 s clip, and moving decides whether Direction starts the dip sequence
 * or plays the swim loop. Unless isImune is set, TakeLife raises OnHitEvent and freezes control
 * for one second.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Characters;
using EduUtils.Events;
using UnityEngine.Events;

public class UnderwaterPatrocle : MonoBehaviour {

	public ArrowKeyMover ArrowMainMover;
	public Animator playerAnim;
	public GameObject child;
	IEnumerator animCoroutine;
	public bool moving;
	public bool isImune;

	BoxCollider2D coll;
	Rigidbody2D rb;

	public event UnityAction OnHitEvent;

	public bool isSwim;

	void Start () {
		PlayAnim ("patrocle_idle_moving");
		// Gives Direction a coroutine reference to stop before any key has been released.
		animCoroutine = DoAnimSequence (false);
		coll = GetComponent<BoxCollider2D> ();
		ArrowMainMover.leftArrow.gameObject.GetOrAddComponent<MouseEventSystem> ().MouseEvent += MoveLeftEvent;
		ArrowMainMover.rightArrow.gameObject.GetOrAddComponent<MouseEventSystem> ().MouseEvent += MoveRightEvent;
		MouseEventProccessor.Instance.captureMouseMouveEvents = true;
	}

	void MoveLeftEvent(GameObject target, MouseEventType type )
	{
		
		// Releasing or leaving the button blocks leftward moves. Update lifts the block on the
		// next frame once isSwim is false.
		if (type == MouseEventType.UP || type == MouseEventType.EXIT) {
			ArrowMainMover.canMoveLeft = false;
			child.gameObject.SetActive (false);
			coll.enabled = true;
			isSwim = false;
			PlayAnim ("patrocle_idle_moving");
			moving = false;
		} else if(type == MouseEventType.DOWN || type == MouseEventType.PRESSED) {
			// isSwim keeps Update from re-enabling both directions while the button is held.
			isSwim = true;
			if (ArrowMainMover.canMoveLeft) {
				Direction (true);
			}
			
		}
	}

	void MoveRightEvent(GameObject target, MouseEventType type )
	{

		if (type == MouseEventType.UP || type == MouseEventType.EXIT) {
			ArrowMainMover.canMoveRight = false;
			child.gameObject.SetActive (false);
			coll.enabled = true;
			isSwim = false;
			PlayAnim ("patrocle_idle_moving");
			moving = false;
		} else if(type == MouseEventType.DOWN || type == MouseEventType.PRESSED) {
			isSwim = true;

			if (ArrowMainMover.canMoveRight) {
				Direction (false);
			}

		}
	}

	void Update()
	{
		if (ArrowMainMover.canMove) {

			if (Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.LeftArrow)) {
				Direction (true);
			}
			if (Input.GetKey (KeyCode.D) || Input.GetKey (KeyCode.RightArrow)) {
				Direction (false);
			}

			if (Input.GetKeyUp (KeyCode.A) || Input.GetKeyUp (KeyCode.D) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp (KeyCode.RightArrow)) {

				child.gameObject.SetActive (false);
				coll.enabled = true;
				// Stored so that a new Direction call can stop the rise sequence partway through.
				animCoroutine = DoAnimSequence (false);
				StartCoroutine (animCoroutine);
			}

			// A mouse release anywhere also clears isSwim.
			if (Input.GetMouseButtonUp (0)) {
				isSwim = false;
			}

			if (!isSwim) {
				ArrowMainMover.canMoveLeft = true;
				ArrowMainMover.canMoveRight = true;
			}
		}
	}

	void Direction(bool left)
	{
		StopCoroutine (animCoroutine);
		Vector3 scale = transform.localScale;
		coll.enabled = false;
		child.gameObject.SetActive (true);
		scale.x = left? -1:1;
		transform.localScale = scale;
		if (!moving) {
			StartCoroutine (DoAnimSequence (true));
		}
		if (moving) {
			PlayAnim ("patrocle_innoata");
		}
	}

	IEnumerator DoAnimSequence(bool swim)
	{
		PlayAnim (swim?"patrocle_se_apleaca":"patrocle_se_ridica");
		yield return new WaitForSeconds (0.2f);
		if (!swim) {
			PlayAnim ("patrocle_idle_moving");
			moving = false;
		} else {
			moving = true;
		}
	}

	void PlayAnim(string anim)
	{
		playerAnim.Play (anim);
	}

	public void TakeLife()
	{
		if (isImune)
			return;
		
		if (OnHitEvent != null)
			OnHitEvent ();

		// Clearing canMove stops Update's input handling until ResetSadAnim runs one second later.
		ArrowMainMover.canMove = false;
		Debug.Log ("Take life!");
		PlayAnim ("patrocle_sad");
		Invoke ("ResetSadAnim", 1);
	}

	void ResetSadAnim()
	{
		PlayAnim ("patrocle_idle_moving");
		ArrowMainMover.canMove = true;
	}

}
