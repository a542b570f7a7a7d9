/*
 * Turns a trigger button into a switch for its TargetActivable list. Anything entering presses it
 * and activates every target, and anything leaving releases it and deactivates them.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;

public class ButtonActionController : MonoBehaviour 
{
	public bool pressed = false;
	public bool inactive = false;

	public List<TargetActivable> ActivableTargets = new List<TargetActivable>();

	ObjectSequence buttonSequence;

	void Start () 
	{
		buttonSequence = GetComponent<ObjectSequence> ();
		gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += OnColliderEnter;
		gameObject.AddComponent<ColliderEventSystem> ().TriggerExited += OnColliderExit;
	}

	void OnColliderExit(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (inactive) {
			return;
		}

		buttonSequence.setCurrentChildIndex (0);
		pressed = false;
	
		foreach (TargetActivable a in ActivableTargets) {
			a.Deactivate ();
		} 
	}

	void OnColliderEnter(ColliderEventSystem eventTarget, Collider2D other)
	{

		if (inactive) {
			return;
		}

		// A box locks the button down for good. From then on inactive makes both handlers return
		// early, so the exit that would release the button is ignored. The box is slid onto the
		// button, frozen as kinematic and greyed.
		if (other.tag == "box") {
			inactive = true;
			other.transform.DOMove (new Vector3(this.transform.position.x, other.transform.position.y), 0.3f).SetEase (Ease.Linear);
			other.enabled = false;
			Rigidbody2D mRigidbody = other.GetComponent<Rigidbody2D> ();
			mRigidbody.bodyType = RigidbodyType2D.Kinematic;
			mRigidbody.velocity = Vector3.zero;
			other.GetComponent<SpriteRenderer>().DOColor (new Color(.5f, .5f, .5f), .5f);
		}
	
		buttonSequence.setCurrentChildIndex (1);
		pressed = true;

		foreach (TargetActivable a in ActivableTargets) {
			a.Activate ();
		}
	}
}
