/*
 * Runs a word-eating grid: each question picks a prompt, has PacmanWordArray place characters, and
 * drops the ball in a random row of the first column. Pressing a cell the board reports as a
 * neighbour of the ball's cell turns and moves the ball there and marks the cell visited; after
 * 0.5 s CheckCell scores it. An edible character counts toward charToEat and completing them
 * starts the next question, an inedible one costs a life, and an empty cell just plays a click.
 * canClick locks input during each move, and asked counts questions until it passes toAsk and
 * die(1) is called.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.GameUtil;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Events;

public class PacmanWordGameManager : MainGameScript
{

	public AudioClip goodFX;
	public AudioClip badFX;
	public AudioClip clickFX;
	public LifeHUD lifeHUD;
	public ObjectSequence ball;
	public ObjectSequence question;
	public GridRep board;
	[ReadOnly]
	public GameObject currentCell;
	[ReadOnly]
	public int charToEat;
	[ReadOnly]
	public int charWasEat;

	public int toAsk;
	[ReadOnly]
	public int asked;

    private PacmanWordArray pacmanWord;
	private Randomizer questionRandom;
	private int questionIndex;
	private bool canClick;
	private bool loadLevel;



	private SoundManager sManager;
	private SoundClip goodFXClip;
	private SoundClip badFXClip;
	private SoundClip clickFXClip;

    // INIT
    void Start ()
    {
		SoundManager.reset();
		sManager 	= SoundManager.getInstance();
		goodFXClip 	= sManager.addSound(goodFX  , "SFX");
		badFXClip 	= sManager.addSound(badFX 	, "SFX");
		clickFXClip = sManager.addSound(clickFX , "SFX");

		pacmanWord 	   = board.GetComponent<PacmanWordArray>();
		questionRandom = new Randomizer(question.children);

		for (int i = 0; i < board.rows; i++) {
			for (int j = 0; j < board.cols; j++) {
				// Every grid cell gets a MouseEventSystem so all presses arrive at doCellClick.
				board.grid[i].elements[j].AddComponent<MouseEventSystem>().MouseEvent += doCellClick;
			}
		}

		PutQuestion();
	}

    void doCellClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.PRESSED && canClick) {
			GridPoint last = board.getPositionOfDirectChild (currentCell);
			GridPoint curr = board.getPositionOfDirectChild (target);
			if(board.isNeighbor(last , curr)){
				canClick = false;
				ballRotation (target,last);
				currentCell = target;
				ball.transform.DOMove(currentCell.transform.position, 0.5f).SetEase (Ease.Linear);
				ObjectSequence currentSequence = currentCell.GetComponent<ObjectSequence>();
				// Child index 1 marks a visited cell, as for the start cell; ResetBoard returns
				// every cell to 0.
				currentSequence.setCurrentChildIndex (1);

				StartCoroutine (CheckCell (target));
			}
		}
	}

	/// <summary>
	/// Compares the target with the four neighbours of the previous cell: up rotates 90 degrees,
	/// down -90, and left mirrors the x scale instead of rotating.
	/// </summary>
	void ballRotation(GameObject target, GridPoint currentCellPoint)
	{
        // Rotation Up ---
        if (board.getAbove(currentCellPoint) == target)
        {
            ball.transform.localScale = Vector3.one;
            ball.transform.setLocal2DRotation(90);
        }
        // Rotation Left ---
        if (board.getToLeft(currentCellPoint) == target)
        {
            ball.transform.localScale = new Vector3(-1, 1, 1);
            ball.transform.localRotation = Quaternion.identity;
        }
        // Rotation Right ---
        if (board.getToRight(currentCellPoint) == target)
        {
            ball.transform.localScale = Vector3.one;
            ball.transform.localRotation = Quaternion.identity;
        }
        // Rotation Down
        if (board.getBelow(currentCellPoint) == target)
        {
            ball.transform.localScale = Vector3.one;
            ball.transform.setLocal2DRotation(-90);
        }
    }


	IEnumerator CheckCell(GameObject target)
	{
		PacmanWordCell wordCell = target.GetComponent<PacmanWordCell> ();
		// Ball child 1 is shown during the move, 0 afterwards and 2 after a bad character.
		ball.setCurrentChildIndex (1);
		yield return new WaitForSeconds(0.5f);
		canClick = true;

		if (wordCell.cellHaveChar) {
			// Cleared so walking over the same cell again never scores or penalises twice.
			wordCell.cellHaveChar = false;
			// GOOD CHAR
			if (wordCell.canBeEat) {
				sManager.Play (goodFXClip);
				charWasEat ++;

                // E.g. with charToEat 4, the fourth edible character starts the next question.
                if (charWasEat == charToEat) {
					canClick = false;
					PutQuestion();
				}
			}
			// BAD CHAR
			if (wordCell.canBeEat == false && loadLevel == false) {
				sManager.Play (badFXClip);
				wordCell.canBeEat 	= true;
                Debug.Log("Bad");
				TakeLife ();
				ball.setCurrentChildIndex (2);
				// The hurt pose stays until the next move; loadLevel is already false here.
				yield break;
            }
		} else {
			sManager.Play (clickFXClip);
		}

		// Cleared here so only that one check is exempt.
		if (loadLevel) {
			loadLevel = false;
		}

		ball.setCurrentChildIndex (0);
	}

	void TakeLife()
	{
		// At zero lives clicks stay locked and die(0) ends the game.
		if (lifeHUD.decreaseLifes () <= 0) {
			canClick = false;
		    Debug.Log("End Game Bad");
            die(0);
		}
	}

	void PutQuestion()
	{
		asked ++;
		if (asked > toAsk) {
			Debug.Log ("End Game Good");
			die (1);
		} else {
			// The first call comes from Start with no CheckCell running, so only later questions
			// need the exemption.
			if(asked > 1){
				loadLevel = true;
			}
			ResetBoard ();

			questionIndex = questionRandom.getRandom();
			question.setCurrentChildIndex (questionIndex);
			pacmanWord.PutWords (questionIndex);
			charWasEat 	= 0;
			// Read after PutWords, which sets the count for the chosen question.
			charToEat 	= pacmanWord.charToEat;
			PutBallAtStartPosition ();
			canClick = true;
		}
	}

	void PutBallAtStartPosition()
	{
		// The integer Random.Range excludes its maximum: with 5 rows the start row is 0 to 4,
		// always in column 0.
		int index = Random.Range (0, board.rows);
		currentCell = board.grid[index].elements[0];
		ball.transform.position = currentCell.transform.position;
		ObjectSequence currentSequence = currentCell.GetComponent<ObjectSequence>();
		currentSequence.setCurrentChildIndex (1);
	}

	void ResetBoard()
	{
		for (int i = 0; i < board.rows; i++) {
			for (int j = 0; j < board.cols; j++) {
				ObjectSequence os = board.grid [i].elements [j].GetComponent<ObjectSequence> ();
				os.setCurrentChildIndex (0);
				PacmanWordCell pwc = os.GetComponent<PacmanWordCell>();
				pwc.canBeEat = true;
				pwc.cellHaveChar = false;
				Transform t = os.CurrentChild.transform;
				// Deactivates the first child under each cell's current sequence child.
				GameObject go = t.GetChild (0).gameObject;
				go.SetActive (false);
			}
		}
        // The ball faces its default direction again for the new question.
        ball.transform.localScale = Vector3.one;
		ball.transform.localRotation = Quaternion.identity;
	}
}
