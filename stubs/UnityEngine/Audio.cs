// Stand-in for the Unity engine: audio clips and sources (silent).
namespace UnityEngine
{
	public class AudioClip : Object
	{
		int samples, frequency;
		public float length { get { return (float)samples / frequency; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip oneShot) { }
	}
}
