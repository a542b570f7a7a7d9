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
		public struct MainModule
		{
			internal ParticleSystem system;
			public float duration { get { return system.duration; } set { system.duration = value; } }
		}

		[SerializeField] float duration = 1;
		float started = Time.time;
		bool stopped;

		public MainModule main { get { return new MainModule { system = this }; } }

		public bool isPlaying { get { return !stopped && Time.time < started + duration; } }

		public bool IsAlive(bool withChildren = true) { return isPlaying; }

		public void Play()
		{
			started = Time.time;
			stopped = false;
		}

		public void Stop() { stopped = true; }
	}
}
