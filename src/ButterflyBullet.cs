using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

/// <summary>
/// Paint bullet shot from Patrocle's gun. A good shot flies onto the butterfly; a bad one flies
/// to the butterfly and back onto Patrocle. The bullet is destroyed when it lands.
/// </summary>
public class ButterflyBullet : MonoBehaviour
{
	public float durationGood = 0.5f;
	public float durationBad = 1f;
	/// <summary>
	/// Where each butterfly sits, in the order of the manager's butterflyPositionIn.
	/// </summary>
	public Transform[] butterflyPositions;
	public Transform patroclePosition;

	public void SetBulletColor(uint colorIndex){
		GetComponent<ObjectSequence> ().setCurrentChildIndex (colorIndex);
	}

	public void MoveBulletGood(Transform target){
		transform.DOMove (target.position, durationGood).SetEase (Ease.Linear).OnComplete (() => Destroy (gameObject));
	}

	public Vector3[] SetBulletPath(int butterflyIndex){
		return new Vector3[] { butterflyPositions [butterflyIndex].position, patroclePosition.position };
	}

	public void MoveBulletBad(Vector3[] path){
		transform.DOPath (path, durationBad, PathType.Linear, PathMode.Full3D).SetEase (Ease.Linear).OnComplete (() => Destroy (gameObject));
	}
}
