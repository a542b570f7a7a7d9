/*
 * Lists, at Start, the transforms of the DrawLine circles one segment joins, and shows that
 * segment's state as the ObjectSequence child index SetLineIndex sets.
 */
using EduUtils.Visual;
using System.Collections.Generic;
using UnityEngine;


public class ConnectedLine : MonoBehaviour
{

	public DrawLine[] ConnectedCircles;
	public List<Transform> Circles = new List<Transform> ();

	[ReadOnly]
	public ObjectSequence LineSequence;

	// Use this for initialization
	void Start ()
	{
		LineSequence = GetComponent<ObjectSequence>();
		foreach (DrawLine line in ConnectedCircles) {
			Circles.Add (line.transform);
		}
	}

	public void SetLineIndex(int currentChildIndex)
	{
		LineSequence.setCurrentChildIndex (currentChildIndex);
    }

}
