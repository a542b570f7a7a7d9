/*
 * ParticleSystemEvent raises ParticleSystemDone. The cleaner takes the first ParticleSystem in its
 * object or children at Start, and on the first frame where that effect is no longer alive or is
 * missing, it raises the event once and destroys its GameObject.
 */
using UnityEngine;

namespace EduUtils.Visual
{
	public class ParticleSystemEvent : MonoBehaviour
	{
		public delegate void ParticlySystemDoneDelegate(ParticleSystemEvent target);
		public event ParticlySystemDoneDelegate ParticleSystemDone;

		protected void raiseDone()
		{
			if (ParticleSystemDone != null)
				ParticleSystemDone(this);
		}
	}

	// Reports when its effect has finished playing, then destroys its object.
	public class ParticleSystemCleaner : ParticleSystemEvent
	{
		ParticleSystem effect;
		bool done;

		void Start()
		{
			effect = GetComponentInChildren<ParticleSystem>();
		}

		void Update()
		{
			if (done || (effect != null && effect.IsAlive()))
				return;
			done = true;
			raiseDone();
			Destroy(gameObject);
		}
	}
}
