using UnityEngine;

namespace EduUtils.Interface
{
	public class MainGameScript : MonoBehaviour
	{
		public static event System.Action<int> GameEnded;

		bool ended;

		// 1 won, 0 lost; only the first call ends the game.
		protected void die(int result)
		{
			if (ended)
				return;
			ended = true;
			Debug.Log("die(" + result + ")");
			if (GameEnded != null)
				GameEnded(result);
		}
	}
}
