/*
 * Runs the unblock game by showing one LevelGrid instance at a time at the world origin. The
 * reload button fades out and back in, and the VISIBLE callback destroys the old instance and
 * spawns Levels[currenLevelIndex]. A reload therefore replays the same level, while a level
 * reporting completion bumps the index first and so shows the next one. canClick blocks reloads
 * from the start of a fade until the fade clears, and also after the level deactivates.
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;

public class SnapToGrid : MainGameScript {

	public LevelGrid[] Levels;
	public Transform ReloadButton;
	
	public int currenLevelIndex;
	
	private LevelGrid currentLevel;
	
	private FadeScreen FSCreen;
	
	public bool canClick = true;
	
	// Use this for initialization
	void Start () {
		
		ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += SnapToGrid_ReloadLevel;
		
		FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE,"foreground9");
		FSCreen.FadeEvent += FSCreen_FadeEvent;

		ShowLevel();
	}

	void FSCreen_FadeEvent (FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE)
			ShowLevel();
		if (state == FadeState.INVISIBLE)
			canClick = true;
	}

	void SnapToGrid_ReloadLevel (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && canClick){
			// Dragging on the current level is switched off before the fade, so nothing moves
			// while it is hidden.
			currentLevel.drag = false;
			canClick = false;
			FSCreen.FadeInOut(0.7f, 0.5f);
		}
	}
	
	private void ShowLevel(){
		if (currentLevel != null)
			Destroy(currentLevel.gameObject);
		
		currentLevel = GameObject.Instantiate(Levels[currenLevelIndex], Vector3.zero, Quaternion.identity);
		currentLevel.gameObject.SetActive(true);
		
		currentLevel.LevelDoneAction += CurrentLevel_LevelDoneAction;
		
		currentLevel.DeactivateEvent += CurrentLevel_DeactivateEvent;
	}

	void CurrentLevel_DeactivateEvent ()
	{
		canClick = false;
	}

	void CurrentLevel_LevelDoneAction ()
	{
		// The index moves forward before the fade, so the VISIBLE callback spawns the next level.
		currenLevelIndex ++;
		
		// Past the last level the game is won, with no fade.
		if (currenLevelIndex >= Levels.Length){
			Debug.Log("END GAME GOOD!");
			die(1);
			return;
		}
		
		FSCreen.FadeInOut(0.7f,0.5f);
		
	}
}
