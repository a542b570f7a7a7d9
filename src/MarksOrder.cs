/*
 * Holds the expected mark index for each slot of a question paper, in slot order.
 */
using System.Collections.Generic;
using UnityEngine;

public class MarksOrder : MonoBehaviour
{

	public List<int> marksOrder = new List<int>();

	
}
