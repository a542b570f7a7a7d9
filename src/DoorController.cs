/*
 * Opens a door while its trigger source is active. Once the source is released, a screen number
 * counts down every decreaseNumberRate seconds, and the door closes when it reaches zero. _isOpen
 * becomes true only after the opening tween ends, so the countdown cannot start mid-motion.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class DoorController : TargetActivable 
{

	public Transform Door;
	public ObjectSequence ScreenNumber;
	public int DoorNumberChildIndex;
	public float decreaseNumberRate;

	int startNumberIndex;

	public bool _isOpen = false;

	public bool WillBeTriggerWhenOpen = true;

	float lastTickTime;

	bool activate = false;

	void Start()
	{
		startNumberIndex = DoorNumberChildIndex;
	}

	public override void Activate ()
	{
		if (!_isOpen) {
			OpenDor ();
		}

		activate = true;

		DoorNumberChildIndex = startNumberIndex;
		ScreenNumber.setCurrentChildIndex (DoorNumberChildIndex);
	}

	void OpenDor() {

		// Stopping the door's tweens also drops a pending close callback, so reopening during a
		// close keeps the collider as set here.
		Door.DOKill ();
		if (WillBeTriggerWhenOpen) {
			Door.GetComponent<BoxCollider2D> ().isTrigger = true;
		}

		Door.DOLocalMoveY (2f, 0.5f).SetEase (Ease.Linear).OnComplete (() => {
			_isOpen = true;
		});
	}

	void Update()
	{
		if (_isOpen == false)
			return;
		
		// With start index 3 and a rate of 1, the screen shows 2, 1 and 0 at one, two and three
		// seconds after release, and then the door closes.
		if (!activate && (lastTickTime + decreaseNumberRate <= Time.time)) {

			lastTickTime = Time.time;

			DoorNumberChildIndex--;
			
			DoorNumberChildIndex = DoorNumberChildIndex >= 0 ? DoorNumberChildIndex : 0;

			ScreenNumber.setCurrentChildIndex (DoorNumberChildIndex);

			if (ScreenNumber.CurrentChildIndex <= 0) {
				_isOpen = false;
				CloseDor ();

				DoorNumberChildIndex = startNumberIndex;

			}
		}
	}

	void CloseDor() {
		Door.DOLocalMoveY (-2.407f, 0.5f).SetEase (Ease.Linear).OnComplete (() => {

			if (WillBeTriggerWhenOpen) {
				Door.GetComponent<BoxCollider2D> ().isTrigger = false;
			}

			_isOpen = false;

		});
	}

	public override void Deactivate ()
	{
		// Starting the tick clock at release makes the first step come a full interval later.
		lastTickTime = Time.time;
		activate = false;
	}
}
