using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The tailor. The arrow keys turn it, its x scale showing the side it faces (negative is left),
/// and Space swats: hit stays true for swatDuration seconds and BeeHitAction is raised once per
/// swat. Its object is tagged "Player".
/// </summary>
public class TailorBodyController : MonoBehaviour
{
	public float swatDuration = 0.5f;
	[ReadOnly]
	public bool hit;

	public event UnityAction BeeHitAction;

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			Face (-1);
		}
		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			Face (1);
		}
		if (Input.GetKeyDown (KeyCode.Space) && !hit) {
			hit = true;
			if (BeeHitAction != null) {
				BeeHitAction ();
			}
			Invoke ("EndHit", swatDuration);
		}
	}

	void Face(float side){
		Vector3 scale = transform.localScale;
		scale.x = side * Mathf.Abs (scale.x);
		transform.localScale = scale;
	}

	void EndHit(){
		hit = false;
	}
}
