/*
 * Runs the level sequence with one instance of the current level prefab at a time, a life counter,
 * sound effects, a reload button and a minimap preview. Transitions go through the fade screen:
 * FadeInOut covers the screen, the VISIBLE callback rebuilds the level at levelIndex, and the
 * INVISIBLE callback re-enables clicking and the arrows. Completion advances levelIndex, while
 * reloads and deaths keep it and may cost a life; running out of lives or levels calls die.
 */
using System;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Interface;
using EduUtils.Visual.FadeScreen;
using EduUtils.Visual;
using UnityEngine;
using EduUtils.Common;
using FadeScreen = EduUtils.Visual.FadeScreen.FadeScreen;

using EduUtils.Sound;
using Random = UnityEngine.Random;

public class GuliverPuzzleGame : MainGameScript
{
    public LifeHUD lifeHud;

    public AudioClip GoodFX;
    public  AudioClip badFX;
    SoundManager sManager;
    private SoundClip GoodFXClip;
    private SoundClip BadFXClip;

    public Camera cam;
    public Transform[] Arrows;

    public LevelActionActivity[] Levels;

    public Transform ReloadBtn;
    FadeScreen FSCreen;

    public int levelIndex = 0;
    public ObjectSequence minimap;

    public bool canClick = true;

    public GameObject frame;
    LevelActionActivity CurrentLevel;

    Vector3 minimapPosition;


    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        GoodFXClip = sManager.addSound(GoodFX, "SFX");
        BadFXClip = sManager.addSound(badFX, "SFX");

        minimapPosition = minimap.transform.localPosition;

        ReloadBtn.gameObject.AddComponent<MouseEventSystem>().MouseEvent += ReloadLevelClick;

        FSCreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        FSCreen.FadeEvent += DoFade;
        FSCreen.transform.SetParent(cam.transform);

        minimap.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doMinimapClick;
        ShowLevel();


    }

    void doMinimapClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN)
        {
            // Opening the preview shows the minimap at full scale at local z 10, hides the frame
            // and freezes the player; closing restores quarter scale and the saved position.
            isPreviewOpen = !isPreviewOpen;
            if (isPreviewOpen)
            {
                minimap.transform.localScale = Vector3.one;
                minimap.transform.localPosition = new Vector3(0,0,10f);
                frame.SetActive(false);
                CurrentLevel.guliver.canMove = false;
            }
            else
            {
                minimap.transform.localScale = Vector3.one/4f;
                minimap.transform.localPosition = minimapPosition;
                CurrentLevel.guliver.canMove = true;
                frame.SetActive(true);
            }
        }
    }

    void DoFade(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            ShowLevel();
        }

        if(state == FadeState.INVISIBLE)
        {
            canClick = true;
            foreach(Transform x in Arrows)
            {

                x.gameObject.SetActive(true);
            }
        }
    }



    bool isPreviewOpen = false;

    void ShowLevel()
    {
        if (CurrentLevel != null)
        {
            // The previous level instance is destroyed before the next is created, so only one
            // level exists at a time.
            Destroy(CurrentLevel.gameObject);
        }

        CurrentLevel = Instantiate(Levels[levelIndex], Vector3.zero, Quaternion.identity);
        minimap.setCurrentChildIndex(levelIndex);
        // A level created while the preview is open starts frozen.
        if (isPreviewOpen)
        {
            CurrentLevel.guliver.canMove = false;
        }
        CurrentLevel.gameObject.SetActive(true);
        CurrentLevel.LevelDoneEvent += DoneLevel;
        CurrentLevel.OnReloadEvent += DoReload;
        CurrentLevel.OnDisableEvent += DisableThis;
    }

    /// <summary>
    /// Raised on laser death: the life is taken here, and the later DoReload(false) from the
    /// finished effect only fades. When lives run out, DoReload is detached, so that later request
    /// starts no fade.
    /// </summary>
    void  DisableThis()
    {
        Debug.Log("disable");
        int lifesleft = lifeHud.decreaseLifes();
        if (lifesleft <= 0)
        {
            Debug.Log("END GAME BAD!");
            CurrentLevel.guliver.canMove = false;
            CurrentLevel.OnReloadEvent -= DoReload;
            die(0);
        }
        else
        {
            BadFXClip.Play();
            canClick = false;
        }
    }

    void DoReload(bool takeLife)
    {
        Debug.Log("reload");
        // Without a life cost, as after a laser death, the level simply fades and reloads.
        if (!takeLife)
        {
            canClick = false;
            FSCreen.FadeInOut(0.7f, 0.5f);
            return;
        }

        // Falls and crane kills cost a life; zero or fewer remaining ends the game with die(0).
        int lifesleft = lifeHud.decreaseLifes();

        if (lifesleft <= 0)
        {
            Debug.Log("END GAME BAD!");
            CurrentLevel.guliver.canMove = false;
            die(0);
        }
        else
        {
            BadFXClip.Play();
            canClick = false;
            FSCreen.FadeInOut(0.7f, 0.5f);
        }

    }



    void DoneLevel()
    {
        canClick = false;
        levelIndex++;
        GoodFXClip.Play();
        // Example with three levels: finishing index 2 raises levelIndex to 3, which is not below
        // Levels.Length, so die(1) ends the game instead of fading.
        if (levelIndex >= Levels.Length)
        {
            Debug.Log("END GAME GOOD!");
            die(1);
        }
        else
        {
            FSCreen.FadeInOut(0.7f, 0.5f);
        }
    }

    void ReloadLevelClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // The arrows stay hidden until the fade reaches INVISIBLE again.
            foreach (Transform x in Arrows)
            {
                x.gameObject.SetActive(false);
            }

            canClick = false;
            FSCreen.FadeInOut(0.7f,0.5f);
        }
    }

  

  
}
