/*
 * Flings a trunk away once onAnimateDestroy is called. It moves at a steady speed to local x 5, or
 * to -5 when the player is on the RIGHT, spinning 5 degrees each frame, and destroys itself after
 * totalTime seconds. Example: starting from x 0 toward -5 over 2 s gives a velocity of -2.5 per
 * second.
 */
using UnityEngine;

public class Trunk : MonoBehaviour
{
	public string direction;
	private float target;
	private float velocity;
	private float currentTime;	
	private float totalTime = 2;
	private bool isAnimate;

	// Update is called once per frame
	void Update ()
	{
		if (isAnimate) {
			currentTime += Time.deltaTime;
			this.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.localPosition.x + velocity * Time.deltaTime, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z);
			this.gameObject.transform.Rotate (Vector3.forward, 5, Space.Self);
			// The trunk is destroyed once totalTime has passed, whether or not it has reached the
			// target exactly.
			if (currentTime >= totalTime) {
				Destroy (this.gameObject);
				isAnimate = false;	
			}		
		}


	}

	public void onAnimateDestroy(string _directionPlayer){
		if (_directionPlayer == "RIGHT") {
			target = -5;
		} else {
			target = +5;
		}
		velocity = (target - this.gameObject.transform.localPosition.x) / totalTime;
		this.gameObject.transform.localPosition = new Vector3 (this.gameObject.transform.localPosition.x, this.gameObject.transform.localPosition.y, this.gameObject.transform.localPosition.z - 1);
		currentTime = 0;
		isAnimate = true;		
	}
		
}
