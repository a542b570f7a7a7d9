// Stand-in for the Unity engine: Random (a reseedable System.Random).
namespace UnityEngine {
	public static class Random {
		internal const int DefaultSeed = 1;
		static System.Random rng = new System.Random(DefaultSeed);

		/// <summary>
		/// A seed yields other numbers than Unity's generator would give for it.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }

		static float value { get { return (float)(rng.Next(0, (1 << 24) + 1) / (double)(1 << 24)); } }

		public static int Range(int min, int max) {
			if (min < max) return min + rng.Next(max - min);
			return min == max ? min : min - rng.Next(min - max);
		}

		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
