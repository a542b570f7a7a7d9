/*
 * Runs one timed minesweeper game: every active cell gets a click handler and its neighbours, the
 * board places mines and numbers, and a tween shrinks the bar's width to zero over time. Reaching
 * zero, or clicking a mine, calls RevealBomb, which shows every mine and ends with die(0) after a
 * delay. Each safe click kills the bar tween, reveals the cell, floods out from empty cells and
 * restarts a full bar. The game is won when cellWasReveal reaches cellToClick.
 */
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EduUtils.GameUtil;

using DG.Tweening;
using EduUtils.Sound;

/**
 * 		BOMBS
 * 
 * 1 - Get cell to bomb 
 * 2 - Check her neighbors
 * 3 - Active all cell around
 * */
 

public class MinesweeperGameManager : MainGameScript {

	public AudioClip endGameGoodFX, hotFX, clickFX;

	public SpriteRenderer barRenderer;
	public GridRep boardGrid;
	public MinesweeperBoard boardManager;
	public int bombNumbers;
	public float time;
	/// <summary>
	/// Active cells minus bombNumbers: the safe cells that must be revealed to win.
	/// </summary>
	[ReadOnly]public int cellToClick;
	[ReadOnly]public int cellWasReveal;

	private bool canClick;
	/// <summary>
	/// Full bar width, read once so ResetBar can restore it.
	/// </summary>
	private float barMax;

	// Sound
	private SoundManager sManager;
	private SoundClip endGameGoodFXClip, hotFXClip, clickFXClip;
	private void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		endGameGoodFXClip = sManager.addSound(endGameGoodFX, "SFX");
		hotFXClip = sManager.addSound(hotFX, "SFX");
		clickFXClip = sManager.addSound (clickFX, "SFX");

