using UnityEngine;

namespace EduUtils.Visual
{
	public static class Geom
	{
		// Throws obj from "from" toward "toward" with a speed of force.
		public static void launchObj(GameObject obj, Vector3 from, Vector3 toward, float force)
		{
			obj.transform.position = from;
			Vector3 dir = toward - from;
			obj.GetComponent<Rigidbody2D>().velocity = dir.normalized * force;
		}
	}

	public static class TransformExtensions
	{
		public static void setLocal2DRotation(this Transform t, float degrees)
		{
			t.localRotation = Quaternion.Euler(0, 0, degrees);
		}
	}
}
