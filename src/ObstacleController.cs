/*
 * Moves an object back and forth between two points indefinitely, flipping its horizontal scale to
 * face each way; each round trip draws a new duration of 6 to 9 seconds per leg.
 */
using UnityEngine;
using DG.Tweening;

public class ObstacleController : MonoBehaviour {


	public Transform Left,Right;
	public bool switchPos;
	public float time;
	public float  delay;
	public bool moving=true;

	void Start () {
		transform.position = switchPos ? Left.position : Right.position;
		if (moving)
			Move ();
	}

	void Move()
	{
		time = Random.Range (6f, 9f);
		Vector3 lScale = transform.localScale;
		lScale.x = switchPos ? -1 : 1;
		transform.localScale = lScale;
		transform.DOMove (switchPos ? Right.position : Left.position, time).SetEase (Ease.Linear).OnComplete (() => {
			lScale.x = switchPos?1:-1;
			transform.localScale = lScale;
			transform.DOMove (switchPos ? Left.position : Right.position, time).SetEase (Ease.Linear).OnComplete (Move);
		});
	}
}
