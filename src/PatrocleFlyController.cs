using UnityEngine;
using UnityEngine.Events;
using EduUtils.Characters;

/// <summary>
/// The flying Patrocle. Space throws while the Mover can move and stopFire is not set. Every
/// object its trigger meets is reported through HitDone with the object's tag. A "laser" hit
/// makes it immune and blinking for blinkCount blinks; nothing is reported while it is immune.
/// </summary>
public class PatrocleFlyController : MonoBehaviour
{
	public ArrowKeyMover Mover;
	public SpriteRenderer sprite;
	public bool canTrow = true;
	public bool stopFire;
	public bool isImune;
	public float blinkRate = 0.1f;
	public int blinkCount = 10;

	int blinks;

	public event UnityAction<string, Transform> HitDone;
	public event UnityAction ShootDone;

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Space) && Mover.canMove && !stopFire) {
			if (ShootDone != null) {
				ShootDone ();
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if (isImune) {
			return;
		}
		if (other.tag == "laser") {
			isImune = true;
			blinks = 0;
			InvokeRepeating ("doBlink", blinkRate, blinkRate);
		}
		if (HitDone != null) {
			HitDone (other.tag, other.transform);
		}
	}

	void doBlink(){
		blinks++;
		Color c = sprite.color;
		c.a = (blinks % 2 == 1 && blinks < blinkCount) ? 0.3f : 1f;
		sprite.color = c;
		if (blinks >= blinkCount) {
			CancelInvoke ("doBlink");
			isImune = false;
		}
	}
}
