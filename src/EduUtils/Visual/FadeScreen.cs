/*
 * Builds a black sprite scaled to the main orthographic camera's view and runs a fade coroutine on
 * it, raising FadeEvent at each state change. Only one fade runs at a time: starting another stops
 * the current one, which then never reports INVISIBLE.
 */
using System.Collections;
using UnityEngine;

namespace EduUtils.Visual.FadeScreen
{
	public enum FadeState { INVISIBLE, IN_TRANSITION, VISIBLE }

	// A full-screen cover that fades in and out.
	public class FadeScreen : MonoBehaviour
	{
		public delegate void FadeDeleage(FadeScreen target, FadeState state);
		public event FadeDeleage FadeEvent;

		SpriteRenderer cover;
		IEnumerator running;

		public static FadeScreen CreateFadeScreen(FadeState initial, string sortingLayer)
		{
			GameObject go = new GameObject("FadeScreen");
			Camera cam = Camera.main;
			if (cam != null) {
				Vector3 p = cam.transform.position;
				go.transform.position = new Vector3(p.x, p.y, 0);
				float h = cam.orthographicSize * 2;
				// An orthographic view is 2 * orthographicSize units high and that times aspect
				// wide; for example, size 5 at 16:9 gives about 17.78 by 10.
				go.transform.localScale = new Vector3(h * cam.aspect, h, 1);
			}
			SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
			sr.sortingLayerName = sortingLayer;
			// Highest order within its sorting layer, so it draws over the layer's other sprites.
			sr.sortingOrder = short.MaxValue;
			sr.color = new Color(0, 0, 0, initial == FadeState.VISIBLE ? 1 : 0);
			FadeScreen fs = go.AddComponent<FadeScreen>();
			fs.cover = sr;
			return fs;
		}

		// Covers the screen in fillRate seconds, stays delayTime, then clears in fillRate seconds.
		public void FadeInOut(float delayTime, float fillRate)
		{
			if (running != null)
				StopCoroutine(running);
			running = fadeInOut(delayTime, fillRate);
			StartCoroutine(running);
		}

		IEnumerator fadeInOut(float delayTime, float fillRate)
		{
			raise(FadeState.IN_TRANSITION);
			Color c = cover.color;
			while (c.a < 1) {
				yield return null;
				// Alpha grows by deltaTime / fillRate each frame, so going from 0 to 1 takes about
				// fillRate seconds (0.5 gives half a second). A fillRate of 0 gives infinity,
				// which is clamped to 1, so the fade ends in one frame.
				c.a = Mathf.Min(1, c.a + Time.deltaTime / fillRate);
				cover.color = c;
			}
			raise(FadeState.VISIBLE);
			yield return new WaitForSeconds(delayTime);
			while (c.a > 0) {
				yield return null;
				c.a = Mathf.Max(0, c.a - Time.deltaTime / fillRate);
				cover.color = c;
			}
			// Cleared before INVISIBLE is raised, so a handler that calls FadeInOut does not stop
			// this coroutine as it finishes.
			running = null;
			raise(FadeState.INVISIBLE);
		}

		void raise(FadeState state)
		{
			if (FadeEvent != null)
				FadeEvent(this, state);
		}
	}
}
