/*
 * Each frame, polls the registered keys and raises DOWN or UP through one event. addMap lets a
 * physical key be reported as a different key code.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Events
{
	public enum KeyboardEventType { DOWN, UP }

	// Raises DOWN and UP for its keys; a mapped key is reported as the key it maps to.
	public class KeyboardEventSystem : MonoBehaviour
	{
		public delegate void KeyboardDelegate(KeyboardEventType type, KeyCode key);
		public event KeyboardDelegate KeyBoardEvent;

		Dictionary<KeyCode, KeyCode> keys = new Dictionary<KeyCode, KeyCode>();

		public void addKey(KeyCode key)
		{
			// Registering a key again overwrites its entry, so each physical key maps to one
			// reported key.
			keys[key] = key;
		}

		public void addMap(KeyCode from, KeyCode to)
		{
			keys[from] = to;
		}

		void Update()
		{
			// The loop walks a copy of the dictionary, so handlers can call addKey or addMap
			// during it. Changing the dictionary while enumerating it directly would throw.
			foreach (KeyValuePair<KeyCode, KeyCode> k in new List<KeyValuePair<KeyCode, KeyCode>>(keys)) {
				if (Input.GetKeyDown(k.Key))
					raise(KeyboardEventType.DOWN, k.Value);
				if (Input.GetKeyUp(k.Key))
					raise(KeyboardEventType.UP, k.Value);
			}
		}

		void raise(KeyboardEventType type, KeyCode key)
		{
			if (KeyBoardEvent != null)
				KeyBoardEvent(type, key);
		}
	}
}
