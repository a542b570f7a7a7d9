using System.Collections.Generic;
using System.Reflection;
using EduUtils.Common;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// The scenes, one public static void method per mini-game, named after its manager (the files under player/Scenes/),
/// and the helpers they share (not public, so not listed as mini-games). Root objects made by Obj stay inactive until the
/// scene method has returned and are then activated together, so each Awake sees the fields the scene set, as when
/// Unity loads a scene. Prefab roots stay inactive.
/// </summary>
public static partial class Scenes {
	static readonly List<GameObject> roots = new List<GameObject>();

	internal static void Load(MethodInfo scene) {
		roots.Clear();
		scene.Invoke(null, null);
		foreach (GameObject root in roots)
			if (root != null)
				root.SetActive(true);
		roots.Clear();
	}

	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0) {
		GameObject go = new GameObject(name);
		if (parent == null) {
			go.SetActive(false);
			roots.Add(go);
		}
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	static GameObject Prefab(string name) {
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

	static BoxCollider2D Box(GameObject go, float w, float h) {
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(w, h);
		return box;
	}

	static SpriteRenderer AddSprite(GameObject go) => go.AddComponent<SpriteRenderer>();

	static AudioClip Clip(string name) => AudioClip.Create(name, 11025, 1, 22050, false);

	/// <summary>The main camera (orthographic size 5, z -10) with EDUCam.</summary>
	static GameObject MainCamera() {
		GameObject go = Obj("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		go.AddComponent<Camera>();
		go.AddComponent<EDUCam>();
		return go;
	}

	/// <summary>A new object with an ObjectSequence over new children named childNames; it shows child 0.</summary>
	static ObjectSequence Seq(string name, Transform parent, params string[] childNames) => AddSeq(Obj(name, parent), childNames);

	/// <summary>Adds an ObjectSequence to go over new children named childNames; it shows child 0.</summary>
	static ObjectSequence AddSeq(GameObject go, params string[] childNames) => AddSeq<ObjectSequence>(go, childNames);

	/// <summary>Adds an ObjectSequence of type T to go over new children named childNames; it shows child 0.</summary>
	static T AddSeq<T>(GameObject go, params string[] childNames) where T : ObjectSequence {
		bool active = go.activeSelf;
		go.SetActive(false);
		T seq = go.AddComponent<T>();
		seq.children = new GameObject[childNames.Length];
		for (int i = 0; i < childNames.Length; i++) {
			seq.children[i] = Obj(childNames[i], go.transform);
			seq.children[i].SetActive(i == 0);
		}
		go.SetActive(active);
		return seq;
	}

	/// <summary>A new object with an ObjectSequence over new children named childNames, each with a SpriteRenderer.</summary>
	static ObjectSequence SpriteSeq(string name, Transform parent, params string[] childNames) => AddSprites(Obj(name, parent), childNames);

	/// <summary>AddSeq with a SpriteRenderer on every child.</summary>
	static ObjectSequence AddSprites(GameObject go, params string[] childNames) {
		ObjectSequence seq = AddSeq(go, childNames);
		foreach (GameObject child in seq.children)
			AddSprite(child);
		return seq;
	}

	/// <summary>A holder of prefabs that the code instantiates without activating: it stays inactive, they are active.</summary>
	static Transform Prefabs() => Prefab("Prefabs").transform;

	/// <summary>An effect prefab: a ParticleSystemCleaner over a one-second ParticleSystem.</summary>
	static ParticleSystemCleaner Effect(string name, Transform prefabs) {
		GameObject go = Obj(name, prefabs);
		Add<ParticleSystem>(go);
		return Add<ParticleSystemCleaner>(go);
	}

	/// <summary>A LifeHUD "Lives" at (x, y) with three lives life1..life3, step apart.</summary>
	static LifeHUD Lives(float x, float y, float step, Transform parent = null) {
		LifeHUD hud = Add<LifeHUD>(Obj("Lives", parent, x, y));
		hud.lifes = new GameObject[3];
		for (int i = 0; i < hud.lifes.Length; i++)
			hud.lifes[i] = Obj("life" + (i + 1), hud.transform, i * step);
		return hud;
	}

	static readonly string[] Digits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

	/// <summary>An ObjectSequenceNumberDisplay with one digit sequence per name in digitNames, 0.5 apart.</summary>
	static ObjectSequenceNumberDisplay Number(string name, Transform parent, float x, float y, params string[] digitNames) {
		ObjectSequenceNumberDisplay display = Add<ObjectSequenceNumberDisplay>(Obj(name, parent, x, y));
		display.numbers = new ObjectSequence[digitNames.Length];
		for (int i = 0; i < digitNames.Length; i++)
			display.numbers[i] = AddSeq(Obj(digitNames[i], display.transform, 0.5f * i), Digits);
		return display;
	}

	/// <summary>An object with a box collider of its size.</summary>
	static GameObject Solid(string name, Transform parent, float x, float y, float w, float h, string tag = null, bool trigger = false) {
		GameObject go = Obj(name, parent, x, y);
		Box(go, w, h).isTrigger = trigger;
		if (tag != null)
			go.tag = tag;
		return go;
	}
}
