/*
 * Sets up the objects for several word-game scenes, one public static method per manager type.
 * Each method makes the main camera, adds the manager to a new object and fills its fields with
 * sequences, prefabs, positions and tuning numbers. WordLives and Points are shared helpers: the
 * first builds the lives HUD that most managers receive, and the second turns a list of
 * coordinates into numbered transforms. The builders share no state, so one of them is called per
 * scene and the methods do not depend on each other.
 */
using EduUtils.Visual;
using UnityEngine;

public static partial class Scenes {
	/// <summary>Three lives, top left.</summary>
	static LifeHUD WordLives() {
		// The HUD object sits at (-7, 4), and its life icons are parented to it so they move with
		// it.
		LifeHUD hud = Add<LifeHUD>(Obj("Lives", null, -7, 4));
		// The array length sets the number of lives, and the loop below fills every slot.
		hud.lifes = new GameObject[3];
		for (int i = 0; i < hud.lifes.Length; i++)
			AddSprite(hud.lifes[i] = Obj("Life " + (i + 1), hud.transform, i * 0.6f, 0));
		return hud;
	}

	/// <summary>
	/// Makes one transform per coordinate under parent, named with a 1-based suffix. For example,
	/// Points("Step", ladder, (0,0), (0,1.5), (0,3)) yields "Step 1" to "Step 3". An empty
	/// coordinate list gives an empty array.
	/// </summary>
	static Transform[] Points(string name, Transform parent, params Vector2[] at) {
		Transform[] points = new Transform[at.Length];
		for (int i = 0; i < at.Length; i++)
			points[i] = Obj(name + " " + (i + 1), parent, at[i].x, at[i].y).transform;
		return points;
	}

	/// <summary>The bone shows a word; three spoons (word sequences with a PolygonCollider2D under a spoon sprite) offer words.</summary>
	public static void BeansExpressionGameManager() {
		MainCamera();
		// The same array is passed to the bone and to every spoon, so all of them get the same
		// words in the same order.
		string[] words = { "sun", "moon", "star", "tree", "fish" };
		BeansExpressionGameManager manager = Add<BeansExpressionGameManager>(Obj("Beans Expression"));
		manager.boneWords = SpriteSeq("Bone", null, words);
		AddSprite(manager.boneWords.gameObject);
		manager.boneWords.transform.position = new Vector3(0, 3);
		manager.beansWords = new ObjectSequence[3];
		for (int i = 0; i < manager.beansWords.Length; i++) {
			// The spoons sit at x -4, 0 and 4 for i = 0, 1 and 2, all at y -2.
			GameObject spoon = Obj("Spoon " + (i + 1), null, -4 + 4 * i, -2);
			AddSprite(spoon);
			manager.beansWords[i] = SpriteSeq("Spoon Word " + (i + 1), spoon.transform, words);
			// The collider goes on the spoon's word sequence rather than on the spoon object
			// itself.
			Add<PolygonCollider2D>(manager.beansWords[i].gameObject);
		}
		manager.patrocle = Add<Animator>(Obj("Patrocle", null, 0, 0));
		manager.starFX = Add<ParticleSystem>(Obj("Stars", Prefabs()));
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		// Patrocle's in-screen x of 0 matches the x at which he is created above, and -8 is his
		// out-of-screen x.
		manager.patrocleInScreen = 0;
		manager.patrocleOutScreen = -8;
		manager.toAsk = 3;
	}

