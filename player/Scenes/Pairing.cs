/*
 * Builds the pairing mini-game scenes in code. Each method fills a game component's fields with
 * clips, a life display, word or sentence sequences and anchor positions under a "Places" object,
 * often a spawn point and an on-screen place for each item. Parallel arrays keep indices aligned:
 * child i of one sequence holds the item that belongs to entry i of another, such as letter i and
 * its words or answer i and its sentences. PairSentence gives every sentence variant a hidden
 * answer gap.
 */
using EduUtils.Visual;
using UnityEngine;

// The pairing mini-games: crowns and framed words, garden balls, snow tiles, the synonym duel, butterflies.
public static partial class Scenes {
	/// <summary>
	/// Returns only the transform of a named object under places, used as a target position.
	/// </summary>
	static Transform PairPlace(Transform places, string name, float x, float y) => Obj(name, places, x, y).transform;

	/// <summary>A sentence made of variants, each a text sprite whose child "gap" shows the hidden answer "(word)" at alpha 0.</summary>
	static void PairSentence(GameObject go, string[] variants, string answer) {
		// The gap sits 2.5 to the right of each variant, and its single sprite "(answer)" starts
		// fully transparent, which the session prints as alpha 0.00.
		ObjectSequence seq = AddSprites(go, variants);
		foreach (GameObject variant in seq.children)
			AddSprites(Obj("gap", variant.transform, 2.5f), "(" + answer + ")").children[0].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
	}

	/// <summary>Letters in pairs (b/p, m/n); two crowns; four frames a round, each a word of one crown's letter.</summary>
	public static void CrownWordGameManager() {
		MainCamera();
		// words[i] all begin with letters[i]; this order sets the child order of every letter
		// sequence below.
		string[] letters = { "b", "p", "m", "n" };
		string[][] words = { new[] { "ball", "bed", "bus" }, new[] { "pig", "pen", "pot" }, new[] { "map", "mug", "milk" }, new[] { "nest", "net", "nut" } };
		Transform prefabs = Prefabs(), places = Obj("Places").transform;
		CrownWordGameManager m = Add<CrownWordGameManager>(Obj("CrownWordGame"));
		m.goodFX = Clip("good");
		m.badFX = Clip("bad");
		m.clickFX = Clip("click");
		m.lifeHUD = Lives(-7.5f, 4.3f, 0.7f);
		// Both prefabs get one child per letter in this order; the words prefab's children receive
		// their three words in the loop below.
		m.letters = AddSeq(Prefab("Letters"), letters);
		m.words = AddSeq(Prefab("Words"), letters);
		GameObject frame = Obj("Frame", prefabs);
		AddSprite(frame);
		// The frame's Word sequence has one child per letter, named like "b words"; each holds
		// that letter's word sprites, each word with a hidden Crown Spot 0.9 above it.
		ObjectSequence byLetter = AddSeq(Obj("Word", frame.transform), System.Array.ConvertAll(letters, l => l + " words"));
		Box(byLetter.gameObject, 2, 2);
		Obj("Highlight", frame.transform).SetActive(false);
		for (int i = 0; i < letters.Length; i++) {
			AddSeq(m.words.children[i], words[i]);
			foreach (GameObject word in AddSprites(byLetter.children[i], words[i]).children) {
				GameObject spot = Obj("Crown Spot", word.transform, 0, 0.9f);
				AddSprite(spot);
				spot.SetActive(false);
			}
		}
		m.framePrefab = frame.transform;
		m.frameCreatePositions = new Transform[4];
		m.frameInScenePositions = new Transform[4];
		for (int i = 0; i < m.frameCreatePositions.Length; i++) {
			// Each frame has a drop point at y 7 above its place at y 0, both at x -2, 0.5, 3 and
			// 5.5.
			m.frameCreatePositions[i] = PairPlace(places, "Frame Drop " + (i + 1), -2 + i * 2.5f, 7);
			m.frameInScenePositions[i] = PairPlace(places, "Frame Place " + (i + 1), -2 + i * 2.5f, 0);
		}
		m.crowns = new Transform[2];
		m.crownsPositions = new Transform[2];
		for (int k = 0; k < m.crowns.Length; k++) {
			// Crowns start on their own places, at y 2 and -2; each crown's Letter sequence holds
			// all four letters and carries the crown's collider.
			GameObject crown = Obj("Crown " + (k + 1), null, -6.5f, 2 - 4 * k);
			AddSprite(crown);
			Box(AddSprites(Obj("Letter", crown.transform), letters).gameObject, 1.6f, 1.6f);
			Obj("Highlight", crown.transform).SetActive(false);
			m.crowns[k] = crown.transform;
			m.crownsPositions[k] = PairPlace(places, "Crown Place " + (k + 1), -6.5f, 2 - 4 * k);
		}
		m.toAsk = 2;
	}

