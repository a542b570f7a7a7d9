/*
 * Swings this object's z rotation back and forth between MinBottom and MaxTop degrees at constant
 * speed, restarting from MinBottom whenever Init is called.
 */
using UnityEngine;
using DG.Tweening;
public class ArrowMovement : MonoBehaviour {
	public float MaxTop;
	public float MinBottom;
	public Transform point;
	public float rotDuration;
	// Use this for initialization
	void Start () {
		Init ();
	}

	public void Init(){
		this.transform.DOKill ();
		this.transform.rotation = Quaternion.Euler(0, 0, MinBottom);
		DoArrowMoveAnim ();
	}

	public void KillArrow(){
		this.transform.DOKill ();
		this.gameObject.SetActive (false);
	}

	void DoArrowMoveAnim(){
		this.transform.DOLocalRotateQuaternion (Quaternion.Euler (0, 0, MaxTop), rotDuration).SetDelay(0).SetEase(Ease.Linear);
		// Delayed by rotDuration so the return leg starts as the first leg ends; its completion
		// schedules the next cycle.
		this.transform.DOLocalRotateQuaternion (Quaternion.Euler (0, 0, MinBottom), rotDuration).SetDelay(rotDuration).SetEase(Ease.Linear).OnComplete(DoArrowMoveAnim);
	}
}