	/// <summary>
	/// The big sign shows a word with a gap (groups = the missing letter, one per little sign); each question's child 0 is
	/// the completed word. Little sign i shows letter i at the end of BurationPathMove's path i.
	/// </summary>
	public static void BuratinoSpellingGameManager() {
		MainCamera();
		string[] letters = { "a", "o", "i", "e" };
		// Group g holds the words missing letters[g], and complete[g][q] is questions[g][q] with
		// its gap filled. For example, "c_t" with "a" gives "cat", so the two tables must stay
		// aligned index by index.
		string[][] questions = { new[] { "c_t", "h_t" }, new[] { "d_g", "p_t" }, new[] { "p_g", "b_n" }, new[] { "b_d", "n_t" } };
		string[][] complete = { new[] { "cat", "hat" }, new[] { "dog", "pot" }, new[] { "pig", "bin" }, new[] { "bed", "net" } };
		BuratinoSpellingGameManager manager = Add<BuratinoSpellingGameManager>(Obj("Buratino Spelling"));
		// There is one child per letter, in the order of letters. The loop below indexes
		// children[g] for every question group, so this needs at least questions.Length (4)
		// children.
		manager.bigSign = Seq("Big Sign", null, "Letter a", "Letter o", "Letter i", "Letter e");
		manager.bigSign.transform.position = new Vector3(-4, 3);
		Add<BigSignWordRandom>(manager.bigSign.gameObject);
		for (int g = 0; g < questions.Length; g++) {
			ObjectSequence group = AddSeq(manager.bigSign.children[g], questions[g]);
			for (int q = 0; q < 2; q++) {
				AddSprite(group.children[q]);
				// The completed spelling is made under its gap word and starts inactive.
				AddSprite(Obj(complete[g][q], group.children[q].transform)).gameObject.SetActive(false);
			}
		}
		// Each position goes to one little sign. Index i both places the sign and picks its
		// letter, so sign 3 shows "i" at (7.3, -1.17).
		Vector2[] signAt = { new Vector2(6.4f, 3.6f), new Vector2(6.8f, 1.45f), new Vector2(7.3f, -1.17f), new Vector2(7.4f, -4.09f) };
		manager.littleSigns = new ObjectSequence[4];
		for (int i = 0; i < manager.littleSigns.Length; i++) {
			ObjectSequence sign = SpriteSeq("Little Sign " + (i + 1), null, letters);
			AddSprite(sign.gameObject);
			sign.transform.position = signAt[i];
			// This makes little sign i show letters[i] from the start.
			sign.setCurrentChildIndex(i);
			Box(sign.gameObject, 1.2f, 1);
			manager.littleSigns[i] = sign;
		}
		manager.decorations = Seq("Decorations", null, "Flowers", "Balloons", "Flags");
		GameObject buratino = Obj("Buratino", null, 0.7f, 0);
		manager.buratino = Add<Animator>(buratino);
		Add<BurationPathMove>(buratino);
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		// This value matches the x of 0.7 at which the Buratino object is created above.
		manager.burationStartPosition = 0.7f;
		manager.burationOutOfScenePosition = -10;
		manager.toAsk = 3;
	}

	/// <summary>
	/// Word sets by first letter (each word an ObjectSequence Hole/Sad with a sprite); cheese i shows the letter of set i.
	/// The mouse shows one of its five poses.
	/// </summary>
	public static void CheeseWordGameManager() {
		MainCamera();
		// Letter s, its word set and the "B/M/S Words" child s share an index, so the three lists
		// must stay in the same order.
		string[] letters = { "B", "M", "S" };
		string[][] words = { new[] { "ball", "bear" }, new[] { "milk", "mouse" }, new[] { "sun", "sock" } };
		CheeseWordGameManager manager = Add<CheeseWordGameManager>(Obj("Cheese Word"));
		manager.wordSets = Seq("Word Sets", null, "B Words", "M Words", "S Words");
		manager.wordSets.transform.position = new Vector3(0, 3);
		for (int s = 0; s < words.Length; s++) {
			ObjectSequence set = AddSeq(manager.wordSets.children[s], words[s]);
			foreach (GameObject word in set.children) {
				AddSprite(word);
				// Each word gets a two-child sequence made in the order Hole, Sad. The first
				// child, Hole, is shifted 1 to the right of the word.
				AddSeq(word, "Hole", "Sad").children[0].transform.localPosition = new Vector3(1, 0);
			}
		}
		// The cheese template lives under Prefabs and carries a box, a letter sequence over the
		// same letters and a crumb sprite.
		Transform cheese = Obj("Cheese", Prefabs()).transform;
		Box(cheese.gameObject, 1.5f, 1);
		SpriteSeq("Letter", cheese, letters);
		AddSprite(Obj("Crumb", cheese));
		manager.cheesePrefab = cheese;
		// There are three cheese places at x -3, 0 and 3 on y -3, one per letter.
		manager.cheesePositions = Points("Cheese Place", Obj("Cheese Places").transform, new Vector2(-3, -3), new Vector2(0, -3), new Vector2(3, -3));
		manager.mouse = Seq("Mouse", null, "Idle", "Sad", "Jump", "Eat", "Leave");
		manager.mouse.transform.position = new Vector3(-6, -1);
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		// The start x of -6 equals the mouse's initial x above, and it leaves toward x 12.
		manager.mousePositionLevelStart = -6;
		manager.mousePositionOutOfScreen = 12;
		manager.toAsk = 2;
	}

