// Stand-in for the Unity engine: Time (fixed frames of 0.02 s).
namespace UnityEngine {
	public static class Time {
		internal const float Frame = 0.02f;
		internal static double now;
		internal static int frames;

		public static float time { get { return (float)now; } }
		public static float deltaTime { get { return Frame; } }

		internal static void Advance() { frames++; now = frames * (double)Frame; }
		internal static void Reset() { now = 0; frames = 0; }
	}
}
