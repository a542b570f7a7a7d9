/*
 * Keeps a clone-enabled object within its left and right bounds, one unit in from each, and
 * returns it to its starting parent when the mouse button is released.
 */
using UnityEngine;

public class DragableLimit : MonoBehaviour {

	public Transform LeftTarget;
	public Transform RighTarget;
	public Transform[] Twins;
	public bool hasClone;
	Transform OriginalParent;
	// Use this for initialization
	void Start () {
		OriginalParent = transform.parent.transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (hasClone) {
			Vector3 newPos = transform.position;
			newPos.x = Mathf.Clamp (newPos.x, LeftTarget.position.x + 1, RighTarget.position.x - 1);
			transform.position = newPos;
			if (Input.GetMouseButtonUp (0)) {
				transform.SetParent (OriginalParent);
			}
		}
	}
}