	/// <summary>Two logs; the log's word sequence holds pairs: even = right spelling, odd = its wrong partner.</summary>
	public static void PatrocleContestGameManager() {
		MainCamera();
		PatrocleContestGameManager manager = Add<PatrocleContestGameManager>(Obj("Patrocle Contest"));
		GameObject log = Obj("Log", Prefabs());
		Box(log, 3, 1);
		// The sprite's alpha is set to 0, so the log starts fully transparent, and its Animator
		// starts disabled.
		AddSprite(log).color = new Color(1, 1, 1, 0);
		Add<Animator>(log).enabled = false;
		// The spellings come in pairs: index 0 "house" is right and index 1 "hause" is its wrong
		// partner, and so on for 2/3, 4/5 and 6/7.
		SpriteSeq("Word", log.transform, "house", "hause", "friend", "frend", "school", "skool", "water", "woter");
		manager.woodPrefab = log.GetComponent<Animator>();
		// There are two log places, both at x 2, at y 1.5 and y -2.
		manager.woodPositions = Points("Log Place", Obj("Log Places").transform, new Vector2(2, 1.5f), new Vector2(2, -2));
		Transform ladder = Obj("Ladder", null, -6, -3).transform;
		// Three steps sit 1.5 apart up the ladder, and the ladder itself is at (-6, -3).
		manager.points = Points("Step", ladder, new Vector2(0, 0), new Vector2(0, 1.5f), new Vector2(0, 3));
		foreach (Transform step in manager.points) {
			AddSprite(step.gameObject);
			// Each step gets a hidden Pawn child.
			Obj("Pawn", step).SetActive(false);
		}
		manager.goodPoint = new Sprite { name = "Good Point" };
		manager.patrocle = Add<Animator>(Obj("Patrocle", null, -3, 0));
		// GetChild(0) only finds the Word sequence as long as it stays the first child made under
		// the log. Any child added earlier would break this lookup.
		manager.words = manager.woodPrefab.transform.GetChild(0).GetComponent<ObjectSequence>();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		manager.toAsk = 3;
	}

	/// <summary>
	/// Three parchments show one word in three spellings (child 0 right); the word group, a direct child of the parchment,
	/// is clicked; the margins open from ±0.5 to ±2.
	/// </summary>
	public static void PergamentGameManager() {
		MainCamera();
		// Index 0 of each row is the right spelling, and the other two are wrong.
		string[][] spellings = { new[] { "because", "becuz", "becose" }, new[] { "friend", "frend", "freind" }, new[] { "people", "peeple", "pepole" } };
		PergamentGameManager manager = Add<PergamentGameManager>(Obj("Pergament"));
		PergamentPrefabScript parchment = Add<PergamentPrefabScript>(Obj("Parchment", Prefabs()));
		AddSprite(parchment.gameObject);
		// The three word children must match spellings.Length (3), because the loop indexes
		// children[w].
		parchment.wordGroup = Seq("Word", parchment.transform, "Word 1", "Word 2", "Word 3");
		// The box goes on the word group, not on the parchment.
		Box(parchment.wordGroup.gameObject, 3, 1.5f);
		for (int w = 0; w < spellings.Length; w++)
			AddSprites(parchment.wordGroup.children[w], spellings[w]);
		// The margins start at ±0.5, equal to the minimum margins set below, and can open out to
		// ±2.
		AddSprite((parchment.pergamentRightMargin = Obj("Right Margin", parchment.transform, 0.5f, 0).transform).gameObject);
		AddSprite((parchment.pergamentLeftMargin = Obj("Left Margin", parchment.transform, -0.5f, 0).transform).gameObject);
		manager.pergamentPrefab = parchment;
		manager.wordSet = Seq("Word Set", null, "1", "2", "3");
		// There are three parchment places at x -5, 0 and 5 on y 0.
		manager.pergamentPositions = Points("Parchment Place", Obj("Parchment Places").transform, new Vector2(-5, 0), new Vector2(0, 0), new Vector2(5, 0));
		manager.pergamentMaxRightMargin = 2;
		manager.pergamentMaxLeftMargin = -2;
		manager.pergamentMinRightMargin = 0.5f;
		manager.pergamentMinLeftMargin = -0.5f;
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		manager.toAsk = 2;
	}

	/// <summary>
	/// Sentences with a gap drop in from above; three papers slide in from the right, each showing an answer to the
	/// sentence (even answer indices fit). The mouth shows neutral, happy or sad.
	/// </summary>
	public static void TabletSentenceGameManager() {
		MainCamera();
		// Row s belongs to sentence s. Even indices fit the sentence ("drinks" and "laps" for the
		// cat) and odd ones do not ("sings" and "reads").
		string[][] answers = { new[] { "drinks", "sings", "laps", "reads" }, new[] { "fly", "swim", "soar", "dig" }, new[] { "barks", "moos", "growls", "quacks" } };
		TabletSentenceGameManager manager = Add<TabletSentenceGameManager>(Obj("Tablet Sentence"));
		manager.sentences = SpriteSeq("Sentences", null, "The cat ___ milk.", "Birds ___ in the sky.", "The dog ___ at the cat.");
		// The sentences start at y 8, the same value as sentencesMaxY below. The other stops are
		// middle 3 and min -8.
		manager.sentences.transform.position = new Vector3(0, 8);
		// The paper template holds one answer group per sentence, in sentence order.
		ObjectSequence paper = AddSeq(Obj("Paper", Prefabs()), "Answers 1", "Answers 2", "Answers 3");
		Box(paper.gameObject, 3, 1.2f);
		AddSprite(paper.gameObject);
		for (int s = 0; s < answers.Length; s++)
			AddSprites(paper.children[s], answers[s]);
		manager.paperPrefab = paper;
		// Papers spawn at x 12 on y 0.5, -1.5 and -3.5, and paperInSceneX 4 is their in-scene x.
		manager.paperSpawnPositions = Points("Paper Spawn", Obj("Paper Spawns").transform, new Vector2(12, 0.5f), new Vector2(12, -1.5f), new Vector2(12, -3.5f));
		manager.mouth = Seq("Mouth", null, "Neutral", "Happy", "Sad");
		manager.mouth.transform.position = new Vector3(-5, -2);
		manager.paperInSceneX = 4;
		manager.sentencesMaxY = 8;
		manager.sentencesMiddleY = 3;
		manager.sentencesMinY = -8;
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		manager.toAsk = 2;
	}

