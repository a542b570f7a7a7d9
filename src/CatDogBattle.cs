/*
 * Drives the cat and dog game. After the selector reports a character, a random battle level
 * prefab is spawned and initialized with that choice, and its throw, hit and done events are
 * turned into sound effects. The level's outcome ends the game through die: 0 for a player death
 * and 1 otherwise.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual.FadeScreen;

public class CatDogBattle : MainGameScript {

	public AudioClip GoodFX;
	public AudioClip BadFX;
	public AudioClip SwishFX;
	public BattleLevelManager[] Levels;
	public BattleCharacterSelector selector;
	public int currentLevelIndex;
	private BattleLevelManager currentLevel;
	private FadeScreen FSCreen;
	private SoundManager sManager;
	private SoundClip GoodFXClip;
	private SoundClip BadFXClip;
	private SoundClip SwishFXClip;

	private void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();

		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");
		SwishFXClip = sManager.addSound (SwishFX, "SFX");

		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;
		selector.SelectedDone += ShowLevel;
	}

	void FSCreen_FadeEvent(FadeScreen target, FadeState state){
		// A full fade on this screen also ends the game as a success.
		if (state == FadeState.VISIBLE) {
			die (1);
		}
	}

	void ShowLevel(int charIndex){
		if (currentLevel != null) {
			Destroy (currentLevel.gameObject);
		}
		// Random.Range with int bounds excludes the upper bound, so any index from 0 to
		// Levels.Length - 1 can come up.
		currentLevelIndex = Random.Range (0, Levels.Length);
		currentLevel = Instantiate (Levels [currentLevelIndex], Vector3.zero, Quaternion.identity);
		currentLevel.gameObject.SetActive (true);
		currentLevel.Init (charIndex);
		currentLevel.LevelDone +=  CurrentLevel_LevelDone;
		currentLevel.ThrewEvent += CurrentLevel_ThrewEvent;
		currentLevel.HitEvent += CurrentLevel_HitEvent;
	}

	void CurrentLevel_HitEvent(bool hit){
		if (hit) {
			GoodFXClip.Play ();
		} else {
			BadFXClip.Play ();
		}
	}

	void CurrentLevel_ThrewEvent(){
		SwishFXClip.Play ();
	}

	void CurrentLevel_LevelDone(bool playerDeath){
		if (playerDeath) {
			BadFXClip.Play ();
			Debug.Log ("END GAME BAD!");
			Destroy (currentLevel.gameObject);
			// Stops every running tween, including self-repeating ones such as looping movement,
			// before the scene ends.
			DOTween.KillAll ();
			die (0);
		} else {
			GoodFXClip.Play ();
			Debug.Log ("END GAME GOOD!");
			Destroy (currentLevel.gameObject);
			DOTween.KillAll ();
			die (1);
		}
	}
}
