/*
 * Runs a mini-game headlessly and drives it by text. Start resets EngineDriver, the shared Lines
 * and Result, seeds Unity's random generator and sends engine log messages through Print. It then
 * passes the chosen Scenes method to Scenes.Load and steps three frames. Execute turns one command
 * into mouse, key and time steps on EngineDriver, or prints the active object tree. Every output
 * goes through Print, and Collect returns only the lines one call added, turning any exception
 * into an "error:" line. All state is static, so there is one session at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

/// <summary>Runs one mini-game: loads its scene, then executes typed commands (DESIGN §6). Tests use it directly.</summary>
public static class PlayerSession {
	/// <summary>Every line printed since Start.</summary>
	public static readonly List<string> Lines = new List<string>();
	/// <summary>The last die result since Start (1 won, 0 lost), null if none.</summary>
	public static int? Result { get; private set; }

	/// <summary>
	/// Set after the first Start so the GameEnded handler is subscribed once; without it every
	/// restart would add another handler and print each game-over line repeatedly.
	/// </summary>
	static bool listening;
	/// <summary>
	/// The invariant culture keeps printed times and positions, and parsed numbers, in dot-decimal
	/// form whatever the machine locale.
	/// </summary>
	static readonly CultureInfo inv = CultureInfo.InvariantCulture;

	/// <summary>The mini-games: the public static void methods of Scenes without parameters, sorted.</summary>
	public static IEnumerable<string> MiniGames => typeof(Scenes).GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
		.Where(m => m.ReturnType == typeof(void) && m.GetParameters().Length == 0).Select(m => m.Name).OrderBy(n => n, StringComparer.Ordinal);

	/// <summary>Loads the mini-game's scene and runs its first frames; returns the lines printed meanwhile.</summary>
	public static List<string> Start(string miniGame, int seed = 1) {
		// Only names listed by MiniGames resolve, so a Scenes method that takes parameters or
		// returns a value cannot be started.
		MethodInfo scene = MiniGames.Contains(miniGame) ? typeof(Scenes).GetMethod(miniGame) : null;
		if (scene == null)
			throw new ArgumentException("no mini-game named " + miniGame);
		EngineDriver.Clear();
		Lines.Clear();
		Result = null;
		UnityEngine.Random.InitState(seed);
		// Prefixes each log message with the game time, six wide with two decimals: at 1.5 s a
		// message reads "[  1.50] ...".
		EngineDriver.LogHandler = m => Print(string.Format(inv, "[{0,6:0.00}] {1}", Time.time, m));
		if (!listening) {
			MainGameScript.GameEnded += r => { Result = r; Print(r == 1 ? "game over: won" : "game over: lost"); };
			listening = true;
		}
		return Collect(() => { Scenes.Load(scene); Frames(3); });
	}

	/// <summary>Runs one command line; returns (and prints) the lines it produced.</summary>
	public static List<string> Execute(string commandLine) => Collect(() => Run(commandLine.Trim()));

	/// <summary>The first active object, in tree order, named nameOrPath or matching the path `parent/child`.</summary>
	public static GameObject Find(string nameOrPath) {
		// A path is matched from its last segment upwards, so it need not start at a root:
		// "Shells/Shell 1" finds a Shell 1 whose parent is Shells, and a bare name matches at any
		// depth.
		string[] path = nameOrPath.Split('/');
		return Tree(null).Select(t => t.go).FirstOrDefault(go => Matches(go.transform, path, path.Length - 1));
	}

	static bool Matches(Transform t, string[] path, int i) =>
		t != null && t.name == path[i] && (i == 0 || Matches(t.parent, path, i - 1));

	/// <summary>The active objects from the roots (or below one object), depth first, with their depth.</summary>
	static IEnumerable<(GameObject go, int depth)> Tree(GameObject from) {
		// Roots and children are pushed in reverse so they pop in their own order, giving a
		// pre-order walk; inactive children are skipped with their subtrees, but a given start
		// object is yielded even if inactive.
		var stack = new Stack<(Transform, int)>();
		var roots = from != null ? new[] { from } : EngineDriver.RootObjects.Where(g => g != null && g.activeSelf).ToArray();
		for (int i = roots.Length - 1; i >= 0; i--)
			stack.Push((roots[i].transform, 0));
		while (stack.Count > 0) {
			var (t, depth) = stack.Pop();
			yield return (t.gameObject, depth);
			for (int i = t.childCount - 1; i >= 0; i--)
				if (t.GetChild(i).gameObject.activeSelf)
					stack.Push((t.GetChild(i), depth + 1));
		}
	}

	static void Print(string line) {
		Lines.Add(line);
		Console.WriteLine(line);
	}

	static List<string> Collect(Action run) {
		int start = Lines.Count;
		try {
			run();
		} catch (Exception e) {
			// Methods invoked by reflection wrap the real exception, so the loop unwraps to the
			// innermost one and the error line names it.
			while (e is TargetInvocationException && e.InnerException != null)
				e = e.InnerException;
			Print("error: " + e.GetType().Name + ": " + e.Message);
		}
		return Lines.GetRange(start, Lines.Count - start);
	}

	static void Frames(int n) {
		for (int i = 0; i < n; i++)
			EngineDriver.Step();
	}

	static void Run(string line) {
		if (line.Length == 0 || line == "quit")
			return;
		// A null separator splits on any whitespace; rest keeps the text after the command with
		// its inner spaces, so "click Shell 1" points at "Shell 1".
		string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string rest = line.Substring(words[0].Length).Trim();
		switch (words[0]) {
		case "click":
			if (PointAt(rest)) {
				EngineDriver.SetMouseButton(0, true);
				EngineDriver.Step();
				EngineDriver.SetMouseButton(0, false);
				Frames(5);
			}
			break;
		case "press":
			if (PointAt(rest)) {
				EngineDriver.SetMouseButton(0, true);
				Frames(3);
			}
			break;
		case "release":
			EngineDriver.SetMouseButton(0, false);
			Frames(3);
			break;
		case "drag":
			// The last two words are the target world x and y, and the words between are the name:
			// "drag Shell 1 4 -2" drags "Shell 1" to (4, -2).
			if (words.Length < 4 || !Number(words[words.Length - 2], out float dx) || !Number(words[words.Length - 1], out float dy)) {
				Print("usage: drag NAME X Y");
				break;
			}
			if (PointAt(string.Join(" ", words, 1, words.Length - 3))) {
				EngineDriver.SetMouseButton(0, true);
				EngineDriver.Step();
				Vector3 from = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// Moves in ten equal steps from the world point under the pointer, one frame each;
				// from x 0 towards dx 5 the pointer visits x 0.5, 1.0, ... 5.0.
				for (int i = 1; i <= 10; i++) {
					EngineDriver.SetMousePosition(Screen(new Vector3(from.x + (dx - from.x) * i / 10, from.y + (dy - from.y) * i / 10, 0)));
					EngineDriver.Step();
				}
				EngineDriver.SetMouseButton(0, false);
				Frames(5);
			}
			break;
		case "point":
			if (words.Length != 3 || !Number(words[1], out float px) || !Number(words[2], out float py)) {
				Print("usage: point X Y");
				break;
			}
			EngineDriver.SetMousePosition(Screen(new Vector3(px, py, 0)));
			EngineDriver.Step();
			break;
		case "key":
		case "hold":
			float seconds = 0;
			if (words.Length != (words[0] == "key" ? 2 : 3) || (words[0] == "hold" && !Number(words[2], out seconds))) {
				Print(words[0] == "key" ? "usage: key KEY" : "usage: hold KEY SECONDS");
				break;
			}
			// Enum.TryParse also accepts numeric text as an enum value, so digit-only names are
			// refused; letter names match ignoring case.
			if (!Enum.TryParse(words[1], true, out KeyCode key) || int.TryParse(words[1], out _)) {
				Print("no key named " + words[1]);
				break;
			}
			EngineDriver.SetKey(key, true);
			if (seconds > 0)
				EngineDriver.Run(seconds);
			else
				EngineDriver.Step();
			EngineDriver.SetKey(key, false);
			Frames(3);
			break;
		case "wait":
			if (words.Length != 2 || !Number(words[1], out float wait)) {
				Print("usage: wait SECONDS");
				break;
			}
			EngineDriver.Run(wait);
			break;
		case "show":
			GameObject top = rest.Length > 0 ? Find(rest) : null;
			if (rest.Length > 0 && top == null) {
				Print("no object named " + rest);
				break;
			}
			foreach (var (go, depth) in Tree(top))
				Print(new string(' ', 2 * depth) + Describe(go, depth == 0));
			break;
		default:
			Print("unknown command: " + words[0]);
			break;
		}
	}

	/// <summary>name (x, y) — the position left out when it is its parent's — the shown child, animator state, alpha.</summary>
	static string Describe(GameObject go, bool top) {
		string s = go.name, at = Position(go.transform);
		// Positions are compared as formatted strings, so a child at the same two-decimal position
		// as its parent omits it; the top line always shows it.
		if (top || at != Position(go.transform.parent))
			s += " " + at;
		ObjectSequence seq = go.GetComponent<ObjectSequence>();
		if (seq != null)
			s += " shows " + seq.CurrentChildIndex;
		Animator animator = go.GetComponent<Animator>();
		if (animator != null && EngineDriver.AnimatorState(animator) != null)
			s += " " + EngineDriver.AnimatorState(animator);
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.color.a < 1)
			s += string.Format(inv, " alpha {0:0.00}", sprite.color.a);
		return s;
	}

	static string Position(Transform t) => t == null ? null : string.Format(inv, "({0:0.00}, {1:0.00})", t.position.x, t.position.y);

	/// <summary>Moves the pointer onto the centre of the object's collider (or of the first one below it) and runs a frame.</summary>
	static bool PointAt(string name) {
		GameObject go = name.Length > 0 ? Find(name) : null;
		if (go == null) {
			Print(name.Length > 0 ? "no object named " + name : "a name is missing");
			return false;
		}
		// GetComponentInChildren also checks the object itself; without any 2D collider the
		// pointer goes to the transform position. The frame stepped afterwards gives the move its
		// own frame before callers change the button.
		Collider2D collider = go.GetComponentInChildren<Collider2D>();
		EngineDriver.SetMousePosition(Screen(collider != null ? collider.bounds.center : go.transform.position));
		EngineDriver.Step();
		return true;
	}

	static Vector3 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

	static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, inv, out value);
}