	/// <summary>
	/// The target syllable; four sunflowers (placed 12 below their spots, they rise) whose head shows a word of one
	/// syllable's variants.
	/// </summary>
	public static void SunflowerManager() {
		MainCamera();
		string[] syllables = { "ma", "pa", "la" };
		// Row s holds words starting with syllables[s], and the head children are named after
		// those syllables in the same order.
		string[][] words = { new[] { "mango", "mask", "map" }, new[] { "panda", "park", "pan" }, new[] { "lamp", "lake", "ladder" } };
		SunflowerManager manager = Add<SunflowerManager>(Obj("Sunflowers"));
		manager.silabe = Seq("Syllable", null, syllables);
		manager.silabe.transform.position = new Vector3(0, 4);
		Transform flower = Obj("Sunflower", Prefabs()).transform;
		AddSprite(flower.gameObject);
		ObjectSequence head = Seq("Head", flower, syllables);
		Box(head.gameObject, 1.8f, 1.8f);
		for (int s = 0; s < words.Length; s++)
			AddSprites(head.children[s], words[s]);
		manager.sunflowerPrefab = flower;
		// There are four places at x -6, -2, 2 and 6, all at y -13.
		manager.sunflowerPositions = Points("Sunflower Place", Obj("Sunflower Places").transform, new Vector2(-6, -13), new Vector2(-2, -13), new Vector2(2, -13), new Vector2(6, -13));
		manager.lizuca = Seq("Lizuca", null, "Idle", "Happy", "Sad");
		manager.lizuca.transform.position = new Vector3(-7, 2);
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		manager.toAsk = 2;
	}

	/// <summary>
	/// The padlock (Body, Hole, Words: groups by first letter, paired b/d and p/q) and two keys on their own pivots, each
	/// key's child 0 showing a letter.
	/// </summary>
	public static void LockGameManager() {
		MainCamera();
		// Groups g of letters, words and the padlock's Words children align. The mirrored pairs
		// are b/d and p/q.
		string[] letters = { "b", "d", "p", "q" };
		string[][] words = { new[] { "bed", "bus" }, new[] { "dog", "duck" }, new[] { "pig", "pen" }, new[] { "queen", "quilt" } };
		LockGameManager manager = Add<LockGameManager>(Obj("Lock"));
		manager.lacat = Obj("Padlock", null, 0, 2).transform;
		AddSprite(Obj("Body", manager.lacat));
		// The hole sits 1 below the padlock's origin.
		manager.lockHole = Obj("Hole", manager.lacat, 0, -1).transform;
		manager.lockGroupWord = Seq("Words", manager.lacat, "B Words", "D Words", "P Words", "Q Words");
		for (int g = 0; g < words.Length; g++)
			AddSprites(manager.lockGroupWord.children[g], words[g]);
		manager.keysPositions = Points("Key Place", Obj("Key Places").transform, new Vector2(-3, -3), new Vector2(3, -3));
		manager.keys = new Transform[2];
		manager.keysGroupWord = new ObjectSequence[2];
		for (int i = 0; i < manager.keys.Length; i++) {
			// Each pivot sits at x = 3 * (2i - 1), giving -3 for key 1 and 3 for key 2, at y -2.
			// The key hangs 1 below its pivot, which lines up with the key places at (±3, -3).
			GameObject key = Obj("Key " + (i + 1), Obj("Key Pivot " + (i + 1), null, 3 * (2 * i - 1), -2).transform, 0, -1);
			AddSprite(key);
			Box(key, 1, 2);
			manager.keys[i] = key.transform;
			// Each key shows a letter from the same four letters as the padlock groups.
			manager.keysGroupWord[i] = SpriteSeq("Letter", key.transform, letters);
		}
		manager.lifeHUD = WordLives();
		manager.goodFX = Clip("Good");
		manager.badFX = Clip("Bad");
		manager.lockUnlockPositionY = 1;
		manager.toAsk = 3;
	}
}
