/*
 * Moves a 2D character left and right by keyboard keys or on-screen arrow objects, and only while
 * its feet touch an object tagged "wall". FixedUpdate redoes the ground check, toggles the
 * collider, reads the arrow and A/D keys and ramps the horizontal velocity. DoMoveAnim then picks
 * the walking, idle or falling animation. DoRotation is called from outside to turn the character
 * a quarter turn along with the panel.
 */
using UnityEngine;
using EduUtils.Events;
using System.Collections.Generic;

public class DegeticaController : MonoBehaviour {

	public float accelaration = 0.1f;
	public float moveSpeed = 10f;
	private float moveAxis;
	public Transform LeftArrow, RightArrow;
	public Rigidbody2D degeticaRb;
	public Transform Feet;
	KeyboardEventSystem kBoard;
	private Dictionary<KeyCode, bool> pressed = new Dictionary<KeyCode, bool>();
	[ReadOnly] public bool moving;
	[ReadOnly] public bool grounded;
	Animator thisAnim;
	public BoxCollider2D coll;
	void Start()
	{
		thisAnim = GetComponent<Animator>();
		kBoard = gameObject.AddComponent<KeyboardEventSystem>();
		kBoard.addKey(KeyCode.RightArrow);
		kBoard.addKey(KeyCode.LeftArrow);
		// A and D are mapped onto the arrow keys, so the keyboard handler only sees LeftArrow and
		// RightArrow, the two keys stored in pressed.
		kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
		kBoard.addMap(KeyCode.D, KeyCode.RightArrow);
		pressed.Add(KeyCode.LeftArrow, false);
		pressed.Add(KeyCode.RightArrow, false);
		kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;
		if (LeftArrow != null)
			LeftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnArrowClickEvent;
		if (RightArrow != null)
			RightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnArrowClickEvent;
	}
	/// <summary>
	/// Arrow presses accelerate like held keys, using whether the clicked object's name starts with
	/// "left" or "right"; release or exit stops the body. Both are ignored while airborne.
	/// </summary>
	void OnArrowClickEvent(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.UP || type == MouseEventType.EXIT)
		{
			if (!grounded)
				return;
			moving = false;
			moveAxis = 0;
			degeticaRb.velocity = Vector2.zero;
			DoMoveAnim();
		}
		if (type == MouseEventType.DOWN || type == MouseEventType.PRESSED)
		{
			if (!grounded)
				return;
			moving = true;
			if (moving && grounded)
			{
				if (target.name.StartsWith("left"))
				{
					moveAxis += accelaration * -1;
					moveAxis = Mathf.Clamp(moveAxis, -1, 1);
					degeticaRb.velocity = new Vector2(moveAxis * moveSpeed, degeticaRb.velocity.y);
				}
				if (target.name.StartsWith("right"))
				{
					moveAxis += accelaration;
					moveAxis = Mathf.Clamp(moveAxis, -1, 1);
					degeticaRb.velocity = new Vector2(moveAxis * moveSpeed, degeticaRb.velocity.y);
				}	
			}
			DoMoveAnim();
		}
	}
	void OnDestroy()
	{
		if (LeftArrow != null)
		{
			LeftArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnArrowClickEvent;
		}
		if (RightArrow != null)
		{
			RightArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnArrowClickEvent;
		}
	}
	void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
	{
		if (!grounded)
			return;
		if (keyboardEventType == KeyboardEventType.DOWN)
		{
			pressed[keyCode] = true;
		}
		if (keyboardEventType == KeyboardEventType.UP)
		{
			pressed[keyCode] = false;
			// Releasing a key zeroes the body's velocity, horizontal and vertical, so the
			// character stops at once.
			degeticaRb.angularVelocity = 0;
			degeticaRb.velocity = Vector3.zero;
		}
	}
	/// <summary>
	/// tIndex 1 turns -90 degrees about z and shifts 0.65 left; any other value turns +90 and
	/// shifts 0.65 right.
	/// </summary>
	public void DoRotation(int tIndex)
	{
		Vector3 currentRot = transform.rotation.eulerAngles;
		if (tIndex == 1)
		{
			currentRot.z -= 90;
			transform.position= new Vector3(transform.position.x-0.65f,transform.position.y);
		}
		else
		{
			currentRot.z += 90;
			transform.position= new Vector3(transform.position.x+0.65f,transform.position.y);
		}
		transform.eulerAngles=currentRot;
	}
	void FixedUpdate()
	{
		// Grounded means a circle of radius 0.1 at Feet overlaps a collider tagged "wall"; the
		// character's collider is enabled only while grounded.
		Collider2D[] collisons = Physics2D.OverlapCircleAll(Feet.position, 0.1f);
		grounded = false;
		foreach (Collider2D col in collisons)
		{
			if (col.tag == "wall")
			{
				grounded = true;
				break;
			}
		}
		if (grounded)
		{
			coll.enabled = true;
		}
		else
		{
			coll.enabled = false;
		}
		// moving is recomputed from the keyboard on every physics step.
		moving = Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D);
		if (moving && grounded)
		{
			// Right or D wins when both directions are held. With accelaration 0.1, moveAxis
			// reaches ±1 after ten steps, giving full moveSpeed, and drops to 0 at once when keys
			// are released or the body leaves the ground.
			moveAxis += Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) ? accelaration : accelaration * -1;
			moveAxis = Mathf.Clamp(moveAxis, -1, 1);
			degeticaRb.velocity = new Vector2(moveAxis * moveSpeed, degeticaRb.velocity.y);
		}
		else
		{
			moveAxis = 0;
		}
		DoMoveAnim();
	}
	void DoMoveAnim()
	{
		if (moving && grounded)
		{
			Vector3 localS = transform.localScale;
			// A non-negative x velocity sets scale x to -1, flipping the sprite to face the
			// direction of travel.
			localS.x = degeticaRb.velocity.x >= 0 ? -1 : 1;
			transform.localScale = localS;
			CallAnim("degetica_walking");
		}
		else
		{
			if (!moving && grounded)
            {
                CallAnim("degetica_idle");
            }
            else
            {
                CallAnim("degetica_falling");
            }
		}
	}
	public void CallAnim(string animString)
	{
		thisAnim.Play(animString);
	}
}
