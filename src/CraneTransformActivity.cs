/*
 * Moves a crane that fetches a bomb while its button is held, drops it at the left end and returns
 * to the right. Activate lowers the crane, and the trigger entry stops the descent, closes the
 * hands and parents the bomb to point. MoveBack lifts the crane and carries it left, then
 * DoCaughtAction opens the hands and gives the bomb gravity, which starts that bomb's fuse. caught
 * stays true until the bomb explodes and clears it; Update then calls Activate again if the button
 * is still held.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using UnityEngine.Events;

public class CraneTransformActivity : TargetActivable 
{
	public event UnityAction<bool> OnPlayerKillEvent;

	public BombDestroyCounter[] Bombs;
	public Transform left;
	public Transform right;
	public Transform[] CraneHands;

	public Transform point;
	public float moveDuration;

	[ReadOnly]
	public bool caught = false;

	Collider2D bomb;

	bool activate = false;

	/// <summary>
	/// Lets only the first trigger entry of each trip grab a bomb; it is cleared again in
	/// DoCaughtAction.
	/// </summary>
	bool done = false;

	void Start()
	{
		this.transform.position = new Vector3 (right.position.x, this.transform.position.y);

		gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += BombEnterEvent;

		foreach (BombDestroyCounter c in Bombs) {
			c.OnKillEvent += PlayerKill;
		}
	}

	void PlayerKill()
	{
		if (OnPlayerKillEvent != null) {
			OnPlayerKillEvent (true);
		}
			
	}

	void Update()
	{
		if (caught == false && activate == true) {
			this.Activate ();
			caught = true;
		}
	}

	void BombEnterEvent(ColliderEventSystem eventTarget, Collider2D other)
	{
		if (done)
			return;

		done = true;

		transform.DOKill ();

		bomb = other;

		for (int i = 0; i < CraneHands.Length; i++) {
			CraneHands [i].DOLocalRotate (new Vector3 (0, i == 0 ? 0 : 180, 0), 0.1f).SetEase (Ease.Linear);
		}

		bomb.transform.SetParent (point);

		bomb.transform.localPosition = Vector3.zero;

		// MoveBack is called by name, so renaming the method breaks this call.
		Invoke ("MoveBack", 0.2f);
	}

	public override void Activate ()
	{
		if (caught)
			return;

		activate = true;

		transform.DOLocalMoveY (-5, 1.5f).SetEase(Ease.Linear);
	}

	void MoveBack()
	{
		transform.DOLocalMoveY (3.323603f, 1.5f).SetEase(Ease.Linear).OnComplete (() => {

			transform.DOMoveX (left.position.x, moveDuration).SetEase(Ease.Linear).OnComplete(DoCaughtAction);

		});

	}

	void DoCaughtAction()
	{
		done = false;

		for (int i = 0; i < CraneHands.Length; i++) {

			CraneHands [i].DOLocalRotate (new Vector3 (0, i == 0 ? 0 : 180,  -30), 0.1f).SetEase (Ease.Linear);

			// The bomb is released on the second hand's turn, so at least two hands are needed for
			// it to fall.
			if (i == 1) {
				bomb.transform.SetParent (null);

				bomb.isTrigger = false;
					
				bomb.GetComponent<Rigidbody2D> ().gravityScale = 1;
			}
		}



		transform.DOMoveX (right.position.x, moveDuration).SetDelay(0.1f).SetEase(Ease.Linear);

	}

	public override void Deactivate ()
	{
		activate = false;
	}

}
