/*
 * Draws a smooth Catmull-Rom curve through startObject, the intermediate points and endObject into
 * a LineRenderer in the editor, while genPath is on.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

[ExecuteInEditMode]
public class PathLineCreator : MonoBehaviour {
	
	public Transform startObject;
	public Transform[] IntermediateObject;
	public Transform endObject;
	public LineRenderer pathRenderer;
	public bool genPath = false;
	// Use this for initialization
	public void Awake () {
		// In play mode the flag is cleared, so the line is only rebuilt while editing.
		if (Application.isPlaying) {
			genPath = false;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if (genPath && startObject != null && endObject != null) {
			Vector3[] withEditorPath = getEditorPath (); 
			if (withEditorPath != null) {
				pathRenderer.positionCount = withEditorPath.Length;
				pathRenderer.SetPositions (withEditorPath);
			}
		}	
	}

	public void setGrayscale(){
		foreach (Transform child in IntermediateObject) {
			child.gameObject.AddComponent<_2dxFX_GrayScale>();
		}
	}
	
	private Vector3[] getEditorPath(){
		Tweener pathTween = transform.DOPath (getRealPath (), 0, PathType.CatmullRom, PathMode.TopDown2D, 20).Pause ();
		// ForceInit builds the path on the paused, zero-length tween so points can be read without
		// playing it.
		pathTween.ForceInit ();
		List<Vector3> positions = new List<Vector3> ();
		float pasos = 300;
		for (int i = 0; i <= pasos; i++) {
			// pasos is a float, so this is i / 300; e.g. i = 150 gives 0.5, and the 301 samples
			// cover 0 to 1 inclusive.
			float percentage = i * 100 / pasos / 100;
			Vector3 lookAtPosition = pathTween.PathGetPoint (percentage);
			lookAtPosition.z = -1;
			positions.Add (lookAtPosition);
		}
		pathTween.Kill (false);
		return positions.ToArray();
		
	}
	
	public Vector3[] getRealPath(){
		List<Vector3> positions = new List<Vector3> ();
		// DOPath starts from this transform, so moving it onto startObject makes the curve begin
		// there.
		gameObject.transform.position = startObject.transform.position;
		foreach(Transform child in IntermediateObject){
			positions.Add(child.position);
		}
		positions.Add (endObject.position);
		return positions.ToArray ();
	}
	
}
