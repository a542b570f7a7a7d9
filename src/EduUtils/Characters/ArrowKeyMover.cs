/*
 * Start subscribes to mouse events on the optional arrow objects to keep two held flags. Update
 * then combines those flags with the A/D and arrow keys into a direction, moves at speed units per
 * second and clamps x to minX..maxX.
 */
using UnityEngine;
using EduUtils.Events;

namespace EduUtils.Characters
{
	// Moves its object left and right with A/D, the arrow keys and the on-screen arrows.
	public class ArrowKeyMover : MonoBehaviour
	{
		public bool canMove = true, canMoveLeft = true, canMoveRight = true;
		public Transform leftArrow, rightArrow;
		public float speed = 5, minX = -8, maxX = 8;

		bool leftHeld, rightHeld;

		void Start()
		{
			if (leftArrow != null)
				leftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += (target, type) => leftHeld = held(type, leftHeld);
			if (rightArrow != null)
				rightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += (target, type) => rightHeld = held(type, rightHeld);
		}

		/// <summary>
		/// DOWN or PRESSED means held, and UP or EXIT releases. Any other event, such as CLICK,
		/// keeps the previous state.
		/// </summary>
		static bool held(MouseEventType type, bool was)
		{
			if (type == MouseEventType.DOWN || type == MouseEventType.PRESSED)
				return true;
			if (type == MouseEventType.UP || type == MouseEventType.EXIT)
				return false;
			return was;
		}

		void Update()
		{
			if (!canMove)
				return;
			float dir = 0;
			// Holding both directions cancels to 0, and then nothing moves.
			if (canMoveLeft && (leftHeld || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow)))
				dir -= 1;
			if (canMoveRight && (rightHeld || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow)))
				dir += 1;
			if (dir == 0)
				return;
			Vector3 p = transform.position;
			// With speed 5 and a frame of 0.02 s, the object moves 0.1 per frame. From x 7.95
			// moving right, the result is clamped to 8.
			p.x = Mathf.Clamp(p.x + dir * speed * Time.deltaTime, minX, maxX);
			transform.position = p;
		}
	}
}
