using EduUtils.Characters;
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
	/// <summary>
	/// The sea floor line y = -2: Patrocle (kinematic body, the only one, so only his colliders meet shells and fish) swims
	/// along it between x = -8 and 8 past three shells; three map pieces to reveal; fish every 2.5 s cross the screen through
	/// its centre; on-screen arrows at the bottom corners; three lives.
	/// </summary>
	public static void ShellMainAction() {
		MainCamera();
		Transform prefabs = Prefabs();
		GameObject patrocle = Obj("Patrocle", null, -3, -2);
		Box(patrocle, 1.6f, 1.6f);
		Add<Rigidbody2D>(patrocle).bodyType = RigidbodyType2D.Kinematic;
		ArrowKeyMover mover = Add<ArrowKeyMover>(patrocle);
		mover.leftArrow = Obj("Left Arrow", null, -7.5f, -4).transform;
		mover.rightArrow = Obj("Right Arrow", null, 7.5f, -4).transform;
		Box(mover.leftArrow.gameObject, 1.5f, 1.5f);
		Box(mover.rightArrow.gameObject, 1.5f, 1.5f);
		UnderwaterPatrocle player = Add<UnderwaterPatrocle>(patrocle);
		player.ArrowMainMover = mover;
		player.playerAnim = Add<Animator>(patrocle);
		player.child = Obj("Swim Collider", patrocle.transform);
		Box(player.child, 2, 1.2f);
		player.child.SetActive(false);

		GameObject fish = Obj("Fish", prefabs);
		ObjectSequence fishKinds = AddSeq(fish, "Blue Fish", "Jellyfish");
		foreach (GameObject kind in fishKinds.children)
			Box(kind, 1.4f, 0.8f).isTrigger = true;
		UnderwaterEnemySpawner spawner = Add<UnderwaterEnemySpawner>(Obj("Fish Spawner"));
		spawner.Patrocle = player;
		spawner.EnemyPrefab = fishKinds;
		spawner.spawnRate = 2.5f;

		ShellMainAction game = Add<ShellMainAction>(Obj("Shell Game"));
		game.lifeHud = Lives(-7, 4.3f, 0.8f);
		game.GoodFX = Clip("Good Sound");
		game.BadFX = Clip("Bad Sound");
		game.starsFX = Effect("Stars", prefabs);
		game.Patrocle = player;
		game.Spawner = spawner;
		game.Shells = new Shell[3];
		GameObject shells = Obj("Shells");
		for (int i = 0; i < game.Shells.Length; i++) {
			Shell shell = Add<Shell>(Obj("Shell " + (i + 1), shells.transform, -6 + 6 * i, -2.5f));
			Box(shell.gameObject, 1.2f, 1).isTrigger = true;
			shell.shellAnim = Add<Animator>(shell.gameObject);
			shell.maxTimeToBeOpen = 4;
			game.Shells[i] = shell;
		}
		GameObject map = Obj("Map", null, 0, 3);
		game.Maps = new Transform[3];
		for (int i = 0; i < game.Maps.Length; i++) {
			game.Maps[i] = Obj("Map Piece " + (i + 1), map.transform, -2 + 2 * i).transform;
			game.Maps[i].gameObject.SetActive(false);
		}
		game.maxOpenedShells = 2;
	}

	/// <summary>
	/// The camera looks at x 0..18 (centre 9); the bush at (9, -3), Patrocle walks along y -2.5. Six bone slots on that line
	/// at x 1, 2.5, 4, 14, 15.5, 17 (each farther than 6 from the bush, and wherever he is, three are farther than 6 from
	/// him, so a new bone always finds a slot), two bones at a time lasting 8-12 s, each slot with a bubble indicator (the
	/// outer slots, 8 from the camera, show an edge bubble); two fireflies fly in and out from beyond the edges along his
	/// line; the hunger bar above his head drains in 20 s and each bone adds 40%; three bones win, three lives.
	/// </summary>
	public static void PatrocleMainScript() {
		Transform cam = MainCamera().transform;
		cam.position = new Vector3(9, 0, -10);
		Transform prefabs = Prefabs();
		GameObject patrocle = Obj("Patrocle", null, 9, -3);
		ObjectSequence views = AddSeq(patrocle, "Front", "Side", "Back");
		foreach (GameObject view in views.children) {
			Add<Animator>(view);
			AddSprite(view);
		}
		Box(patrocle, 1.5f, 1.5f);
		PatrocleMainController controller = Add<PatrocleMainController>(patrocle);
		controller.rBody = Add<Rigidbody2D>(patrocle);
		controller.rBody.bodyType = RigidbodyType2D.Kinematic;
		controller.BushFrontPosition = Obj("Bush Front", null, 9, -2.5f).transform;
		controller.BushHidePosition = Obj("Bush Hide", null, 9, -3).transform;
		controller.patrocleBar = Add<ScalingBar>(Obj("Hunger Bar", Obj("Hunger", patrocle.transform, 0, 1.2f).transform));
		controller.decreaseBarDuration = 20;
		controller.increaseBarPrecentage = 40;
		controller.runSpeed = 8;
		controller.speed = 4;

		PatrocleMainScript game = Add<PatrocleMainScript>(Obj("Patrocle Game"));
		game.GoodFX = Clip("Good Sound");
		game.BadFX = Clip("Bad Sound");
		game.patrocle = controller;
		game.ToCollectNumber = Number("To Collect", null, 16, 4.3f, "Digit");
		game.CollectedNumber = Number("Collected", null, 14.5f, 4.3f, "Digit");
		game.PoofFX = Effect("Poof", prefabs);
		GameObject bone = Obj("Bone", prefabs);
		bone.tag = "bone";
		Box(bone, 0.8f, 0.6f).isTrigger = true;
		game.Bone = Add<BoneBar>(bone);
		game.Bone.boneBar = Add<ScalingBar>(Obj("Bone Time", bone.transform, 0, 0.7f));
		game.Bone.minSpeed = 8;
		game.Bone.maxSpeed = 12;
		Transform bubbles = Obj("Bubbles").transform;
		Transform[][] sides = new Transform[2][];
		for (int side = 0; side < sides.Length; side++) {
			sides[side] = new Transform[2];
			for (int i = 0; i < sides[side].Length; i++) {
				sides[side][i] = Obj((side == 0 ? "Left" : "Right") + " Bubble " + (i + 1), bubbles, side == 0 ? 0.7f : 17.3f, 1 - 1.5f * i).transform;
				Add<ScalingBar>(Obj("Bubble Time", sides[side][i]));
				sides[side][i].gameObject.SetActive(false);
			}
		}
		float[] slots = { 1, 2.5f, 4, 14, 15.5f, 17 };
		game.Bones = new Transform[slots.Length];
		Transform slotHolder = Obj("Bone Slots").transform;
		for (int i = 0; i < slots.Length; i++) {
			BubbleIndicator indicator = Add<BubbleIndicator>(Obj("Slot " + (i + 1), slotHolder, slots[i], -2.5f));
			indicator.LeftBubble = sides[0];
			indicator.RightBubble = sides[1];
			indicator.cam = cam;
			indicator.maxDistance = 7.5f;
			game.Bones[i] = indicator.transform;
		}
		game.Bush = Obj("Bush", null, 9, -3).transform;
		Box(game.Bush.gameObject, 2, 2);
		game.maxBonesOnScene = 2;
		game.maxBonesToCollect = 3;
		game.lifeHud = Lives(1, 4.3f, 0.8f);
		float[][] flies = { new[] { -1f, 2, 7 }, new[] { 19f, 11, 16 } };
		foreach (float[] fly in flies) {
			GameObject firefly = Obj(fly[0] < 9 ? "Left Firefly" : "Right Firefly", null, fly[0], -2.3f);
			firefly.tag = "fireFly";
			Box(firefly, 0.6f, 0.6f).isTrigger = true;
			FireFlyController flight = Add<FireFlyController>(firefly);
			flight.min_X = fly[1];
			flight.max_X = fly[2];
			flight.minIndex = 3;
			flight.maxIndex = 8;
		}
	}

	/// <summary>
	/// A stack of four trunk pieces at x 0 from y -3 (each named after its branch side), the chopper at x -1.5 or 1.5 and
	/// two tap areas, the left and right halves of the screen; the time bar drains in 10 s and each chop adds 10%; after
	/// six chops no new pieces come, so the ninth chop leaves the last one and wins; three lives.
	/// </summary>
	public static void TimbermanGame() {
		MainCamera();
		Transform prefabs = Prefabs();
		TrunkManager trunks = Add<TrunkManager>(Obj("Trunk", null, 0, -3));
		trunks.trunkPrefab = Add<Trunk>(Obj("trunk", prefabs));
		trunks.trunkCount = 4;
		trunks.trunkHeight = 1.2f;
		Timberman chopper = Add<Timberman>(Obj("Timberman", null, -1.5f, -3.5f));
		chopper.m_animator = Add<Animator>(chopper.gameObject);
		chopper.bar = Add<ScalingBar>(Obj("Time Bar", null, 0, 4));
		chopper.decreaseBarSpeed = 10;
		chopper.increaseBarIndex = 10;
		chopper.trunkManager = trunks;
		chopper.TapTransforms = new Transform[2];
		for (int i = 0; i < chopper.TapTransforms.Length; i++) {
			chopper.TapTransforms[i] = Obj(i == 0 ? "Left Tap" : "Right Tap", null, i == 0 ? -4.5f : 4.5f).transform;
			Box(chopper.TapTransforms[i].gameObject, 9, 10);
		}
		TimbermanGame game = Add<TimbermanGame>(Obj("Timberman Game"));
		game.lifeHud = Lives(-7, 4.3f, 0.8f);
		game.GoodFX = Clip("Good Sound");
		game.BadFX = Clip("Bad Sound");
		game.CutFX = Clip("Cut Sound");
		game.starsFX = Effect("Stars", prefabs);
		game.timberman = chopper;
		game.trunkManager = trunks;
		game.maxTrunks = 6;
	}
}
