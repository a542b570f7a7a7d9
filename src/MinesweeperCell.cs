/*
 * Each cell finds its neighbours on the GridRep at its root: the cells above and below when
 * present, plus the active cells that getNeighbors returns with its flag set to true. SetNeighbors
 * must run before mines are placed, and the flags below are set by the board and the game manager.
 */
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

public class MinesweeperCell : MonoBehaviour {

	private GridRep board;
	[ReadOnly]public List<GameObject> neighborsCell = new List<GameObject>();
	[ReadOnly] public bool isEmpty = true;
	[ReadOnly]public bool isBomb;
	[ReadOnly]public bool isNumber;

	[ReadOnly] public bool isReveal;

	public void SetNeighbors(){
		board = gameObject.transform.root.GetComponent<GridRep> ();
		// GetNeighbors appends to the existing list and returns it, so a second call would add
		// every neighbour again.
		neighborsCell = GetNeighbors ();
	}

	public GameObject HexCellAbove(GameObject target){

		if (board.hasAbove (target)) {
			GridPoint position = board.getPositionOfDirectChild (target);

			GridPoint above = board.getPositionAbove (position);

			return board.getAbove (above);
		} 
		return null;
	}

	public GameObject HexCellBelow(GameObject target){
		if (board.hasBelow (target)) {
			GridPoint position = board.getPositionOfDirectChild (target);

			GridPoint below = board.getPositionBelow (position);

			return board.getBelow (below);
		}
		return null;
	}

	public GameObject[] HexCellDiagonals (GameObject target) {
		List<GameObject> list = new List<GameObject> ();
		GridPoint position = board.getPositionOfDirectChild (target);

		GridPoint[] neighborPoints = board.getNeighbors (position, true);

		for (int i = 0; i < neighborPoints.Length; i++) {
			GameObject inList = board.getChild (neighborPoints [i]);
			// Switched-off cells are not part of the board and are skipped.
			if (inList.activeInHierarchy) {
				list.Add (inList);
			}
		}
		return list.ToArray();
	}

	private List<GameObject> GetNeighbors(){
		GameObject above = HexCellAbove (gameObject);
		GameObject below = HexCellBelow (gameObject);
		GameObject[] diagonals = HexCellDiagonals (gameObject);

		if (above != null) {
			neighborsCell.Add (above);
		}
		if (below != null) {
			neighborsCell.Add (below);
		}

		for (int i = 0; i < diagonals.Length; i++) {
			neighborsCell.Add (diagonals [i]);
		}

		return neighborsCell;
	}

}
