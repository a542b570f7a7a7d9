/*
 * Shuffles an array or list in place with a Fisher–Yates pass: from the last slot down, each slot
 * swaps with a random slot at or before it.
 */
using System.Collections.Generic;

namespace EduUtils.GameUtil
{
	public static class ArrayUtils
	{
		public static void randomize<T>(ref T[] a)
		{
			for (int i = a.Length - 1; i > 0; i--) {
				// The int overload of Range excludes its maximum, so i + 1 lets j equal i and an
				// element may stay put.
				int j = UnityEngine.Random.Range(0, i + 1);
				T t = a[i];
				a[i] = a[j];
				a[j] = t;
			}
		}

		public static void randomizeList<T>(ref List<T> l)
		{
			for (int i = l.Count - 1; i > 0; i--) {
				int j = UnityEngine.Random.Range(0, i + 1);
				T t = l[i];
				l[i] = l[j];
				l[j] = t;
			}
		}
	}
}
