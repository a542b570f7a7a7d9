/*
 * Steps through level prefabs: ShowLevel destroys the previous InputHandler copy, instantiates
 * Levels[currentLevelIndex] and listens for its LevelDone. A completed level plays a sound and a
 * star effect; when the particles finish, the index advances and a fade cycle calls ShowLevel at
 * its VISIBLE point, or die(1) ends the game after the last level. The reload button runs the same
 * fade cycle without advancing, rebuilding the current level from its prefab.
 */
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Interface;
using EduUtils.Sound;
using UnityEngine;

public class LineGame : MainGameScript
{
    public AudioClip GoodFX;
     
    public Transform ReloadButton;
    public InputHandler[] Levels;
    FadeScreen FSCreen;
    public int currentLevelIndex;
    public ParticleSystemCleaner StarsFX;
    InputHandler CurrentLevel;
    private SoundManager sManager;
    private SoundClip GoodFXClip;
    /// <summary>
    /// Locks the reload button from a press, or from a level completion, until the fade screen is
    /// INVISIBLE again.
    /// </summary>
    public bool canClick = true;

    // Use this for initialization
    void Start()
    {

        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += DoFadeEvent;
        ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += LineGame_ReloadEvent;
        
        ShowLevel();
    }

    private void LineGame_ReloadEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESSED && canClick)
        {
            canClick = false;
            FSCreen.FadeInOut(delayTime: 0.7f, fillRate: 0.5f);
        }
            
    }

    private void DoFadeEvent(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            ShowLevel();
        }
        if (state == FadeState.INVISIBLE)
        {
            canClick = true;
        }
    }

    void NextLevel()
    {
        GoodFXClip.Play();
        canClick = false;
        // DoNext waits for the spawned particle effect to report it is done.
        Instantiate(StarsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += DoNext;

    }

    void DoNext(ParticleSystemEvent target)
    {
        currentLevelIndex++;
        // With three levels, indices 0 to 2 are played and the increment to 3 calls die(1).
        if (currentLevelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            FSCreen.FadeInOut(delayTime: 0.7f, fillRate: 0.5f);
        }
    }

    void ShowLevel()
    {
        if (CurrentLevel != null)
        {
            Destroy(CurrentLevel.gameObject);
        }
        CurrentLevel = Instantiate(Levels[currentLevelIndex], Levels[currentLevelIndex].transform.position, Quaternion.identity);
        // Makes the copy active even if the prefab stored in Levels is inactive.
        CurrentLevel.gameObject.SetActive(true);
        CurrentLevel.LevelDone += NextLevel;
    }

}
