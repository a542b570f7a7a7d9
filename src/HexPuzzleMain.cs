/*
 * Plays a series of hex puzzle levels by instantiating the prefab at levelIndex and reacting to
 * its events. Start registers the two effect clips, creates a fade screen, hooks the reload button
 * and shows the first level. Both a reload and a finished level go through FadeInOut: when the
 * fade reports VISIBLE the level is rebuilt, and when it reports INVISIBLE clicks are allowed
 * again. A finished level plays a sound and spawns a star effect. When that effect ends, the index
 * advances and the game either ends with die(1) or fades into the next level.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Interface;

public class HexPuzzleMain : MainGameScript
{
    public AudioClip         GoodFX;
    public AudioClip         dropFX;
                             
    public Transform         ReloadButton;
    public LevelHexManager[] Levels;
    public ParticleSystemCleaner StarsFX;

    public int levelIndex;

    /// <summary>
    /// Blocks reload presses from the moment one is accepted, or the last piece lands, until the
    /// next fade has fully cleared.
    /// </summary>
    public bool canClick = true;

    private LevelHexManager        currentLevel;
    private FadeScreen             FSCreen;
    private SoundManager           sManager;
    private SoundClip              GoodFXClip;
    private SoundClip              DropFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        DropFXClip = sManager.addSound(dropFX, "SFX");

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += DoFade;
        ReloadButton.gameObject.AddComponent<MouseEventSystem>().MouseEvent += DoReload;

       
        ShowLevel();
    }
    private void DoReload(GameObject target, MouseEventType type)
    {
      if (type == MouseEventType.DOWN && canClick)
        {
            canClick = false;
            // The old level stops being active under the fade; ShowLevel destroys it once the
            // screen is covered.
            currentLevel.enabled = false;
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
    }
    private void DoFade(FadeScreen target, FadeState state)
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
    /// <summary>
    /// Used both to reload, with the same index, and to advance, with an incremented index, so
    /// levelIndex must be inside Levels. Destroying the old clone first keeps only one level alive.
    /// </summary>
    private void ShowLevel()
    {
        if (currentLevel != null)
        {
            Destroy(currentLevel.gameObject);
        }
        currentLevel = Instantiate(Levels[levelIndex], Vector3.zero, Quaternion.identity);
        // Activates the clone so its Start runs and subscribes to its parts.
        currentLevel.gameObject.SetActive(true);
        currentLevel.DoneLevel += LevelDOne;
        currentLevel.DropDone += CurrentLevel_DropDone;
    }

    /// <summary>
    /// Every placement first arrives with false and plays the drop sound; only the final placement
    /// also sends true, which locks reload until the next fade clears.
    /// </summary>
    private void CurrentLevel_DropDone(bool done)
    {
        if(done)
        {
           canClick = false;
        }
        else
        {
            sManager.Play(DropFXClip);
        }
    }

    private void LevelDOne()
    {
        GoodFXClip.Play();
        var star = Instantiate(StarsFX, Vector3.zero, Quaternion.identity);
        star.ParticleSystemDone += ParticleDone;
    }
    /// <summary>
    /// With 3 levels, finishing index 2 makes levelIndex 3, which is at least Levels.Length, so the
    /// game ends without another fade.
    /// </summary>
    private void ParticleDone(ParticleSystemEvent target)
    {
        levelIndex++;
      
        if (levelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);           
            return;
        }
       
        FSCreen.FadeInOut(0.7f, 0.5f);
    }
}
