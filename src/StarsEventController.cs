/*
 * Drives a star that is destroyed on trigger contact, raising StarDestroyEvent(true), or, when its
 * number is shown, after a countdown reaches zero, raising StarDestroyEvent(false). While
 * counting, the star copies Degetica's z rotation.
 */
using UnityEngine;
using EduUtils.Events;
using UnityEngine.Events;

public class StarsEventController : MonoBehaviour {

	public event UnityAction<bool> StarDestroyEvent;
	public bool displayNumber;
	public Transform Degetica;
	/// <summary>
	/// Seconds per countdown step, since the timer subtracts Time.deltaTime.
	/// </summary>
	public float decreaseValuePerFrame=1;

	float timer;
	EduUtils.Visual.ObjectSequence StarNumber;
	bool destroyed;

	// Use this for initialization
	void Start () {
		StarNumber = GetComponent<EduUtils.Visual.ObjectSequence> ();
		timer = decreaseValuePerFrame;
		gameObject.GetOrAddComponent<ColliderEventSystem> ().TriggerEntered += DestroyThis;
		HideNumberIfnotNecessary ();
	}

	void HideNumberIfnotNecessary ()
	{
		if (!displayNumber) {
			StarNumber.CurrentChild.transform.localScale = Vector3.zero;
		}
	}

	void DestroyThis (ColliderEventSystem eventTarget, Collider2D other)
	{
		if (!destroyed) {
			// Guards against a second trigger before the deferred Destroy takes effect.
			destroyed = true;
			if (StarDestroyEvent != null) {
				StarDestroyEvent (true);
			}
			Destroy (gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!displayNumber)
			return;
		transform.eulerAngles = new Vector3 (0, 0, Degetica.transform.eulerAngles.z);
		timer -= Time.deltaTime;
		if (timer <= 0) {
			DecreaseNumber ();
			timer = decreaseValuePerFrame;
		}
	}

	void DecreaseNumber ()
	{
		// Example: index 3 with 1 s steps reaches 0 after 3 s, and the star is destroyed at 4 s.
		if (StarNumber.CurrentChildIndex == 0) {
			Debug.Log ("Star destroyed");
			if(StarDestroyEvent!=null)
			{
				StarDestroyEvent(false);
			}
			Destroy (gameObject);
			return;
		}
		StarNumber.setCurrentChildIndex (StarNumber.CurrentChildIndex - 1);
	}
}
