// Stand-in for the Unity engine: audio clips and sources (silent; a source plays for the clip's length).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		float ends = float.MinValue;

		public bool isPlaying { get { return Time.time < ends; } }

		public void Play() { ends = clip == null ? float.MinValue : loop ? float.MaxValue : Time.time + clip.length; }

		public void PlayOneShot(AudioClip oneShot) { ends = System.Math.Max(ends, Time.time + oneShot.length); }

		public void Stop() { ends = float.MinValue; }
	}
}
