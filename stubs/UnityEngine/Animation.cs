// Stand-in for the Unity engine: Animator (records the state played) and ParticleSystem (plays for a duration, then is done).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal string currentState;

		public void Play(string stateName) { currentState = stateName; }

		public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
	}

	public class ParticleSystem : Component
	{
		[SerializeField] float duration = 1;
		float started = Time.time;

		public bool IsAlive() { return Time.time < started + duration; }
	}
}
