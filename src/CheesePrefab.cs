/*
 * Destroys this cheese and stops its tweens on the first trigger or collision with anything not
 * tagged cat or dog; contacts with those two tags are ignored.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;

public class CheesePrefab : MonoBehaviour {

	// Use this for initialization

	void Start () {

		gameObject.GetOrAddComponent<ColliderEventSystem> ().TriggerEntered += TriggerIsEnter;
		gameObject.AddComponent<ColliderEventSystem> ().ColliderEntered += ColliderEnter;
	}

	void ColliderEnter(ColliderEventSystem eventTarget, Collider2D other){
		if (other.tag == "cat" || other.tag == "dog") {
			return;
		}
		transform.DOKill ();
		Destroy (gameObject);
	}

	void TriggerIsEnter(ColliderEventSystem eventTarget, Collider2D other){
		if (other.tag == "cat" || other.tag == "dog") {
			return;
		}
		transform.DOKill ();
		Destroy (gameObject);
	}
}
