/*
 * Returns the component of type T already on the object, or adds one if it has none.
 */
using UnityEngine;

namespace EduUtils.Events
{
	public static class GameObjectExtensions
	{
		public static T GetOrAddComponent<T>(this GameObject go) where T : Component
		{
			T c = go.GetComponent<T>();
			return c != null ? c : go.AddComponent<T>();
		}
	}
}
