/*
 * Abstract drag constraint for a form. LevelGrid calls Activate with the clicked transform and
 * later Deactivate, and the class holds direction flags and a cell reference.
 */
using UnityEngine;
using EduUtils.GameUtil;

public abstract class Normalizer : MonoBehaviour {
	
	[Header("DRAG DIRECTION")]
	public bool horizontal;
	public bool vertical;
	
	[Header("NORMALIZATION VALUES")]
	public int cellNumberToCheck;
	public GridPoint cell;
	
	
	public abstract void Activate(Transform target);
	public abstract void Deactivate();
}
