using EduUtils.Characters;
using EduUtils.Visual;
using UnityEngine;

/// <summary>Two scenes whose manager is not in the files, named after their main class.</summary>
public static partial class Scenes {
	/// <summary>A bar whose child "Fill End" shows its fill in the tree: bar x + 2 at 100, bar x at 0.</summary>
	static ScalingBar StandBar(string name, float y, float fill) {
		GameObject bar = Obj(name, null, -7.5f, y);
		Obj("Fill End", bar.transform, 2);
		ScalingBar scaling = Add<ScalingBar>(bar);
		scaling.precentage = fill;
		return scaling;
	}

	static void StandPickup(string name, string tag, Transform parent, float x) => Solid(name, parent, x, -2, 0.5f, 0.5f, tag, true);

	/// <summary>
	/// Patrocle flies along y = -2 between x = -8 and 8 (arrow keys; Space throws). Left of him two lasers with a magnet
	/// between them, right of him an energy pickup and two magnets. Life 100 (a laser takes 50), energy 50 (a throw takes
	/// 25, a pickup gives 50), three empty magnet slots top right.
	/// </summary>
	public static void EnergyElementsManager() {
		MainCamera();
		GameObject patrocle = Obj("Patrocle", null, 0, -2);
		Box(patrocle, 1.5f, 1.5f);
		Add<Rigidbody2D>(patrocle).bodyType = RigidbodyType2D.Kinematic;
		PatrocleFlyController fly = Add<PatrocleFlyController>(patrocle);
		fly.Mover = Add<ArrowKeyMover>(patrocle);
		fly.sprite = AddSprite(patrocle);
		Transform field = Obj("Sky").transform;
		StandPickup("Laser 1", "laser", field, -2.5f);
		StandPickup("Magnet 3", "magnet", field, -5);
		StandPickup("Laser 2", "laser", field, -7);
		StandPickup("Energy", "energy", field, 2.5f);
		StandPickup("Magnet 1", "magnet", field, 4);
		StandPickup("Magnet 2", "magnet", field, 7.5f);
		EnergyElementsManager m = Add<EnergyElementsManager>(Obj("Energy Elements"));
		m.Patrocle = fly;
		m.LifeBar = StandBar("Life Bar", 4.3f, 100);
		m.EnergyBar = StandBar("Energy Bar", 3.6f, 50);
		m.Magnets = new Transform[3];
		Transform slots = Obj("Magnet Slots").transform;
		for (int i = 0; i < m.Magnets.Length; i++) {
			m.Magnets[i] = Obj("Magnet Slot " + (i + 1), slots, 4.5f + i, 4).transform;
			Box(m.Magnets[i].gameObject, 0.8f, 0.8f);
			m.Magnets[i].gameObject.SetActive(false);
		}
		m.lifeDecreaseIndex = 50;
		m.energyDecreaseIndex = 25;
		m.energyIncreaseIndex = 50;
	}

	/// <summary>
	/// A level along y = -1: the tailor (arrow keys walk and turn, Space swats) starts at x 0; a fly between x 3 and 6,
	/// bees at 10 and 13, a piranha leaping out of the water at 17, three breads and the castle door (closed) at 22. The camera
	/// follows the tailor up to x 0 until the level sets its limit (20).
	/// </summary>
	public static void TailorBodyController() {
		GameObject camera = MainCamera();
		Transform prefabs = Prefabs();
		ParticleSystemCleaner poof = Effect("Poof", prefabs);
		GameObject tailorObject = Obj("Tailor", null, 0, -1);
		tailorObject.tag = "Player";
		Box(tailorObject, 1, 2);
		ArrowKeyMover walk = Add<ArrowKeyMover>(tailorObject);
		walk.maxX = 24;
		TailorBodyController tailor = Add<TailorBodyController>(tailorObject);
		FollowerCam follow = Add<FollowerCam>(camera);
		follow.target = tailorObject.transform;

		Transform level = Obj("Level").transform;
		FlyController fly = Add<FlyController>(Obj("Fly", level, 3, -0.5f));
		fly.taylor = tailor;
		fly.poofFX = poof;
		fly.point_A = Obj("Point A", level, 3, -0.5f).transform;
		fly.point_B = Obj("Point B", level, 6, -0.5f).transform;
		fly.flyDuration = 2;
		for (int i = 0; i < 2; i++) {
			HoneyBeeAction bee = Add<HoneyBeeAction>(Obj("Bee " + (i + 1), level, 10 + 3 * i, -0.5f));
			bee.taylor = tailor;
			bee.poofFX = poof;
			bee.minDistance = 1.5f;
		}
		GameObject water = Obj("Water", level, 17, -3);
		water.tag = "wather";
		Box(water, 3, 1).isTrigger = true;
		GameObject piranha = Seq("Piranha", level, "Leaping", "Falling").gameObject;
		piranha.transform.localPosition = new Vector3(17, -7);
		Box(piranha, 0.8f, 0.8f);
		Add<Rigidbody2D>(piranha).bodyType = RigidbodyType2D.Kinematic;
		PiranhaController fish = Add<PiranhaController>(piranha);
		fish.moveTime = 1;
		fish.WatherFX = Effect("Splash", prefabs);

		LevelElementsManager manager = Add<LevelElementsManager>(level.gameObject);
		manager.Breads = new GameObject[3];
		for (int i = 0; i < manager.Breads.Length; i++) {
			manager.Breads[i] = Obj("Bread " + (i + 1), level, 7 + 5 * i, -1);
			manager.Breads[i].tag = "bread";
		}
		manager.CastleDoor = Seq("Castle Door", level, "Open Door", "Closed Door");
		manager.CastleDoor.transform.localPosition = new Vector3(22, -1);
		manager.CastleDoor.setCurrentChildIndex(1);
		manager.ResetPoints = new[] { Obj("Reset Point", level, 0, -1).transform };
		manager.cam = follow;
		manager.levelMax_X = 20;
	}
}
