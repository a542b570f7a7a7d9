/*
 * Places mines on a hex grid in small clusters, then writes the bomb count into each cell next to
 * a mine. PutBombs repeats two steps until the count reaches the target: GetCell picks an active
 * centre cell, preferring one whose neighbours share none with earlier centres, and SetBombs mines
 * the centre and some of its shuffled neighbours that CanAddMine accepts. PutNumber needs the
 * mines already in place, and all of this reads the neighbour lists each MinesweeperCell builds in
 * SetNeighbors.
 */
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;

/**
 * 		BOMBS
 * 
 * 1 - Get cell to bomb 
 * 2 - Check her neighbors
 * 3 - Active all cell around
 * */

public class MinesweeperBoard : MonoBehaviour {

	public GridRep board;
	private int currentBombNumber;
	private bool contain;
	/// <summary>
	/// Counts fresh picks that clashed with an earlier centre; it is reset when GetCell gives up.
	/// </summary>
	private int retryCount;
	private int bombNumbers;

	private List<GameObject> cellCenter = new List<GameObject>();
	/// <summary>
	/// Every mined cell in placement order, also read by the game manager to show the mines.
	/// </summary>
	[ReadOnly]public List<GameObject> bombsCell = new List<GameObject>();

	public void PutBombs(int bombs){
		bombNumbers = bombs; 

		while (currentBombNumber < bombNumbers) {
			GameObject centerCell = GetCell ();
			cellCenter.Add (centerCell);
			SetBombs (centerCell);

		}
	}

	public void PutNumber(){
		for (int i = 0; i < bombsCell.Count; i++) {
			CellAroundBomb (bombsCell[i]);
		}
	}
	// ----- BOMBS ----- //
	private GameObject GetCell(){
		GridPoint position = board.getRandomPoint ();

		GameObject randomCell = board.getChild (position);

		// Inactive cells are not on the board, so another point is drawn.
		if (!randomCell.activeInHierarchy) {
			randomCell = GetCell ();
		} else {
			// contain is a field that CompareNeighbors only ever sets to true, so after the loop
			// it is true when any earlier centre shares a neighbour with this cell.
			for (int i = 0; i < cellCenter.Count; i++) {
				contain = CompareNeighbors (randomCell, cellCenter [i]);
			}
				
			if (contain) {
				contain = false;
				// After six fresh picks clash, the next clash reuses a random earlier centre,
				// whose cluster then gets more mines.
				if (retryCount > 5) {
					retryCount = 0;
					randomCell = cellCenter [Random.Range (0, cellCenter.Count)];
				} else {
					retryCount++;
					randomCell = GetCell();
				}
			}
		}

		return randomCell;
	}

	private void SetBombs (GameObject cell) {
		MinesweeperCell start = cell.GetComponent<MinesweeperCell> ();

		// Shuffling lets the loop below take the first entries as a random choice of neighbours.
		ArrayUtils.randomizeList (ref start.neighborsCell);

		int possibleBombs = (start.neighborsCell.Count > 4 ? 4 : start.neighborsCell.Count);
		// The upper bound is exclusive, so with six neighbours possibleBombs is 4 and bombs is 0,
		// 1 or 2.
		int bombs = Random.Range (0, possibleBombs - 1);

		// Clamps the total to the target: with 9 placed, a target of 10 and bombs 2, bombs becomes
		// 1.
		if(currentBombNumber + bombs > bombNumbers) {
			bombs = bombNumbers - currentBombNumber;
		}

		int counter = 0;
		// The centre is mined even when bombs is 0, and it counts as one of them.
		if (!start.isBomb) {
			counter++;
			putBomb (cell);
			bombsCell.Add (cell);
			bombs--;
		}

		for (int j = 0; j < bombs; j++) {
			GameObject cellNeighbor = start.neighborsCell [j];
			MinesweeperCell nCell = cellNeighbor.GetComponent<MinesweeperCell> ();

			// A refused neighbour is not replaced, so a call can add fewer mines than drawn;
			// PutBombs keeps looping until the total is met.
			if (!nCell.isBomb && CanAddMine (cellNeighbor)) {
				counter++;
				putBomb (cellNeighbor);
				bombsCell.Add (cellNeighbor);
			}
		}

		 


		currentBombNumber += counter;


	}

