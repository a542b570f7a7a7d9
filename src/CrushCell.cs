using UnityEngine;

/// <summary>
/// One cell of the CrushGrid; empty is true while no tile sits in it.
/// </summary>
public class CrushCell : MonoBehaviour {
	public bool empty;
}
