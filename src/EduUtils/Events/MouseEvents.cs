/*
 * Components that implement IMouseEventTarget are what MouseEventProccessor finds on the object
 * under the pointer. Each raise is forwarded to subscribers together with the component's target.
 */
using UnityEngine;
using EduUtils.Visual;

namespace EduUtils.Events
{
	public enum MouseEventType { DOWN, PRESSED, UP, CLICK, EXIT }

	interface IMouseEventTarget
	{
		void raise(MouseEventType type);
	}

	// Receives the pointer events MouseEventProccessor finds for its object.
	public class GenericMouseEvent<T> : MonoBehaviour, IMouseEventTarget where T : class
	{
		public delegate void MouseDelegate(T target, MouseEventType type);
		public event MouseDelegate MouseEvent;

		/// <summary>
		/// By default the target is the object's component of type T, which can be null if it has
		/// none. MouseEventSystem overrides it to pass the GameObject itself.
		/// </summary>
		protected virtual T target { get { return GetComponent<T>(); } }

		protected virtual void Awake()
		{
			// This makes sure a processor exists as soon as any target awakes, because events only
			// arrive through it.
			MouseEventProccessor.ensure();
		}

		void IMouseEventTarget.raise(MouseEventType type)
		{
			if (MouseEvent != null)
				MouseEvent(target, type);
		}
	}

	public class MouseEventSystem : GenericMouseEvent<GameObject>
	{
		protected override GameObject target { get { return gameObject; } }
	}

	public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
	{
	}
}
