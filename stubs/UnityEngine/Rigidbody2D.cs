// Stand-in for the Unity engine: the 2D rigid body (moved by Physics2D.Step; rotation is not simulated).
namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType;
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1;
		internal bool moving;
		internal Vector2 moveTarget;

		public void MovePosition(Vector2 position)
		{
			moving = true;
			moveTarget = position;
		}
	}
}
