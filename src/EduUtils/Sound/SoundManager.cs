/*
 * A singleton, made on first request, that lives on its own GameObject and keeps one AudioSource
 * per channel name, adding each source on first use. addSound makes sure the channel's source
 * exists and wraps the clip and channel in a SoundClip. Playing a SoundClip goes through
 * getInstance, so after reset it builds a new manager.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.Sound
{
	// Plays clips through one AudioSource per channel.
	public class SoundManager : MonoBehaviour
	{
		static SoundManager instance;

		Dictionary<string, AudioSource> channels = new Dictionary<string, AudioSource>();

		// Drops the manager and what it registered; the next getInstance makes a fresh one.
		public static void reset()
		{
			if (instance != null)
				Destroy(instance.gameObject);
			// Cleared at once, although Destroy only takes effect at the end of the frame, so a
			// getInstance call right after reset builds a new object.
			instance = null;
		}

		public static SoundManager getInstance()
		{
			if (instance == null)
				instance = new GameObject("SoundManager").AddComponent<SoundManager>();
			return instance;
		}

		public SoundClip addSound(AudioClip clip, string channel)
		{
			source(channel);
			return new SoundClip(clip, channel);
		}

		public void Play(SoundClip clip)
		{
			// PlayOneShot lets clips on the same channel overlap instead of cutting each other
			// off.
			source(clip.channel).PlayOneShot(clip.clip);
		}

		AudioSource source(string channel)
		{
			AudioSource s;
			if (!channels.TryGetValue(channel, out s))
				s = channels[channel] = gameObject.AddComponent<AudioSource>();
			return s;
		}
	}

	public class SoundClip
	{
		internal readonly AudioClip clip;
		internal readonly string channel;

		internal SoundClip(AudioClip clip, string channel)
		{
			this.clip = clip;
			this.channel = channel;
		}

		public float Length { get { return clip.length; } }

		public void Play()
		{
			SoundManager.getInstance().Play(this);
		}
	}
}