		barMax = barRenderer.size.x;
		for(int i = 0; i < boardGrid.rows; i++) {
			for(int j = 0; j < boardGrid.cols; j++) {
				GameObject cell = boardGrid.grid [i].elements [j];

				if (cell.activeInHierarchy) {
					cell.GetComponent<MinesweeperCell> ().SetNeighbors ();
					cell.AddComponent<MouseEventSystem> ().MouseEvent += doCellClick;
					cellToClick++;
				}
			}
		}
		boardManager.PutBombs (bombNumbers);
		boardManager.PutNumber ();
		cellToClick -= bombNumbers;
		canClick = true;
		// The bar tween carries the id "bar" so clicks and RevealBomb can kill it by that id.
		DOTween.To (() => getBarPrecentage (), v => setBarPrecentage (v), 0, time).SetEase(Ease.InCubic).SetId("bar").OnComplete(RevealBomb);
	}
 

	// -- Event Function --
	private void doCellClick(GameObject target, MouseEventType type) {
		if (type == MouseEventType.DOWN) {
			if (canClick) {
				if (DOTween.IsTweening ("bar")) {
					DOTween.Kill("bar");
				}

				canClick = false; 
				// Removing the handler keeps a cell from being clicked twice; CellReveal does the
				// same for the cells it opens.
				Destroy (target.GetComponent<MouseEventSystem> ());

				MinesweeperCell tempCell = target.GetComponent<MinesweeperCell> ();

				target.GetComponent<ObjectSequence> ().setCurrentChildIndex (1);
				 

				// An empty cell counts itself inside CellReveal, a number cell is counted just
				// below, and a mine is not counted.
				if (tempCell.isEmpty) {
					CellReveal (target);
				} 

				if (tempCell.isNumber) {
					tempCell.isReveal = true;
					cellWasReveal++;
				} 

				if (tempCell.isBomb) {
					RevealBomb ();
				} else {
					// EndGameGood calls die(1) itself when it returns true, so no new timer
					// starts.
					if (!EndGameGood ()) {
						sManager.Play(clickFXClip);
						canClick = true;
						ResetBar ();
						DOTween.To (() => getBarPrecentage (), v => setBarPrecentage (v), 0, time).SetEase(Ease.InCubic).SetId("bar").OnComplete(RevealBomb);
					}
				}
			}
		}
	}

	// -- game function --
	private bool EndGameGood(){
		bool endGood = false;
		if (cellToClick == cellWasReveal) {
			endGood = true;
			Debug.Log ("End Game Good");
			sManager.Play(endGameGoodFXClip);
			this.die(1);
		}

		return endGood;
	}
 
	private void ResetBar(){
		barRenderer.size = new Vector2(barMax, barRenderer.size.y);
	}

	private void CellReveal(GameObject cell){
		MinesweeperCell tempCell = cell.GetComponent<MinesweeperCell> ();
		// A cell opened earlier is not counted again.
		if (!tempCell.isReveal) {
			cellWasReveal++;
		}

		// set cell to reveal
		tempCell.isReveal=true;
		// Marking before the loop stops the flood from coming back into this cell through a
		// neighbour.
		for (int i = 0; i < tempCell.neighborsCell.Count; i++) {
			MinesweeperCell neighbor = tempCell.neighborsCell [i].GetComponent<MinesweeperCell> ();

			if (neighbor.isEmpty || neighbor.isNumber) {
				ObjectSequence neighborCell = tempCell.neighborsCell [i].GetComponent<ObjectSequence> ();
				neighborCell.setCurrentChildIndex (1);

				// Number neighbours are shown and counted but not expanded, so the flood stops at
				// them.
				if (neighbor.isNumber && !neighbor.isReveal) {
					Destroy(tempCell.neighborsCell [i].GetComponent<MouseEventSystem> ());
					neighbor.isReveal = true;
					cellWasReveal++;
				}

				if (neighbor.isEmpty && !neighbor.isReveal) {
					Destroy(tempCell.neighborsCell [i].GetComponent<MouseEventSystem> ());
					CellReveal (tempCell.neighborsCell [i]);
				}
			}
		}
	}

 
	private void RevealBomb(){
		canClick = false;
		if (DOTween.IsTweening ("bar")) {
			DOTween.Kill("bar");
		}
		// Each mine cell goes to its content child, then to its mine at index 1; hotAwake later
		// switches that mine's own sequence to index 1.
		for (int i = 0; i < boardManager.bombsCell.Count; i++) {

			ObjectSequence cellSequence = boardManager.bombsCell [i].GetComponent<ObjectSequence> ();
			cellSequence.setCurrentChildIndex (1);

			ObjectSequence contentSequence = cellSequence.CurrentChild.GetComponent<ObjectSequence> ();
			contentSequence.setCurrentChildIndex (1);

			ObjectSequence hot = contentSequence.CurrentChild.GetComponent<ObjectSequence> ();

			StartCoroutine (hotAwake (hot));
		}

		sManager.Play(hotFXClip); 

		StartCoroutine (WaitToEndGameBad ());
	}

	// -- Coroutine --
	IEnumerator hotAwake(ObjectSequence hot){
		// Waits for the sound's length plus one second, the same delay WaitToEndGameBad uses
		// before die(0).
		yield return new WaitForSeconds (hotFXClip.Length);
		yield return new WaitForSeconds (1f);
		hot.setCurrentChildIndex (1);
	}


	IEnumerator WaitToEndGameBad(){
		yield return new WaitForSeconds (hotFXClip.Length);
		yield return new WaitForSeconds (1f);
		EndGameBad ();
	}

	private void EndGameBad(){ 
		Debug.Log ("End Game Bad");
		this.die (0);
	}

	// -- DoTween delegates
	private float getBarPrecentage(){
		// The bar's width is the tweened value, running from barMax down to 0.
		return barRenderer.size.x;
	}

	private void setBarPrecentage(float v){ 
		barRenderer.size = new Vector2(v, barRenderer.size.y);
	}
}
