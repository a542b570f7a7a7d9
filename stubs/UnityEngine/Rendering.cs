// Stand-in for the Unity engine: renderers and sprites (state only, nothing is drawn).
namespace UnityEngine
{
	/// <summary>
	/// Empty: none of Unity's Sprite members exist here.
	/// </summary>
	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Component
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Color color = Color.white;
		public Vector2 size = new Vector2(1, 1);
		public Sprite sprite;
	}

	public class LineRenderer : Component
	{
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float startWidth = 1;
		Vector3[] positions = new Vector3[2];

		public int positionCount
		{
			get { return positions.Length; }
			set { System.Array.Resize(ref positions, value); }
		}

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		public void SetPositions(Vector3[] newPositions)
		{
			for (int i = 0; i < newPositions.Length && i < positions.Length; i++) positions[i] = newPositions[i];
		}
	}
}
