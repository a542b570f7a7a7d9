using UnityEngine;

namespace EduUtils.Common
{
	// Sits on the main camera.
	public class EDUCam : MonoBehaviour
	{
		public static EDUCam Instance;

		public Camera attachedCamera;

		// Screen position of the pointer.
		public Vector3 mousePosition { get { return Input.mousePosition; } }

		void Awake()
		{
			Instance = this;
			attachedCamera = GetComponent<Camera>();
		}
	}
}
