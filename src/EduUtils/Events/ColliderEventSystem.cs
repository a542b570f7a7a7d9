/*
 * Forwards its object's 2D trigger and collision enter and exit callbacks as four events. Each
 * event passes this component and the other collider.
 */
using UnityEngine;

namespace EduUtils.Events
{
	public class ColliderEventSystem : MonoBehaviour
	{
		public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);
		public event ColliderDelegate TriggerEntered, TriggerExited, ColliderEntered, ColliderExited;

		void OnTriggerEnter2D(Collider2D other)
		{
			// The null check skips the call when the event has no subscribers.
			if (TriggerEntered != null)
				TriggerEntered(this, other);
		}

		void OnTriggerExit2D(Collider2D other)
		{
			if (TriggerExited != null)
				TriggerExited(this, other);
		}

		void OnCollisionEnter2D(Collision2D collision)
		{
			// For collisions, the other object's collider is taken from collision.collider.
			if (ColliderEntered != null)
				ColliderEntered(this, collision.collider);
		}

		void OnCollisionExit2D(Collision2D collision)
		{
			if (ColliderExited != null)
				ColliderExited(this, collision.collider);
		}
	}
}
