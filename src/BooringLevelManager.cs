/*
 * Runs one drag-the-path level. Pressing an intermediate path point starts a drag that Update
 * moves with the mouse and clamps horizontally, and releasing the button rebuilds the path line.
 * Play sends the character along the line's real path with a DOTween path tween, and each trigger
 * hit on the character is mapped from its tag to a HitType and raised as HitEvent. When the tween
 * ends, collected (raised by the listener) is compared with the count of fan-tagged objects to
 * raise LevelDone or RestartAction. The stop flag and a live tween both block new drags.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using System;
using EduUtils.Common;
using UnityEngine.Events;

public class BooringLevelManager : MonoBehaviour {

	public enum HitType{obstacle,stone,fan,midPoint};
	public event UnityAction LevelDone;
	public event UnityAction<HitType,Transform> HitEvent;
	public event UnityAction RestartAction;
	public Transform character;
	public PathLineCreator pathLine;
	public bool stop;
	Tweener pathTween;
	[ReadOnly]
	public GameObject dragTarget;

	[ReadOnly]
	public int collected;
	[ReadOnly]
	public int needToCollect;

	Vector3 offset;
	bool hasSpecialCircle;

	DragableLimit dragTargetBound;
	DragableLimit[] twinsTargets;
	/// <summary>
	/// Tag names in the same order as HitType, so an index into this array casts straight to the
	/// enum; keep the two in step.
	/// </summary>
	string [] TypeString;
	Transform [] OriginalParents;
	void Start () {
		foreach(Transform child in pathLine.IntermediateObject){
			child.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DragMouseDownEvent;
		}
		hasSpecialCircle = transform.gameObject.GetComponentsInChildren<SpecialCircleControl> ().Length != 0;
		character.gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += animalCollision;
		// Counts the active fan-tagged objects in this hierarchy, added on top of any serialized
		// needToCollect value.
		Transform[] allChildren = base.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < allChildren.Length; i++) {
			if(allChildren[i].tag == "fan")
				needToCollect+=1;
		}
		TypeString = new string[]{ "obstacle", "stone", "fan","midPoint" };
	}

	void DragMouseDownEvent(GameObject target, MouseEventType type)
	{
		// A drag starts only on mouse-down while no path tween exists and the level is not
		// stopped, so points cannot move once a run has begun until it completes.
		if (type == MouseEventType.DOWN && pathTween==null && !stop) {
			pathLine.genPath = true;
			dragTarget = target;
			if (target.GetComponent<DragableLimit> () != null) {
				dragTargetBound = target.GetComponent<DragableLimit> ();
				if (dragTargetBound.hasClone) {
					twinsTargets = new DragableLimit[dragTargetBound.Twins.Length];
					for (int i = 0; i < twinsTargets.Length; i++) {
						twinsTargets [i] = dragTargetBound.Twins[i].GetComponent<DragableLimit> ();
					}
					// Twins are reparented under the dragged point so they follow it, and each
					// twin's previous parent is saved first in OriginalParents.
					OriginalParents = new Transform[twinsTargets.Length];
					for (int i = 0; i < OriginalParents.Length; i++) {
						OriginalParents [i] = twinsTargets [i].transform.parent;
						twinsTargets[i].transform.SetParent (dragTarget.transform);
					}
				}
			} 
		} 
	}

	void Update () {
		if (stop)	
			return;
		if (hasSpecialCircle)
			pathLine.genPath = true;
		if (dragTarget != null) {
			Vector3 newPos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint (EDUCam.Instance.mousePosition);
			newPos.z = 0f;
			if (dragTargetBound != null) {
				if (Input.GetMouseButtonDown (0))
					offset = newPos - dragTarget.transform.position;
				// Example: a left bound at x -5 and a right bound at x 5 keep the point between -4
				// and 4.
				newPos.x = Mathf.Clamp (newPos.x, dragTargetBound.LeftTarget.position.x + 1, dragTargetBound.RighTarget.position.x - 1);
				dragTarget.transform.position = newPos - offset;
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			UpdatePath ();
		}
	}

	void UpdatePath()
	{
		if (dragTargetBound != null) {
			dragTargetBound = null;
		}
		dragTarget = null;
		pathLine.Update ();
		pathLine.genPath = false;
	}

	void animalCollision (ColliderEventSystem trigger, Collider2D other)
	{
		// A tag missing from TypeString gives index -1, which matches no HitType member.
		HitType currentType = (HitType)Array.IndexOf (TypeString, other.gameObject.tag);
		if (HitEvent != null) {
			HitEvent (currentType, other.transform);
		}
	}

	public void Play ()
	{
		if (!character.gameObject.activeSelf) {
			return;
		}
		// A fresh run greys the line, resets the character to the start point, pauses the special
		// circles and hides the draggable points; otherwise the existing paused tween resumes.
		if (pathTween == null) {
			pathLine.setGrayscale ();
			character.position = pathLine.startObject.position;
			// Eight seconds along a Catmull-Rom curve at constant speed, facing slightly ahead on
			// the path.
			pathTween = character.DOPath (pathLine.getRealPath (), 8f, PathType.CatmullRom, PathMode.Full3D).SetEase (Ease.Linear).SetLookAt (0.1f).OnComplete (doneTween);
			if (hasSpecialCircle) {
				SpecialCircleControl[] specialControl = transform.GetComponentsInChildren<SpecialCircleControl> ();
				foreach (SpecialCircleControl circle in specialControl) {
					circle.IsPaused = true;
				}
			}
			foreach(Transform child in pathLine.IntermediateObject){
				child.gameObject.SetActive(false);
			}
		} else {
			pathTween.Play ();
		}
	}

	public void Pause ()
	{
		if (!character.gameObject.activeSelf) {
			return;
		}
		pathTween.Pause ();
	}

	void doneTween()
	{
		if (collected >= needToCollect) {
			if (LevelDone != null)
				LevelDone ();
			Debug.Log ("Level done!");

		} else {
			Debug.Log ("Not collected all hays!!!....Restart? ");
			if(RestartAction!=null)
				RestartAction();
		}
		// Clearing the tween lets the next Play build a new run and allows dragging again.
		pathTween = null;
	}
}
