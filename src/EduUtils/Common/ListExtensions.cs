/*
 * Logs a list's items to the Unity console, separated by commas.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Common
{
	public static class ListExtensions
	{
		public static void printList<T>(this List<T> l)
		{
			Debug.Log(string.Join(", ", l));
		}
	}
}
