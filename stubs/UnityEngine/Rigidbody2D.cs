// Stand-in for the Unity engine: the 2D rigid body (moved by Physics2D.Step; rotation is not simulated).
namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType;
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1;
		public float mass = 1;
		internal bool moving;
		internal Vector2 moveTarget;

		public void MovePosition(Vector2 position)
		{
			moving = true;
			moveTarget = position;
		}

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			float k = (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1) / mass;
			velocity = new Vector2(velocity.x + force.x * k, velocity.y + force.y * k);
		}
	}
}