	private bool CompareNeighbors(GameObject cell1, GameObject cell2){
		MinesweeperCell cell1Info = cell1.GetComponent<MinesweeperCell> ();
		MinesweeperCell cell2Info = cell2.GetComponent<MinesweeperCell> ();

		for(int i = 0 ; i < cell1Info.neighborsCell.Count; i ++){
			if(cell2Info.neighborsCell.Contains(cell1Info.neighborsCell [i])){
				contain = true;
			}
		}

		return contain;
	}

	private bool  CanAddMine(GameObject cell){
		bool canAdd = true;

		MinesweeperCell tempCell = cell.GetComponent<MinesweeperCell> ();

		for (int i = 0; i < tempCell.neighborsCell.Count; i++) {
			// count starts at 1 for the candidate mine itself.
			int count = 1;
			MinesweeperCell tempCellNeighbor = tempCell.neighborsCell [i].GetComponent<MinesweeperCell> ();
			for (int j = 0; j < tempCellNeighbor.neighborsCell.Count; j++) {
				MinesweeperCell neighborOfNeighbor = tempCellNeighbor.neighborsCell [j].GetComponent<MinesweeperCell> ();
				if (neighborOfNeighbor.isBomb) {
					count++;
				}
			}
			// A neighbour with more than four neighbours may touch at most four mines, and one
			// with fewer may touch one less than its neighbour count; with six neighbours and 4
			// mines around it already, count is 5 and the mine is refused.
			int maxBombs = (tempCellNeighbor.neighborsCell.Count > 4 ? 4 : tempCellNeighbor.neighborsCell.Count - 1);
			if (count > maxBombs) {
				
				canAdd = false;
				return canAdd;
			}
		}
	

		return canAdd;

	}

	private void putBomb(GameObject cell){
		MinesweeperCell tempCell = cell.GetComponent<MinesweeperCell> ();
		tempCell.isEmpty = false;
		tempCell.isBomb = true;
		ObjectSequence cellSequence = cell.GetComponent<ObjectSequence> ();

		// The second child of the cell's sequence holds its content, and index 1 there shows the
		// mine.
		ObjectSequence mine = cellSequence.children [1].GetComponent<ObjectSequence> ();
		mine.setCurrentChildIndex (1);

	}

	private void CellAroundBomb(GameObject cell) {

		MinesweeperCell tempCell = cell.GetComponent<MinesweeperCell> ();

		for (int i = 0; i < tempCell.neighborsCell.Count; i++) {
			
			MinesweeperCell neighbor = tempCell.neighborsCell [i].GetComponent<MinesweeperCell> ();

			// A cell beside several mines is written once per mine, each time with the same total
			// from CellNumber.
			if (!neighbor.isBomb) {
				neighbor.isEmpty = false;
				neighbor.isNumber = true;
				ObjectSequence cellParent = tempCell.neighborsCell [i].GetComponent<ObjectSequence> ();

				ObjectSequence cellContent = cellParent.children [1].GetComponent<ObjectSequence> ();

				cellContent.setCurrentChildIndex(0);
				ObjectSequence number = cellContent.CurrentChild.GetComponent<ObjectSequence> ();
				number.setCurrentChildIndex (CellNumber (tempCell.neighborsCell [i]));
			}
		}

	}
	private int CellNumber(GameObject cell){
		int number = 0;
		MinesweeperCell currentCell = cell.GetComponent<MinesweeperCell> ();
		for (int i = 0; i < currentCell.neighborsCell.Count; i++) {
			MinesweeperCell childCell = currentCell.neighborsCell [i].GetComponent<MinesweeperCell> ();
			if (childCell.isBomb) {
				number++;
			}
		}
			
		return number;
	}
}
