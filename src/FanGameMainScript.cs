/*
 * Drives the fan game: it spawns level prefabs one at a time, plays sounds for their events, and
 * turns hits into collected items or lost lives. The animal button toggles the level between Play
 * and Pause. Reloads and level changes both go through the fade screen: full visibility rebuilds
 * the level at currentLevelIndex and full invisibility re-enables clicks, with canClick off in
 * between.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using DG.Tweening;

public class FanGameMainScript : EduUtils.Interface.MainGameScript {

	public LifeHUD lifeHud;

	public AudioClip GoodFX;
	public AudioClip BadFX;
	public AudioClip ClickFX;

	public BooringLevelManager[] Levels;
	public ParticleSystemCleaner PoofFX;
	public ParticleSystemCleaner StarsFX;
	public ObjectSequence AnimalButton;

	public Transform ReloadButton;
	BooringLevelManager CurrentLevel;
	FadeScreen FSCreen;
	public int currentLevelIndex = 0;
	SoundManager sManager;
	SoundClip GoodFXClip;
	SoundClip BadFXClip;
	SoundClip ClickFXClip;
	public bool canClick = true;

	// Use this for initialization
	void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");
		ClickFXClip = sManager.addSound (ClickFX, "SFX");
		ReloadButton.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += DoReload;
		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += FSCreenEvent;
		AnimalButton.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += FanGameMainScript_MouseEvent;
		ShowLevel ();
	}

	void FanGameMainScript_MouseEvent (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				ClickFXClip.Play ();
				// Child index 0 shows the play state; after acting, the button flips to the other
				// state.
				if (AnimalButton.CurrentChildIndex == 0) {
					CurrentLevel.Play ();
				} else {
					CurrentLevel.Pause ();
				}
				AnimalButton.setCurrentChildIndex (AnimalButton.CurrentChildIndex == 0 ? 1 : 0);
			}
		}
	}

	void FSCreenEvent (FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE)
			ShowLevel ();
		if (state == FadeState.INVISIBLE)
			canClick = true;
	}

	void GameDone ()
	{
		GoodFXClip.Play ();
		canClick = false;
		// Advancing the index before the fade makes ShowLevel build the next level once the screen
		// is covered.
		currentLevelIndex += 1;
		if (currentLevelIndex >= Levels.Length) {
			DG.Tweening.DOTween.KillAll (false);
			Debug.Log ("END GAME GOOD!");
			canClick = false;
			die (1);
		} else {
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}

	void ShowLevel ()
	{
		if (CurrentLevel != null)
			Destroy (CurrentLevel.gameObject);
		// A new copy at the origin each time, so a reload starts from the prefab's initial state.
		CurrentLevel = Instantiate (Levels [currentLevelIndex], Vector3.zero, Quaternion.identity);
		CurrentLevel.gameObject.SetActive (true);
		CurrentLevel.LevelDone += GameDone;
		CurrentLevel.HitEvent += HitDone;
		CurrentLevel.RestartAction += CurrentLevel_RestartAction;
		// Reset so the next click plays.
		AnimalButton.setCurrentChildIndex (0);
	}

	void CurrentLevel_RestartAction ()
	{
		TakeLife (true);
	}

	void HitDone (BooringLevelManager.HitType type, Transform hitTarget)
	{
		// Fans and midpoints are consumed; stones are destroyed and cost a life; obstacles cost a
		// life but remain.
		switch (type) {
		case BooringLevelManager.HitType.fan:
			Instantiate (StarsFX, hitTarget.position, Quaternion.identity);
			GoodFXClip.Play ();
			CurrentLevel.collected += 1;
			Destroy (hitTarget.gameObject);
			break;
		case BooringLevelManager.HitType.midPoint:
			Destroy (hitTarget.gameObject);
			break;
		case BooringLevelManager.HitType.stone:
			Instantiate (PoofFX, hitTarget.position, Quaternion.identity);
			Destroy (hitTarget.gameObject);
			TakeLife (false);
			break;
		case BooringLevelManager.HitType.obstacle:
			Instantiate (PoofFX, hitTarget.position, Quaternion.identity);
			TakeLife (false);
			break;
		}
	}

	void TakeLife (bool restart)
	{
		BadFXClip.Play ();
		if (restart) {
			// A restart costs no life; it reuses the reload path, which does nothing while
			// canClick is false.
			DoReload (null, MouseEventType.CLICK);
			return;
		}
		Debug.Log ("Take life!");
		// At zero lives all tweens stop and the level pauses before die(0).
		if (lifeHud.decreaseLifes () <= 0) {
			DG.Tweening.DOTween.KillAll (false);
			CurrentLevel.Pause ();
			die (0);
			return;
		}
	}

	void DoReload (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.CLICK) {
			if (canClick) {
				canClick = false;
				// Stopping the level freezes its dragging and path updates until the fade replaces
				// it.
				CurrentLevel.stop = true;
				DG.Tweening.DOTween.KillAll (false);
				FSCreen.FadeInOut (0.7f, 0.5f);
			}
		}
	}
}
