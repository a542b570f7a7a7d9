/*
 * A MonoBehaviour holding a jagged grid of cells, either set in the scene or built in Awake from
 * the transform hierarchy. Lookups by GridPoint return null outside the board, and a cell's
 * position is found by scanning every row. The direction helpers only offset a point and check no
 * bounds; getChild and getNeighbors do check them. Enumeration yields every cell row by row, nulls
 * included.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.Common;

namespace EduUtils.GameUtil
{
	// A grid of rows: grid[x][y] is the cell at GridPoint(x, y); x - 1 is above, y - 1 to the left.
	public class GridRepGenereic<TCell, TArray> : MonoBehaviour, IEnumerable<TCell>
		where TCell : class
		where TArray : MultiDimensionalArray<TCell>
	{
		public TArray[] grid;

		public int Length { get { return grid.Length; } }

		public TArray this[int x] { get { return grid[x]; } }

		// Without scene data the grid is read from the hierarchy: one child per row, one grandchild per cell.
		protected virtual void Awake()
		{
			if (grid != null && grid.Length > 0)
				return;
			grid = new TArray[transform.childCount];
			for (int x = 0; x < grid.Length; x++) {
				Transform row = transform.GetChild(x);
				// TArray must have a constructor taking one int, as GameObjectArray does; without
				// one, Activator throws at run time.
				grid[x] = (TArray)Activator.CreateInstance(typeof(TArray), row.childCount);
				for (int y = 0; y < row.childCount; y++)
					grid[x].elements[y] = cellOf(row.GetChild(y));
			}
		}

		protected virtual TCell cellOf(Transform t)
		{
			return t.GetComponent<TCell>();
		}

		bool isInside(GridPoint p)
		{
			// Each row's own length is checked, so ragged rows work. x is tested first, so
			// grid[p.x] is never indexed out of range.
			return p.x >= 0 && p.x < grid.Length && p.y >= 0 && p.y < grid[p.x].elements.Length;
		}

		public TCell getChild(GridPoint p)
		{
			return isInside(p) ? grid[p.x].elements[p.y] : null;
		}

		public GridPoint getPositionOfDirectChild(TCell cell)
		{
			for (int x = 0; x < grid.Length; x++)
				for (int y = 0; y < grid[x].elements.Length; y++)
					if (grid[x].elements[y] == cell)
						return new GridPoint(x, y);
			// Null when the cell is absent; the TCell overloads of the direction helpers pass it
			// on and throw.
			return null;
		}

		public GridPoint getPositionAbove(GridPoint p) { return new GridPoint(p.x - 1, p.y); }
		public GridPoint getPositionBelow(GridPoint p) { return new GridPoint(p.x + 1, p.y); }
		public GridPoint getPositionToLeft(GridPoint p) { return new GridPoint(p.x, p.y - 1); }
		public GridPoint getPositionToRight(GridPoint p) { return new GridPoint(p.x, p.y + 1); }
		public GridPoint getPositionAbove(TCell cell) { return getPositionAbove(getPositionOfDirectChild(cell)); }
		public GridPoint getPositionBelow(TCell cell) { return getPositionBelow(getPositionOfDirectChild(cell)); }
		public GridPoint getPositionToRight(TCell cell) { return getPositionToRight(getPositionOfDirectChild(cell)); }

		// The in-board neighbours: 4, or 8 with the diagonals.
		public GridPoint[] getNeighbors(GridPoint p, bool diagonals)
		{
			List<GridPoint> list = new List<GridPoint>();
			for (int dx = -1; dx <= 1; dx++)
				for (int dy = -1; dy <= 1; dy++) {
					// Skips the centre and, without diagonals, any offset that changes both
					// coordinates. For (0,0) without diagonals, only (0,1) and (1,0) are left
					// after the bounds check.
					if ((dx == 0 && dy == 0) || (!diagonals && dx != 0 && dy != 0))
						continue;
					GridPoint n = new GridPoint(p.x + dx, p.y + dy);
					if (isInside(n))
						list.Add(n);
				}
			return list.ToArray();
		}

		public IEnumerator<TCell> GetEnumerator()
		{
			foreach (TArray row in grid)
				foreach (TCell cell in row.elements)
					yield return cell;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
