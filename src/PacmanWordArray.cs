/*
 * Fills each row of the sibling GridRep with one word drawn from a question's string list, placed
 * over a random span of columns. Each letter is shown by picking the child whose index matches
 * that letter's position in characters. The last string of a question is the word to eat: only its
 * cells keep canBeEat true, and wordToEat and charToEat record it.
 */
using UnityEngine;
using EduUtils.GameUtil;
using EduUtils.Visual;
using System;

[System.Serializable]
public class Question
{
	public string[] stringArray;
}
public class PacmanWordArray : MonoBehaviour {
    public char[] characters = new char[0];

	public Question[] question;

	[ReadOnly]
	public string wordToEat = string.Empty;
	[ReadOnly]
	public int charToEat;

	GridRep board;
	public void PutWords(int questionIndex)
	{
		int index = 0;

		Randomizer wordRandom = new Randomizer (question[questionIndex].stringArray, false);

		board = gameObject.GetComponent<GridRep> ();
		for(int i=0; i<board.rows; i++)
		{
			index = 0;
			//Put random word in array

			int randomIndex = wordRandom.getRandom (false);
			//set word to eat according to the random selection
			if (randomIndex == question[questionIndex].stringArray.Length - 1) {
				wordToEat = question [questionIndex].stringArray [randomIndex];

				charToEat = wordToEat.Length;
			}

			int[] word = ConvertWordToIntArray(question[questionIndex].stringArray[randomIndex]);

			// The int overload excludes the maximum. With cols 10 and a 3-letter word, start is 1
			// to 6, so the word ends by column 8 and the outer columns stay empty.
			int start = UnityEngine.Random.Range(1,board.cols - word.Length);

			for (int w = start; w < start+ word.Length; w++) {
				
				ObjectSequence cell = board.grid [i].elements [w].GetComponent<ObjectSequence> ();
				PacmanWordCell wordCell = cell.GetComponent<PacmanWordCell> ();
				if (randomIndex != question [questionIndex].stringArray.Length - 1) {
					wordCell.canBeEat = false;
				}
				wordCell.cellHaveChar = true;
				Transform cellCurrentChild = cell.CurrentChild.transform;

				GameObject child = cellCurrentChild.GetChild (0).gameObject;
				child.SetActive (true);
				ObjectSequence childObjectSequence = child.GetComponent<ObjectSequence> ();
				childObjectSequence.setCurrentChildIndex (word [index]);
				index++;
			}
		}
	}

	//Converts word to int using a saved characters array
	int[] ConvertWordToIntArray(string word)
	{
		char[] tempCharArray = word.ToCharArray();

		int[] indexes = new int[tempCharArray.Length];

		for (int i = 0; i < tempCharArray.Length; i++)
		{
			// Array.IndexOf returns -1 for a letter missing from characters, and that -1 is passed
			// on to setCurrentChildIndex.
			int charIndex = Array.IndexOf(characters, tempCharArray[i]);
			indexes[i] = charIndex;
		}
		return indexes;
	}


}
