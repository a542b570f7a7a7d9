/*
 * decreaseLifes hides the last still-active marker and returns how many are still active; when
 * none is active it hides nothing and returns 0.
 */
using UnityEngine;

namespace EduUtils.Visual
{
	// The lives are the active markers.
	public class LifeHUD : MonoBehaviour
	{
		public GameObject[] lifes;

		public int decreaseLifes()
		{
			for (int i = lifes.Length - 1; i >= 0; i--) {
				if (lifes[i].activeSelf) {
					lifes[i].SetActive(false);
					break;
				}
			}
			int left = 0;
			foreach (GameObject life in lifes)
				if (life.activeSelf)
					left++;
			return left;
		}
	}
}
