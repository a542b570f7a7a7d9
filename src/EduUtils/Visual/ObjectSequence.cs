/*
 * Keeps at most one child active, the one at currentChildIndex, and deactivates the rest, also in
 * edit mode. Setting the index applies this again and raises CurrentChildChanged. An index past
 * the end hides every child and makes CurrentChild null.
 */
using UnityEngine;

namespace EduUtils.Visual
{
	[ExecuteInEditMode]
	public class ObjectSequence : MonoBehaviour
	{
		public delegate void CurrentChildDelegate(ObjectSequence target, uint index);
		public event CurrentChildDelegate CurrentChildChanged;

		public GameObject[] children;
		[SerializeField] uint currentChildIndex;

		public uint CurrentChildIndex { get { return currentChildIndex; } }
		public GameObject CurrentChild { get { return currentChildIndex < children.Length ? children[currentChildIndex] : null; } }

		protected virtual void Awake()
		{
			show();
		}

		// Nothing to do per frame at run time; subclasses call it as base.Update().
		protected virtual void Update()
		{
		}

		public void setCurrentChildIndex(int index)
		{
			// A negative int wraps to a large uint, e.g. -1 becomes 4294967295, so every child is
			// hidden rather than an exception thrown.
			setCurrentChildIndex((uint)index);
		}

		public void setCurrentChildIndex(uint index)
		{
			currentChildIndex = index;
			show();
			if (CurrentChildChanged != null)
				CurrentChildChanged(this, index);
		}

		public void setRandomCurrentChildIndex()
		{
			setCurrentChildIndex(Random.Range(0, children.Length));
		}

		public T GetCurrentSavedComponent<T>() where T : Component
		{
			return CurrentChild.GetComponent<T>();
		}

		void show()
		{
			for (int i = 0; i < children.Length; i++)
				if (children[i] != null)
					children[i].SetActive(i == currentChildIndex);
		}
	}
}
