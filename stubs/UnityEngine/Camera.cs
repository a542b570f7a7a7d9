// Stand-in for the Unity engine: the orthographic camera and its screen/world mapping.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 1920;
		public int pixelHeight = 1080;

		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>
		/// Unlike Unity, this stub always maps as an orthographic camera, ignores the camera's
		/// rotation, and uses a fixed pixel size in place of the real screen.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize * 2;
			return new Vector3(p.x + (position.x / pixelWidth - 0.5f) * h * aspect, p.y + (position.y / pixelHeight - 0.5f) * h, p.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize * 2;
			return new Vector3(((position.x - p.x) / (h * aspect) + 0.5f) * pixelWidth, ((position.y - p.y) / h + 0.5f) * pixelHeight, position.z - p.z);
		}
	}
}
