/*
 * References a parchment's word sequence and its two movable margins.
 */
using UnityEngine;
using EduUtils.Visual;

public class PergamentPrefabScript : MonoBehaviour {

	public ObjectSequence wordGroup;
	public Transform pergamentRightMargin;
	public Transform pergamentLeftMargin;
}
