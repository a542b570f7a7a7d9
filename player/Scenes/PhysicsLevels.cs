using EduUtils.Visual;
using UnityEngine;

/// <summary>The physics levels. Prefabs that the code instantiates without activating them are active children
/// of an inactive holder, as prefab assets are active but outside the scene. What is only clicked has a trigger, so
/// nothing lands on it.</summary>
public static partial class Scenes {
	/// <summary>Gulliver on a floor at y -3. Level 1: push the box onto the button (it opens the door), teleport over the
	/// pit, exit. Level 2: pass the laser while it is off, push the box onto the button (it runs the crane), the crane drops
	/// the bomb on the trash wall, exit.</summary>
	public static void GuliverPuzzleGame() {
		GameObject camera = MainCamera();
		Transform cam = camera.transform, prefabs = Prefabs();
		FollowerCam follower = Add<FollowerCam>(camera);
		GuliverPuzzleGame game = Add<GuliverPuzzleGame>(Obj("GuliverPuzzleGame"));
		game.cam = camera.GetComponent<Camera>();
		game.GoodFX = Clip("good");
		game.badFX = Clip("bad");
		game.lifeHud = Lives(-7, 4, 0.8f, cam);
		game.Arrows = new[] { Obj("left_arrow", cam, -7.5f, -4).transform, Obj("right_arrow", cam, -5.5f, -4).transform };
		foreach (Transform arrow in game.Arrows)
			Box(arrow.gameObject, 1.5f, 1).isTrigger = true;
		game.ReloadBtn = Solid("ReloadButton", cam, 8, 4, 1, 1, trigger: true).transform;
		game.frame = Obj("MinimapFrame", cam, 6, 3.5f);
		game.minimap = Seq("Minimap", cam, "minimap_level1", "minimap_level2");
		game.minimap.transform.localPosition = new Vector3(6, 3.5f, 1);
		game.minimap.transform.localScale = Vector3.one / 4;
		Box(game.minimap.gameObject, 4, 3).isTrigger = true;
		ParticleSystemCleaner electrocution = Effect("ElectrocutionFX", prefabs), explosion = Effect("ExplosionFX", prefabs);
		game.Levels = new LevelActionActivity[2];
		for (int l = 0; l < game.Levels.Length; l++) {
			LevelActionActivity level = Add<LevelActionActivity>(Obj("Level" + (l + 1), prefabs));
			Transform lv = level.transform;
			level.cam = follower;
			level.maxFollow_Index = 6;
			level.Cranes = new CraneTransformActivity[0];
			GameObject g = Solid("Guliver", lv, -7, -2.5f, 0.8f, 1, "Player");
			Add<Rigidbody2D>(g);
			Add<Animator>(g);
			AddSprite(g);
			level.guliver = Add<GuliverController>(g);
			level.guliver.canMove = true;
			level.guliver.moveSpeed = 5;
			level.guliver.minY = -6;
			level.guliver.electrocutionFX = electrocution;
			level.guliver.LeftArrow = game.Arrows[0];
			level.guliver.RightArrow = game.Arrows[1];
			GameObject box = Solid("Box", lv, -4, -2.5f, 1, 1, "box");
			Add<Rigidbody2D>(box);
			AddSprite(box);
			ButtonActionController button = Add<ButtonActionController>(AddSeq(Solid("Button", lv, l == 0 ? -1 : 4, -2.9f, 1, 0.2f, trigger: true), "button_up", "button_down").gameObject);
			Solid("Exit", lv, 14, -2, 1, 2, "exit", true);
			if (l == 0) {
				Solid("Ground", lv, -3, -3.5f, 13, 1);
				Solid("Ground", lv, 11, -3.5f, 11, 1);
				TeleportDoor door = Add<TeleportDoor>(Solid("TeleportDoor", lv, 2, -2, 1.5f, 2, "teleport", true));
				door.SecondDoor = Obj("TeleportExit", lv, 7, -2.5f).transform;
				door.tpButton = Solid("TeleportButton", lv, 2, 0, 1, 1, trigger: true);
				AddSprite(door.tpButton);
				DoorController gate = Add<DoorController>(Obj("DoorFrame", lv, 10, 0.907f));
				gate.Door = Solid("Door", gate.transform, 0, -2.407f, 1, 3).transform;
				gate.ScreenNumber = Seq("DoorNumber", gate.transform, "0", "1", "2", "3", "4", "5");
				gate.DoorNumberChildIndex = 5;
				gate.decreaseNumberRate = 1;
				button.ActivableTargets.Add(gate);
			} else {
				Solid("Ground", lv, 5, -3.5f, 28, 1);
				LaserActivity laser = Add<LaserActivity>(Solid("Laser", lv, -2, -1, 0.6f, 4, "laser", true));
				laser.children = new[] { Obj("laser_off", laser.transform), Obj("laser_on", laser.transform) };
				laser.colorSwitchRate = 1.5f;
				Solid("TrashWall", lv, 12, -1.5f, 1, 3, "trash");
				CraneTransformActivity crane = Add<CraneTransformActivity>(Solid("Crane", Obj("CraneRail", lv, 0, 5).transform, 8, 3.3236f, 1, 1, trigger: true));
				crane.right = Obj("CraneRight", lv, 8, 5).transform;
				crane.left = Obj("CraneLeft", lv, 12, 5).transform;
				crane.point = Obj("Point", crane.transform).transform;
				crane.CraneHands = new[] { Obj("hand_left", crane.transform, -0.3f).transform, Obj("hand_right", crane.transform, 0.3f).transform };
				crane.moveDuration = 1;
				BombDestroyCounter bomb = Add<BombDestroyCounter>(Solid("Bomb", lv, 8, 0, 1, 1, trigger: true));
				bomb.rb = Add<Rigidbody2D>(bomb.gameObject);
				bomb.rb.gravityScale = 0;
				bomb.Crane = crane;
				bomb.BombNumber = Seq("BombNumber", bomb.transform, "0", "1", "2", "3");
				bomb.BombNumber.gameObject.SetActive(false);
				bomb.Bomb_timer = 3;
				bomb.bombRadius = 3;
				bomb.explodeFx = explosion;
				crane.Bombs = new[] { bomb };
				level.Cranes = new[] { crane };
				button.ActivableTargets.Add(crane);
			}
			game.Levels[l] = level;
		}
	}

