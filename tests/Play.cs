using UnityEngine;

// What the job tests share: typed commands run in order, the scene's objects looked up.
static class Play {
	public static void Run(params string[] commands) {
		foreach (string command in commands)
			PlayerSession.Execute(command);
	}

	public static T One<T>() where T : Object => Object.FindObjectsOfType<T>()[0];

	public static T Get<T>(string name) where T : Component => PlayerSession.Find(name).GetComponent<T>();
}
