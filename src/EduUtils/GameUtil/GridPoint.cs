/*
 * A mutable pair of ints with value equality: + and - work coordinate by coordinate, == compares
 * coordinates and counts two nulls as equal, and Equals and GetHashCode follow ==.
 */
using System;

namespace EduUtils.GameUtil
{
	// A cell position: x is the row (grid[x]), y the place in the row (grid[x][y]).
	[Serializable]
	public class GridPoint
	{
		public int x, y;

		public GridPoint(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static GridPoint operator +(GridPoint a, GridPoint b)
		{
			return new GridPoint(a.x + b.x, a.y + b.y);
		}

		public static GridPoint operator -(GridPoint a, GridPoint b)
		{
			return new GridPoint(a.x - b.x, a.y - b.y);
		}

		public static bool operator ==(GridPoint a, GridPoint b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return ReferenceEquals(a, b);
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(GridPoint a, GridPoint b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return this == other as GridPoint;
		}

		public override int GetHashCode()
		{
			// Equal points give equal hashes, e.g. (1, 2) gives 397 ^ 2 = 399; changing x or y
			// after using a point as a dictionary key makes the lookup miss.
			return x * 397 ^ y;
		}
	}
}
