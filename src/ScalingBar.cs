using UnityEngine;

/// <summary>
/// Bar whose fill, precentage from 0 to 100, is shown as the x scale of its object.
/// </summary>
public class ScalingBar : MonoBehaviour
{
	[SerializeField]
	float fill = 100;

	public float precentage {
		get { return fill; }
		set {
			fill = Mathf.Clamp (value, 0, 100);
			Vector3 scale = transform.localScale;
			scale.x = fill / 100;
			transform.localScale = scale;
		}
	}
}
