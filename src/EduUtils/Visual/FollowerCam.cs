/*
 * After all updates in each frame, the camera follows the target's x but never goes past maxX; its
 * y and z stay fixed.
 */
using UnityEngine;

namespace EduUtils.Visual
{
	public class FollowerCam : MonoBehaviour
	{
		public Transform target;
		public float maxX;

		void LateUpdate()
		{
			if (target == null)
				return;
			Vector3 p = transform.position;
			p.x = Mathf.Min(target.position.x, maxX);
			transform.position = p;
		}
	}
}