	/// <summary>Six sentences in pairs (milk/grass, bed/book, sun/moon), two variants each; two balls; three questions.</summary>
	public static void GardenWordGameManager() {
		MainCamera();
		// answers[i] pairs with variants[i] and with sentence child i, named "sentence about" that
		// answer; neighbouring answers form the pairs.
		string[] answers = { "milk", "grass", "bed", "book", "sun", "moon" };
		string[][] variants = {
			new[] { "The cat drinks _", "A glass of _" }, new[] { "The cow eats _", "The _ is green" },
			new[] { "I sleep in my _", "My _ is soft" }, new[] { "I read a _", "The _ has pages" },
			new[] { "The _ is hot", "The _ shines by day" }, new[] { "The _ shines at night", "The _ is round" } };
		Transform prefabs = Prefabs(), places = Obj("Places").transform;
		GardenWordGameManager m = Add<GardenWordGameManager>(Obj("GardenWordGame"));
		m.goodFX = Clip("good");
		m.badFX = Clip("bad");
		m.lifeHUD = Lives(-7.5f, 4.3f, 0.7f);
		m.head = AddSprites(Obj("Head", null, -6, 2), "neutral", "happy", "sad");
		m.sentences = AddSeq(Obj("Sentence", null, -1, 2), System.Array.ConvertAll(answers, a => "sentence about " + a));
		for (int i = 0; i < answers.Length; i++)
			PairSentence(m.sentences.children[i], variants[i], answers[i]);
		m.ballsWords = new ObjectSequence[2];
		m.ballsPosition = new Transform[2];
		for (int i = 0; i < m.ballsWords.Length; i++) {
			m.ballsPosition[i] = PairPlace(places, "Ball Place " + (i + 1), -3 + 6 * i, -3);
			GameObject ball = Obj("Ball " + (i + 1), null, -3 + 6 * i, -3);
			AddSprite(ball);
			// Each ball carries every answer and starts on its place, at x -3 or 3.
			m.ballsWords[i] = AddSprites(Obj("Words", ball.transform), answers);
			Box(m.ballsWords[i].gameObject, 1.8f, 1.8f);
		}
		m.poofFX = Effect("Poof", prefabs).GetComponent<ParticleSystem>();
		m.toAsk = 3;
	}

	/// <summary>Four questions in pairs (snow/sled, hat/scarf), two variants each; three sentences; two snow tiles.</summary>
	public static void SnowWordGameManager() {
		MainCamera();
		string[] answers = { "snow", "sled", "hat", "scarf" };
		string[][] variants = {
			new[] { "The _ is white", "We play in the _" }, new[] { "I ride my _", "The _ goes fast" },
			new[] { "I wear a warm _", "My _ is red" }, new[] { "A _ for my neck", "Her _ is long" } };
		// Question names come from the answers, so question i, its variants and answer i share
		// index i.
		string[] questions = System.Array.ConvertAll(answers, a => "question about " + a);
		Transform prefabs = Prefabs(), places = Obj("Places").transform;
		SnowWordGameManager m = Add<SnowWordGameManager>(Obj("SnowWordGame"));
		m.goodFX = Clip("good");
		m.badFX = Clip("bad");
		m.clickFX = Clip("click");
		m.lifeHUD = Lives(-7.5f, 4.3f, 0.7f);
		// The template holds the variants without gaps; the three scene sentences, at y 3, 1 and
		// -1, repeat all four questions with gaps added.
		m.sentencePrefab = AddSeq(Prefab("Sentence Template"), questions);
		for (int i = 0; i < answers.Length; i++)
			AddSeq(m.sentencePrefab.children[i], variants[i]);
		m.sentences = new ObjectSequence[3];
		for (int s = 0; s < m.sentences.Length; s++) {
			m.sentences[s] = AddSeq(Obj("Sentence " + (s + 1), null, -2, 3 - 2 * s), questions);
			Box(m.sentences[s].gameObject, 7, 1.5f);
			for (int i = 0; i < answers.Length; i++)
				PairSentence(m.sentences[s].children[i], variants[i], answers[i]);
		}
		GameObject tile = Obj("Snow Tile", prefabs);
		AddSprite(tile);
		Box(tile, 1.8f, 1.2f);
		AddSprites(Obj("Word", tile.transform), answers);
		Obj("Highlight", tile.transform).SetActive(false);
		m.snowPrefab = tile.transform;
		m.snowsPositionsSpawn = new Transform[2];
		m.snowsPositionsScene = new Transform[2];
		for (int i = 0; i < m.snowsPositionsSpawn.Length; i++) {
			// Tiles spawn at y 7 and land at y -3.5, at x -3 and 3.
			m.snowsPositionsSpawn[i] = PairPlace(places, "Snow Spawn " + (i + 1), -3 + 6 * i, 7);
			m.snowsPositionsScene[i] = PairPlace(places, "Snow Place " + (i + 1), -3 + 6 * i, -3.5f);
		}
		m.smoke = Prefab("Smoke");
		m.toAsk = 2;
	}

