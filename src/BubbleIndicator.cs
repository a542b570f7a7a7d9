/*
 * Each frame, while this object has a child BoneBar and is at least maxDistance from the camera,
 * one free bubble slot is activated on the side of the camera where this object lies, and the
 * bar's scale is copied onto that bubble's ScalingBar. Moving back within range, or losing every
 * child, hides the bubble and clears the reference. The Randomizer is built from LeftBubble, and
 * its indices also pick RightBubble slots.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using EduUtils.GameUtil;


public class BubbleIndicator : MonoBehaviour
{
	public Transform[] LeftBubble;
	public Transform[] RightBubble;
    public Transform cam;
    public Transform Bubble;
	public BoneBar bar;
	public float maxDistance;

	private Randomizer BubblePosRandom;
    [ReadOnly]
    public Transform bubble;
	private	ScalingBar bubbleBar;
	
	void Start ()
	{
		BubblePosRandom = new Randomizer(LeftBubble,false); 
	}
	
	// Update is called once per frame
	void Update ()
	{	
        if (this.transform.childCount != 0) {	
			bar = this.transform.GetChild(0).GetComponent<BoneBar>();		
			
			float distance = Vector2.Distance(this.transform.position,cam.transform.position);
			if (distance >= maxDistance) {				

				if (bubble != null) {
					// The whole scale is copied, so the bubble's bar shrinks in step with the bone
					// bar.
					bubbleBar.transform.localScale = bar.boneBar.transform.localScale;
				}

				ShowBubble ();
			} else {
				if (bubble != null) {
					bubble.gameObject.SetActive (false);
					bubble = null;
				}
			}
		}

		// This runs after the branch above, so a bubble left over after the child bone bar is
		// destroyed is hidden on the same frame.
		if (this.transform.childCount == 0 & bubble != null) {
			bubble.gameObject.SetActive (false);
			bubble = null;
		}

	}

	void ShowBubble(){
		if (bubble != null) {
			return;
		}

		bool left = this.transform.position.x < cam.transform.position.x; 
		int random = -1;
		// With every slot on the chosen side active no bubble is shown; Update asks again next frame.
		if (System.Array.FindIndex (left ? LeftBubble : RightBubble, 0, LeftBubble.Length, b => !b.gameObject.activeSelf) < 0) {
			return;
		}
		// Random indices are drawn until one names an inactive slot on the chosen side.
		while(true){
			random = BubblePosRandom.getRandom (true);			
			bool slotActive = left ? LeftBubble[random].gameObject.activeSelf : RightBubble[random].gameObject.activeSelf;
			if (!slotActive) {
				break;
			}
		}
		bubble = (left) ? LeftBubble [random] : RightBubble [random];
		bubble.gameObject.SetActive (true);		
		bubbleBar = bubble.GetComponentInChildren<ScalingBar>();
	}
}
