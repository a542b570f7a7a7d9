/*
 * Runs the coin-dragger game by showing one level instance at a time, advancing when that level
 * reports completion and replaying it from the reload button. Advancing and reloading both go
 * through a full-screen fade whose VISIBLE callback destroys the old instance and spawns
 * Levels[currentLevelIndex]. A reload therefore replays the same level, and an advance shows the
 * next one. canClick blocks reloads from the start of a fade until it clears, and also once the
 * coin stops dragging. Past the last level, die(1) ends the game.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Sound;

public class CoinDragerGame : MainGameScript {
	
	public AudioClip GoodFX;
	public CoinDraggerLevel[] Levels;
	public GameObject ReloadButton;
	public int currentLevelIndex;
	
	private CoinDraggerLevel currentLevel;
	
	private EduUtils.Visual.FadeScreen.FadeScreen FSCreen;
	
	private SoundManager sManager;
	private SoundClip GoodFXClip;
	
	public bool canClick = true;
	
	// Use this for initialization
	void Start () {
		SoundManager.reset();
		sManager = SoundManager.getInstance();
		
		GoodFXClip = sManager.addSound(GoodFX, "SFX");
		
		foreach (CoinDraggerLevel cdl in Levels){
			cdl.LoadNextLevel += ShowLevel;
		}
		
		ReloadButton.AddComponent<MouseEventSystem>().MouseEvent += DoReload;
		
		FSCreen = EduUtils.Visual.FadeScreen.FadeScreen.CreateFadeScreen(EduUtils.Visual.FadeScreen.FadeState.INVISIBLE,"foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;
		
		ShowLevel();
	}

	void FSCreen_FadeEvent (EduUtils.Visual.FadeScreen.FadeScreen target, EduUtils.Visual.FadeScreen.FadeState state)
	{
		// The level is swapped under full cover, and clicks come back once the fade has cleared.
		if (state == EduUtils.Visual.FadeScreen.FadeState.VISIBLE)
			ShowLevel();
		if (state == EduUtils.Visual.FadeScreen.FadeState.INVISIBLE)
			canClick = true;
	}

	void DoReload (GameObject target, MouseEventType type)
	{
		// The index is left unchanged here, so the fade brings back a fresh copy of the current
		// level.
		if (type == MouseEventType.DOWN && canClick){
			canClick = false;
			FSCreen.FadeInOut(0.7f, 0.5f);
		}
	}
	
	/// <summary>
	/// Runs when the shown level completes. The index moves forward before the fade so that the
	/// VISIBLE callback shows the next level. For example, with 3 levels, finishing index 2 gives
	/// 3, and the game ends without a fade.
	/// </summary>
	void LoadLevel(){
		GoodFXClip.Play();
		
		currentLevelIndex ++;
		
		if (currentLevelIndex >= Levels.Length){
			Debug.Log("END GAME GOOD!");
			die(1);
			return;
		}
		
		canClick = false;
		FSCreen.FadeInOut(0.7f, 0.5f);
	}
	
	void ShowLevel(){
		if (currentLevel != null)
			GameObject.Destroy(currentLevel.gameObject);
		
		// The copy spawns at the prefab's own position, and the handlers below are hooked on that
		// copy.
		currentLevel = GameObject.Instantiate(Levels[currentLevelIndex], Levels[currentLevelIndex].transform.position, Quaternion.identity);
		currentLevel.gameObject.SetActive(true);
		
		currentLevel.LoadNextLevel += LoadLevel;
		currentLevel.StopDrag += CurrentLevel_StopDrag;
		
	}

	/// <summary>
	/// Blocks reloads once the coin is leaving; the next fade's INVISIBLE state turns them back on.
	/// </summary>
	void CurrentLevel_StopDrag ()
	{
		canClick = false;
	}
}