	/// <summary>Three shield words, each with a synonym (child 0) and an antonym (child 1); two heroes; four flags.</summary>
	public static void WordsDuelManager() {
		MainCamera();
		string[] shieldWords = { "big", "happy", "fast" };
		string[][] synAnt = { new[] { "large", "small" }, new[] { "glad", "sad" }, new[] { "quick", "slow" } };
		Transform places = Obj("Places").transform;
		// Builds a sequence of the three shield words, each with its synonym and antonym as
		// children 0 and 1; it is reused for both swords and all four flags.
		System.Func<GameObject, ObjectSequence> words = go => {
			ObjectSequence seq = AddSprites(go, shieldWords);
			for (int i = 0; i < shieldWords.Length; i++)
				AddSprites(seq.children[i], synAnt[i]);
			return seq;
		};
		WordsDuelManager m = Add<WordsDuelManager>(Obj("WordsDuel"));
		m.goodFX = Clip("good");
		m.badFX = Clip("bad");
		m.clickFX = Clip("click");
		m.lifeHUD = Lives(-7.5f, 4.3f, 0.7f);
		ObjectSequence[] heroes = new ObjectSequence[2];
		for (int h = 0; h < heroes.Length; h++) {
			// Heroes stand at x -6.5 and -3.5 with poses idle, good and bad; every pose has a
			// disabled outline, and only the good pose holds a sword with the word sequence.
			heroes[h] = AddSprites(Obj(h == 0 ? "Patrocle" : "Tailor", null, -6.5f + 3 * h, -1), "idle", "good", "bad");
			Box(heroes[h].gameObject, 2, 3);
			foreach (GameObject pose in heroes[h].children)
				Add<_2dxFX_Outline>(pose).enabled = false;
			words(Obj("Sword", heroes[h].children[1].transform, 1, 1));
		}
		m.patrocle = heroes[0];
		m.croitoras = heroes[1];
		// The shield starts on the Shield Out anchor at (2, 8); its In anchor is at (2, 2.5).
		m.shield = Obj("Shield", null, 2, 8).transform;
		AddSprite(m.shield.gameObject);
		m.sheildWords = AddSprites(Obj("Word", m.shield), shieldWords);
		m.shieldPositionInOut = new[] { PairPlace(places, "Shield In", 2, 2.5f), PairPlace(places, "Shield Out", 2, 8) };
		m.flags = new SpriteRenderer[4];
		m.flagsWords = new ObjectSequence[4];
		m.flagPositionsIn = new Transform[4];
		m.flagPositionsOut = new Transform[4];
		for (int i = 0; i < m.flags.Length; i++) {
			// Flags start at x 12 to 18 on their Out anchors, and their In anchors are at x -0.5,
			// 2, 4.5 and 7.
			GameObject flag = Obj("Flag " + (i + 1), null, 12 + 2 * i, -3.5f);
			m.flags[i] = AddSprite(flag);
			Add<_2dxFX_Outline>(flag).enabled = false;
			m.flagsWords[i] = words(Obj("Words", flag.transform));
			Box(m.flagsWords[i].gameObject, 2, 1.5f);
			m.flagPositionsIn[i] = PairPlace(places, "Flag In " + (i + 1), -0.5f + 2.5f * i, -3.5f);
			m.flagPositionsOut[i] = PairPlace(places, "Flag Out " + (i + 1), 12 + 2 * i, -3.5f);
		}
		m.toAsk = 2;
	}

