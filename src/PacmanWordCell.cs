/*
 * Holds two per-cell flags that PacmanWordArray sets when it places words.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.Events;

public class PacmanWordCell : MonoBehaviour {



	[ReadOnly]
	public bool cellHaveChar;
	[ReadOnly]
	public bool canBeEat=true;
}
