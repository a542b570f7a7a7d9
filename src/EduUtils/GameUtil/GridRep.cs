/*
 * Specialises the generic grid to GameObject cells, where each cell is the row's child object
 * itself rather than a component on it. Awake caches the row count and the first row's length. The
 * neighbour getters offset a point and return null when the result falls off the board.
 */
using System;
using UnityEngine;
using EduUtils.Common;

namespace EduUtils.GameUtil
{
	[Serializable]
	public class GameObjectArray : MultiDimensionalArray<GameObject>
	{
		public GameObjectArray(int size) : base(size)
		{
		}
	}

	// A grid of GameObject cells.
	public class GridRep : GridRepGenereic<GameObject, GameObjectArray>
	{
		public int rows, cols;

		protected override void Awake()
		{
			base.Awake();
			rows = grid.Length;
			// cols is taken from row 0 only, so rows of other lengths are not reflected in it; an
			// empty grid gives 0.
			cols = rows > 0 ? grid[0].elements.Length : 0;
		}

		protected override GameObject cellOf(Transform t)
		{
			return t.gameObject;
		}

		public GameObject getAbove(GridPoint p) { return getChild(getPositionAbove(p)); }
		public GameObject getBelow(GridPoint p) { return getChild(getPositionBelow(p)); }
		public GameObject getToLeft(GridPoint p) { return getChild(getPositionToLeft(p)); }
		public GameObject getToRight(GridPoint p) { return getChild(getPositionToRight(p)); }

		/// <summary>
		/// getPositionOfDirectChild gives null for an object not in the grid, so these two throw on
		/// such an object.
		/// </summary>
		public bool hasAbove(GameObject cell) { return getPositionOfDirectChild(cell).x > 0; }
		public bool hasBelow(GameObject cell) { return getPositionOfDirectChild(cell).x < grid.Length - 1; }

		public bool isNeighbor(GridPoint a, GridPoint b)
		{
			// Manhattan distance of exactly 1: (2,3) and (2,4) are neighbours, (2,3) and (3,4) are
			// not, and no point is its own neighbour.
			return Math.Abs(a.x - b.x) + Math.Abs(a.y - b.y) == 1;
		}

		public GridPoint getRandomPoint()
		{
			// The row is picked first and then a column in that row, so cells in shorter rows are
			// picked more often.
			int x = UnityEngine.Random.Range(0, grid.Length);
			return new GridPoint(x, UnityEngine.Random.Range(0, grid[x].elements.Length));
		}
	}
}
