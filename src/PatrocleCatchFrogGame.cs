/*
 * Plays the levels in order from Levels, instantiating each level prefab. When a level reports
 * done, a sound plays and a star effect runs. When the effect finishes, the index advances and a
 * fade starts, and the fade's VISIBLE event swaps in the next level. Passing the last level ends
 * the game with die(1).
 */
using UnityEngine;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.Visual;

public class PatrocleCatchFrogGame : MainGameScript
{
    public AudioClip GoodFX;
    public AudioClip ClickFX;
    public AudioClip[] ButtonSounds;
    public LevelGridManager[] Levels;
    public ParticleSystemCleaner starsFX;
    public int levelIndex;

    LevelGridManager currentLevel;
    FadeScreen FSCreen;

    SoundManager sManager;
    SoundClip GoodFXClip;
    SoundClip ClickFXClip;
    SoundClip[] ButtonSoundClips;

    void Start()
    {
        SoundManager.reset();

        // Get singlton instance.
        sManager = SoundManager.getInstance();
        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        ClickFXClip = sManager.addSound(ClickFX, "SFX");

        // Indexed by ClickType value, so the entries follow BARKING, SHORN, JUMP.
        ButtonSoundClips = new SoundClip[ButtonSounds.Length];
        for (int i = 0; i < ButtonSounds.Length; i++) {
            ButtonSoundClips[i] = sManager.addSound(ButtonSounds[i], "SFX");
        }

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += DoFade;
        
        ShowLevel();
    }
     
    void DoFade(FadeScreen target, FadeState state) {

        if (state == FadeState.VISIBLE)
            ShowLevel();
        
    }

    void ShowLevel() {

        // Runs at start and on each fade, replacing the previous level instance.
        if(currentLevel != null ) Destroy(currentLevel.gameObject);
        
        currentLevel = Instantiate(Levels[levelIndex], Vector3.zero, Quaternion.identity);
        currentLevel.gameObject.SetActive(true);
        
        currentLevel.LevelDoneEvent += NextLevel;
        currentLevel.CellClickEvent += CurrentLevel_CellClickEvent;
        currentLevel.ButtonClickEventDone += CurrentLevel_ButtonClickEventDone;
    }

    void CurrentLevel_ButtonClickEventDone(int type)
    {
        // type comes from Patrocle: 0 for a bark, 1 for a lawnm move, 2 for a jump.
        sManager.Play(ButtonSoundClips[type]);
    }

    void CurrentLevel_CellClickEvent()
    {
        ClickFXClip.Play();
    }

    void NextLevel()
    {
        GoodFXClip.Play();
        
        Instantiate(starsFX, Vector3.zero, Quaternion.identity).ParticleSystemDone += DoNext;
        
    }

    void DoNext(ParticleSystemEvent target) {
        levelIndex++;

        // levelIndex is raised first, so after the last level it equals Levels.Length.
        if (levelIndex >= Levels.Length) {
            Debug.Log("END GAME GOOD!");
            die(1);
            return;
        }

        FSCreen.FadeInOut(0.7f, 0.5f);
    }


}