	/// <summary>Four word groups, group i painted colour i; five butterflies a round; Patrocle's gun shoots paint.</summary>
	public static void ButterflyGameManager() {
		MainCamera();
		string[] groupNames = { "Animals", "Fruit", "Toys", "Clothes" };
		string[] colours = { "red", "yellow", "blue", "green" };
		string[][] words = { new[] { "cat", "dog", "cow" }, new[] { "apple", "pear", "plum" }, new[] { "ball", "doll", "kite" }, new[] { "hat", "sock", "coat" } };
		// Group word names derive from the group names, such as "animals words", so group i,
		// colour i and its words share index i.
		string[] groupWords = System.Array.ConvertAll(groupNames, g => g.ToLower() + " words");
		Transform prefabs = Prefabs(), places = Obj("Places").transform;
		ButterflyGameManager m = Add<ButterflyGameManager>(Obj("ButterflyGame"));
		m.goodFX = Clip("good");
		m.badFX = Clip("bad");
		m.clickFX = Clip("click");
		m.lifeHUD = Lives(-7.5f, 4.3f, 0.7f);
		m.wordsGroup = new ObjectSequence[groupNames.Length];
		m.groups = new ObjectSequence[groupNames.Length];
		for (int i = 0; i < groupNames.Length; i++) {
			m.wordsGroup[i] = AddSeq(Prefab(groupWords[i]), words[i]);
			m.groups[i] = AddSprites(Obj(groupNames[i], null, 1 + 2 * i, -4), colours);
			m.groups[i].setCurrentChildIndex(i);
			Box(m.groups[i].gameObject, 1.8f, 1);
		}

		GameObject butterfly = Obj("Butterfly", prefabs);
		Box(butterfly, 1.8f, 1.4f);
		ButterflyPrefabScript script = Add<ButterflyPrefabScript>(butterfly);
		script.butterfly = AddSprites(Obj("Wings", butterfly.transform), colours[0], colours[1], colours[2], colours[3], "white");
		// Wings start on child 4, white, and the frame starts transparent; each word under the
		// butterfly has plain and marked looks.
		script.butterfly.setCurrentChildIndex(4);
		script.frame = Obj("Frame", butterfly.transform);
		AddSprite(script.frame).color = new Color(1, 1, 1, 0);
		script.wordGroup = AddSeq(Obj("Words", butterfly.transform, 0, -0.5f), groupWords);
		for (int i = 0; i < groupNames.Length; i++)
			foreach (GameObject word in AddSeq(script.wordGroup.children[i], words[i]).children)
				AddSeq(word, "plain", "marked");
		m.butterflyPrefab = script;
		m.butterflyPositionIn = new Transform[5];
		m.butterflyPositionOut = new Transform[5];
		for (int i = 0; i < m.butterflyPositionIn.Length; i++) {
			// In positions alternate between y 3 and 1 across x -4 to 6; each Out position is
			// straight above, at y 7.
			m.butterflyPositionIn[i] = PairPlace(places, "Butterfly In " + (i + 1), -4 + 2.5f * i, i % 2 == 0 ? 3 : 1);
			m.butterflyPositionOut[i] = PairPlace(places, "Butterfly Out " + (i + 1), -4 + 2.5f * i, 7);
		}

		m.patrocle = AddSprites(Obj("Patrocle", null, -6.5f, -3), "idle", "hit", "splashed");
		// The splash under the splashed pose has one sprite per colour.
		AddSprites(Obj("Splash", m.patrocle.children[2].transform), colours);
		m.gun = Obj("Gun", null, -5.5f, -2.5f).transform;
		m.gunPosition = PairPlace(places, "Gun Position", -5.5f, -2.5f);
		m.gunColor = AddSprites(Obj("Paint", m.gun), colours[0], colours[1], colours[2], colours[3], "none");
		// Child 4, "none", is the gun's starting paint.
		m.gunColor.setCurrentChildIndex(4);
		m.bulletStartPosition = Obj("Muzzle", m.gun, 1, 0).transform;
		m.bulletPrefab = AddSprites(Obj("Bullet", prefabs), colours);
		ButterflyBullet bullet = Add<ButterflyBullet>(m.bulletPrefab.gameObject);
		bullet.butterflyPositions = m.butterflyPositionIn;
		bullet.patroclePosition = m.patrocle.transform;
		m.starFXPrefab = Effect("Stars", prefabs).GetComponent<ParticleSystem>();
		m.toAsk = 2;
	}
}