	/// <summary>A 9x9 panel of walls with Degetica on its floor. Level 1: turn it clockwise (hand_left), walk right over the
	/// star to the exit. Level 2: turn it counter-clockwise (hand_right), walk left over both stars (one counts down from 9)
	/// to the exit.</summary>
	public static void RotateProperMain() {
		MainCamera();
		Transform prefabs = Prefabs();
		RotateProperMain main = Add<RotateProperMain>(Obj("RotateProperMain"));
		main.GoodFX = Clip("good");
		main.ClickFX = Clip("click");
		main.ReloadButton = Solid("ReloadButton", null, 8, 4, 1, 1, trigger: true).transform;
		// Per level: the exit's x, y, then x, y, countdown (0 for none) of each star, in the panel's coordinates before it turns.
		float[][] levels = { new[] { 3.25f, 3.2f, 3.3f, 1, 0 }, new[] { -3.25f, 3.2f, -3.3f, 1, 9, -3.3f, -1, 0 } };
		main.Levels = new LevelManager[levels.Length];
		for (int l = 0; l < levels.Length; l++) {
			LevelManager level = Add<LevelManager>(Obj("Level" + (l + 1), prefabs));
			Transform lv = level.transform, panel = Obj("Panel", lv).transform;
			level.main = main;
			level.needToCollectAll = true;
			level.ToCollect = Number("ToCollect", lv, 7, 2, "digit1", "digit2");
			level.Collected = Number("Collected", lv, 7, 1, "digit1", "digit2");
			Solid("Floor", panel, 0, -4.25f, 9, 0.5f, "wall");
			Solid("Ceiling", panel, 0, 4.25f, 9, 0.5f, "wall");
			Solid("LeftWall", panel, -4.25f, 0, 0.5f, 9, "wall");
			Solid("RightWall", panel, 4.25f, 0, 0.5f, 9, "wall");
			GameObject d = Solid("Degetica", panel, 0, -3.5f, 0.8f, 1);
			DegeticaController degetica = level.Degetica = Add<DegeticaController>(d);
			degetica.coll = d.GetComponent<BoxCollider2D>();
			degetica.degeticaRb = Add<Rigidbody2D>(d);
			Add<Animator>(d);
			degetica.Feet = Obj("Feet", d.transform, 0, -0.5f).transform;
			degetica.moveSpeed = 4;
			degetica.LeftArrow = Solid("left_arrow", lv, -7.5f, -4, 1.5f, 1, trigger: true).transform;
			degetica.RightArrow = Solid("right_arrow", lv, -5.5f, -4, 1.5f, 1, trigger: true).transform;
			float[] layout = levels[l];
			level.ExitWall = Solid("ExitWall", panel, layout[0], layout[1], 1, 1).transform;
			level.ExitTransform = Solid("Exit", panel, layout[0], layout[1], 1, 1, trigger: true).transform;
			level.Stars = new StarsEventController[layout.Length / 3];
			for (int s = 0; s < level.Stars.Length; s++) {
				StarsEventController star = level.Stars[s] = Add<StarsEventController>(AddSeq(Solid("Star" + (s + 1), panel, layout[2 + 3 * s], layout[3 + 3 * s],
					0.6f, 0.6f, trigger: true), Digits).gameObject);
				star.GetComponent<ObjectSequence>().setCurrentChildIndex((int)layout[4 + 3 * s]);
				star.displayNumber = layout[4 + 3 * s] > 0;
				star.Degetica = d.transform;
			}
			level.toCollectIndex = level.Stars.Length;
			PanelRotController rot = level.Rot = Add<PanelRotController>(Obj("PanelRot", lv));
			rot.Degetica = degetica;
			rot.Level = level;
			rot.Panel = panel;
			rot.Arrows = new[] { degetica.LeftArrow, degetica.RightArrow };
			rot.Buttons = new[] { Solid("hand_left", lv, -6.5f, 0, 1.5f, 1.5f, trigger: true), Solid("hand_right", lv, 6.5f, 0, 1.5f, 1.5f, trigger: true) };
			main.Levels[l] = level;
		}
	}

