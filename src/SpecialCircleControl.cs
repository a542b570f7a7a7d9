/*
 * Moves this object back and forth between PointA and PointB as two chained linear tweens, each
 * leg lasting legDuration. IsPaused can pause, resume or restart the loop.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;


public class SpecialCircleControl : MonoBehaviour {

	public Transform PointA;
	public Transform PointB;
	private Tweener moveTweenA;
	private Tweener moveTweenB;
    public float distance;
	private TimeCalculator Tcalc;
	private bool isPaused;
	private float legDuration;

    public bool IsPaused { get => isPaused; 
    set {
            isPaused = value;
            if (moveTweenA != null && moveTweenB != null)
            {
                if (isPaused)
                {
                    moveTweenA.Pause();
                    moveTweenB.Pause();
                }
                else
                {
                    moveTweenA.Play();
                    moveTweenB.Play();
                }
            }
            else if (!isPaused) 
            {
                Move();
            }
        } 
    }

    void Start () {
		Tcalc = new TimeCalculator (distance, 1);
		legDuration = Tcalc.calcTime (PointA.position, PointB.position);
		Move ();
	}

	void Move (){
		if (isPaused) {
			// Clearing the references makes a later unpause go through Move again.
			moveTweenA = null;
			moveTweenB = null;
			return;
		}

		moveTweenA = transform.DOMove(PointB.position, legDuration).SetEase(Ease.Linear);
		// Delayed by legDuration so it runs after the first leg; its completion calls Move for the
		// next cycle.
		moveTweenB = transform.DOMove(PointA.position, legDuration).SetDelay(legDuration).SetEase(Ease.Linear).OnComplete(Move);

	}

	void OnDestroy () {
		transform.DOKill (false);
	}
		
}
