// Stand-in for the Unity engine: Debug and Application.
using System;

namespace UnityEngine {
	public static class Debug {
		public static void Log(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }
		/// <summary>
		/// Does nothing in this stub; in Unity it pauses the Editor.
		/// </summary>
		public static void Break() { }

		internal static void Write(object message) {
			string s = message == null ? "Null" : message.ToString();
			Action<string> h = EngineDriver.LogHandler;
			if (h != null) h(s);
			else Console.WriteLine(s);
		}

		internal static string Describe(Exception e) {
			string at = "";
			if (e.StackTrace != null) {
				string first = e.StackTrace.Split('\n')[0].Trim();
				int i = first.IndexOf(" in ", StringComparison.Ordinal);
				at = "\n  " + (i > 0 ? first.Substring(0, i) : first);
			}
			return e.GetType().Name + ": " + e.Message + at;
		}
	}

	public static class Application {
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
	}
}