	/// <summary>Choose the dog (patrocle) or the cat (motan); they stand on a floor at y -3 and throw cheese at each other.
	/// The player's arrow rocks between 30 and 60 degrees, the first click stops it and starts the speed bar, the second
	/// throws (a lower bar throws harder). The rival loses 50 a hit, the player 34. Two arenas, 12 and 10 apart.</summary>
	public static void CatDogBattle() {
		MainCamera();
		Transform prefabs = Prefabs();
		CatDogBattle game = Add<CatDogBattle>(Obj("CatDogBattle"));
		game.GoodFX = Clip("good");
		game.BadFX = Clip("bad");
		game.SwishFX = Clip("swish");
		game.selector = Add<BattleCharacterSelector>(Obj("Selector"));
		game.selector.Characters = new[] { Solid("patrocle_choice", game.selector.transform, -3, 0, 2, 2).transform,
			Solid("motan_choice", game.selector.transform, 3, 0, 2, 2).transform };
		GameObject cheese = Solid("Cheese", prefabs, 0, 0, 0.4f, 0.4f);
		Add<Rigidbody2D>(cheese);
		Add<CheesePrefab>(cheese);
		game.Levels = new BattleLevelManager[2];
		for (int l = 0; l < game.Levels.Length; l++) {
			BattleLevelManager level = Add<BattleLevelManager>(Obj("Arena" + (l + 1), prefabs));
			Solid("Floor", level.transform, 0, -3.5f, 40, 1);
			PlayerBattleActionController[] sides = new PlayerBattleActionController[2];
			for (int s = 0; s < sides.Length; s++) {
				int dir = s == 0 ? 1 : -1;
				GameObject animal = Solid(s == 0 ? "patrocle" : "motan", level.transform, -dir * (6 - l), -1.75f, 1.5f, 2.5f, s == 0 ? "dog" : "cat", true);
				PlayerBattleActionController side = sides[s] = Add<PlayerBattleActionController>(animal);
				side.charAnim = Add<Animator>(animal);
				side.CheesePrefab = cheese.transform;
				side.SpawnPoint = Obj("SpawnPoint", animal.transform, dir * 1.3f, 1).transform;
				side.arrow = Add<ArrowMovement>(Obj("Arrow", animal.transform, dir * 1.3f, 1));
				side.arrow.MinBottom = dir * 30;
				side.arrow.MaxTop = dir * 60;
				side.arrow.rotDuration = 1;
				side.arrow.gameObject.SetActive(false);
				side.TargetDirection = Obj("TargetDirection", side.arrow.transform, dir).transform;
				side.lifeBar = Add<ScalingBar>(Obj("life_bar", Obj("LifeBarFrame", animal.transform, 0, 2).transform));
				side.speedBar = Add<ScalingBar>(Obj("speed_bar", Obj("SpeedBarFrame", animal.transform, 0, 2.5f).transform));
				side.speedBar.transform.parent.gameObject.SetActive(false);
				side.scaleDuration = 1;
				side.lifeDecreaseIndex = 34;
				side.damage = 16;
				side.threwForce = 16;
				side.jPower = 3;
				side.noActionDelay = 3;
			}
			(level.Dog, level.Cat) = (sides[0], sides[1]);
			for (int s = 0; s < sides.Length; s++)
				sides[s].RivalHeadPosition = Obj("Head", sides[1 - s].transform, 0, 1).transform;
			game.Levels[l] = level;
		}
	}
}
