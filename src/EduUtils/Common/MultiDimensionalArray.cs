/*
 * Serializable row type holding a fixed-size array created in the constructor, with a read-only
 * indexer.
 */
using System;

namespace EduUtils.Common
{
	// One row of a grid.
	[Serializable]
	public class MultiDimensionalArray<T>
	{
		public T[] elements;

		public MultiDimensionalArray(int size)
		{
			elements = new T[size];
		}

		public T this[int i] { get { return elements[i]; } }
	}
}
