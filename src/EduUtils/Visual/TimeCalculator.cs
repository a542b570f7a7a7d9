using UnityEngine;

namespace EduUtils.Visual
{
	// A speed of distance units per time seconds.
	public class TimeCalculator
	{
		float distance, time;

		public TimeCalculator(float distance, float time)
		{
			this.distance = distance;
			this.time = time;
		}

		public float calcTime(Vector3 from, Vector3 to)
		{
			return Vector3.Distance(from, to) * time / distance;
		}
	}
}
