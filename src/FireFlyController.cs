/*
 * Moves a firefly back and forth forever. Each pass waits a random time, flies in a straight line
 * to a random x between min_X and max_X, flips to face back, and then returns to where it started.
 * Start records the start position and the x scale, and each pass restores that scale before the
 * outward leg.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils.Visual;

public class FireFlyController : MonoBehaviour {


	[ReadOnly]
	public float moveIndex;
	public float min_X;
	public float max_X;
	private Vector3 startPosition;

	public float minIndex;
	public float maxIndex;
	TimeCalculator tCalc;
	public float distValue;

	[ReadOnly]
	public float delay;

	float originalScale;

	// Use this for initialization
	void Start () {
	
		startPosition = transform.position;
		originalScale = transform.localScale.x;
	
		StartCoroutine (StartMove());
	
	}


	IEnumerator StartMove()
	{

		// Each pass draws a new wait between minIndex and maxIndex seconds.
		delay = Random.Range (minIndex, maxIndex);


		yield return new WaitForSeconds (delay);
	
		// Because 2.5f is a float, the float overload is used, so the value can be anything from 1
		// to 2.5.
		distValue = Random.Range (1, 2.5f);
		tCalc = new TimeCalculator (distValue, 1);

		moveIndex = Random.Range (min_X, max_X);
		Vector3 targetPosition = new Vector3(moveIndex, transform.position.y);

		Vector3 thisScale = transform.localScale;
		thisScale.x = originalScale;
		transform.localScale = thisScale;

		float flyDuration = tCalc.calcTime (transform.position, targetPosition);

		transform.DOMoveX(moveIndex, flyDuration).SetEase(Ease.Linear)
			.OnComplete(()=>
			            {
			                
							thisScale = transform.localScale;
							// Mirrors the sprite by negating its x scale, so the firefly faces back
							// toward its start position.
							thisScale.x = -transform.localScale.x;
							transform.localScale = thisScale;

			            });

		// The return tween is delayed by flyDuration, so it begins as the outward tween ends; when
		// it completes, the coroutine starts again.
		transform.DOMove (startPosition, flyDuration).SetEase (Ease.Linear).SetDelay(flyDuration)
			.OnComplete (() => {
			               
			                StartCoroutine(StartMove());

			            });

	}


}
