/*
 * Runs a bomb's fuse once the crane drops it, then blasts what lies near it and puts the bomb back
 * to wait for the crane. Update counts down only while the rigidbody's gravity scale is above
 * zero, which the crane sets on release, and shows the seconds left through the number sequence.
 * DoBombExplosion then clears gravity and resets caught on the crane so the crane can grab the
 * bomb again.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual;

public class BombDestroyCounter : MonoBehaviour {

	public event UnityAction OnKillEvent;
	public ParticleSystemCleaner explodeFx;

	public CraneTransformActivity Crane;

	public ObjectSequence BombNumber;

	public float Bomb_timer;


	/// <summary>
	/// Holds the fuse length captured in Start; Bomb_timer is the value that counts down and is
	/// refilled from here after each blast.
	/// </summary>
	public float currentTime;
	public float bombRadius;

	public Rigidbody2D rb;

	bool firstInit;

	Vector3 startPos;

	Transform bombParent;

	void Start()
	{
		currentTime = Bomb_timer;

		startPos = transform.position;

		bombParent = transform.parent;
	}

	void Update()
	{
		if (rb.gravityScale > 0) {

			if (!firstInit) {
				BombNumber.gameObject.SetActive (true);
				firstInit = true;
				InitTimer ();
			}

			Bomb_timer -= Time.deltaTime;

			if (Bomb_timer <= 0) {
				Bomb_timer = currentTime;
				firstInit = false;
				BombNumber.gameObject.SetActive (false);
				DoBombExplosion ();
			}

			if (rb.angularVelocity >= 5f) {
				rb.angularVelocity = 5;
			}

		}

		if (BombNumber != null) {
			// CeilToInt shows a partial second as the next whole one, so 2.3 seconds left displays
			// index 3.
			UpdateNumber (Mathf.CeilToInt (Bomb_timer));
		}

	}

	void InitTimer()
	{
		BombNumber.setCurrentChildIndex ((int)Bomb_timer);

	}

	void UpdateNumber(int index)
	{
		BombNumber.setCurrentChildIndex (index);
	}


	void DoBombExplosion()
	{
		Collider2D[] affectedColliders = Physics2D.OverlapCircleAll (transform.position, bombRadius);

		// Objects tagged trash inside bombRadius are destroyed, while an object tagged Player is
		// only deactivated and announced through OnKillEvent.
		foreach (Collider2D collider in affectedColliders) {

			if (collider.gameObject.tag == "trash") {
				Destroy (collider.gameObject);
			}

			if (collider.gameObject.tag == "Player") {
				Debug.Log ("You Die!");
				collider.gameObject.SetActive (false);
				if (OnKillEvent != null) {
					OnKillEvent ();
				}
			}
		}

		Instantiate (explodeFx, transform.position, Quaternion.identity);
		rb.gravityScale = 0;

		// Restores the trigger state that the crane's DoCaughtAction switched off when it let the
		// bomb fall.
		GetComponent<Collider2D>().isTrigger = true;

		rb.angularVelocity = 0;
		rb.velocity = Vector2.zero;

		transform.position = startPos;

		transform.SetParent (bombParent);

		Crane.caught = false;
	}

}
