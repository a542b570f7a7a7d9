/*
 * Cycles through LevelManager prefabs and plays sounds for their click and collect events. The
 * reload button and a level's own reload request both fade the screen out and back; the VISIBLE
 * state rebuilds the level at currentLevelIndex and INVISIBLE re-enables clicks. Finishing the
 * last level destroys it and calls die(1).
 */
using UnityEngine;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;
using UnityEngine.Events;

public class RotateProperMain : EduUtils.Interface.MainGameScript {

	public LevelManager[] Levels;

	public AudioClip GoodFX;
	public AudioClip ClickFX;

	private LevelManager currentLevel;
	public int currentLevelIndex = 0;
	private FadeScreen FSCreen;
	public Transform ReloadButton;
	private EduUtils.Sound.SoundManager sManager;

	private EduUtils.Sound.SoundClip GoodFXClip;
	private EduUtils.Sound.SoundClip ClickFXClip;

	public bool canClick = true;

	// Use this for initialization
	void Start () {

		EduUtils.Sound.SoundManager.reset ();
		sManager = EduUtils.Sound.SoundManager.getInstance ();
		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		ClickFXClip = sManager.addSound (ClickFX, "SFX");

		ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ReloadLevel;
		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += DoFade;
		ShowLevel ();
	}

	void DoFade(FadeScreen target, FadeState state)
	{
		// Transition states are ignored; only the end states act.
		if (state == FadeState.IN_TRANSITION)
			return;
		if (state == FadeState.VISIBLE)
			ShowLevel ();
		if (state == FadeState.INVISIBLE)
			canClick = true;
	}

	void ReloadLevel(GameObject target, MouseEventType type )
	{
		if (type == MouseEventType.CLICK)
		{
			if (canClick) {
				ClickFXClip.Play ();
				canClick = false;
				FSCreen.FadeInOut (0.7f, 0.5f);
			}
		}
	}

	void ShowLevel ()
	{
		if (currentLevel != null)
			Destroy (currentLevel.gameObject);
		// Each copy is placed where the prefab itself sits.
		currentLevel = Instantiate (Levels [currentLevelIndex], Levels [currentLevelIndex].transform.position, Quaternion.identity);
		currentLevel.gameObject.SetActive (true);
		currentLevel.LevelDone += GameDone;
		currentLevel.ClickDone += CurrentLevel_ClickDone;
		currentLevel.CollectEvent += DoGoodFX;
		currentLevel.ReloadLevelEvent +=  CurrentLevel_ReloadLevelEvent;
	}

	void CurrentLevel_ClickDone ()
	{
		ClickFXClip.Play ();
	}

	void DoGoodFX()
	{
		GoodFXClip.Play ();
	}

	void CurrentLevel_ReloadLevelEvent ()
	{
		// Forcing canClick lets a level-requested reload go through even while the button is
		// locked.
		canClick = true;
		ReloadLevel (null, MouseEventType.CLICK);
	}

	void GameDone()
	{
		GoodFXClip.Play ();
		// Example: with 3 levels, finishing index 2 makes it 3, which ends the game instead of
		// fading.
		currentLevelIndex += 1;
		if(currentLevelIndex>=Levels.Length){
			if(currentLevel!=null)
				Destroy(currentLevel.gameObject);
			Debug.Log("END GAME GOOD!");
			die(1);
		}else{
			FSCreen.FadeInOut (0.7f, 0.5f);
		}
	}

}
