using UnityEngine;
using DG.Tweening;

/// <summary>
/// Carries no behaviour; both Unity callbacks are empty.
/// </summary>
public class AtachedBubble : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
