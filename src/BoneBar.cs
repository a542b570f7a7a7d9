/*
 * Shrinks a bar's X scale to zero over a random time between minSpeed and maxSpeed, then raises
 * BoneDestroyEvent, restores the bar's scale and destroys its own game object.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Visual;

public class BoneBar : MonoBehaviour
{
	[ReadOnly]
	public float decreaseSpeed;
	public event UnityAction BoneDestroyEvent;
	public ScalingBar boneBar;
	public Transform boneIndicator;
	public float minSpeed,maxSpeed;

	// Use this for initialization
	void Start ()
	{
		DoStart();
	}

	public void DoStart(){		
		// This value is the tween length in seconds, so a larger value means a slower shrink.
		decreaseSpeed = Random.Range(minSpeed,maxSpeed);
		
		boneBar.transform.DOScaleX (0, decreaseSpeed).SetEase (Ease.Linear).OnComplete(DoKill);		
	}

	void DoKill(){				
		if(BoneDestroyEvent != null)
		{
			BoneDestroyEvent();
		}	
		boneBar.transform.localScale = Vector3.one;
		Destroy (this.gameObject);
	}
}
