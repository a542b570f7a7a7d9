/*
 * Runs a spelling round in which the player clicks one of several little signs, and a click counts
 * as correct when that sign shows the same child index as the big sign. Start registers the
 * sounds, a fade screen and the click handlers, then puts the first question. A correct click
 * plays a sequence that walks the character along a path and fades the screen, and the fade's
 * INVISIBLE event puts the next question. A wrong click dims that sign, costs a life and plays a
 * short animation, and die(0) ends the game when lives run out. canClick gates input between a
 * correct answer and the next question being ready, and die(1) ends the game after toAsk
 * questions.
 */
using System.Collections;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Sound;
using EduUtils.Visual.FadeScreen;
using System.Collections.Generic;

public class BuratinoSpellingGameManager : MainGameScript {

    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;
    public Animator buratino;
    public ObjectSequence bigSign;
    public ObjectSequence[] littleSigns;
    public ObjectSequence decorations;

    public float burationStartPosition;
    public float burationOutOfScenePosition;
    public int toAsk;
    /// <summary>
    /// Incremented at the start of every PutQuestion, so it is 1 during the first question and
    /// exceeds toAsk once all questions are done.
    /// </summary>
    [ReadOnly]
    public int asked;

    private BigSignWordRandom bigSignRandomizer;
    private BurationPathMove burationPath;
    private FadeScreen fadeScreen;
    /// <summary>
    /// Signs already answered wrongly in the current question. PutQuestion recreates the list, so
    /// clicks on these signs are ignored only until the next question.
    /// </summary>
    private List<ObjectSequence> littleSignBadClick;
    private bool canClick;
    /// <summary>
    /// True while BadClick waits, so that repeated wrong clicks don't start overlapping coroutines.
    /// </summary>
    private bool animIsPlaying;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    // Use this for initialization
    void Start () {

        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        burationPath = buratino.GetComponent<BurationPathMove>();
        bigSignRandomizer = bigSign.GetComponent<BigSignWordRandom>();
        bigSignRandomizer.CreateRandomizer();

        for (int i = 0; i < littleSigns.Length; i++)
        {
            // Each little sign gets a click component whose handler receives the sign itself,
            // which doLittleSignClick checks against the bad-click list and the big sign.
            littleSigns[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doLittleSignClick;
   
        }
        

        // Only the first question is put from here; every later one comes from the fade event.
        PutQuestion();

    }

    private void doLittleSignClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            if (littleSignBadClick.Contains(target))
                return;

            // For example, a sign showing child 2 is correct only while the big sign also shows
            // child 2.
            if (target.CurrentChildIndex == bigSign.CurrentChildIndex)
            {
                canClick = false;
                Debug.Log("GOOD");
                sManager.Play(goodFXClip);
                StartCoroutine(EndLevelGood(target));
            }
            else
            {
                // Dims the wrong sign to 0.6 alpha over one second, so it stays visible but
                // marked.
                ChangeColor(target, 0.6f, 1f);
                littleSignBadClick.Add(target);
                Debug.Log("BAD");
            
                sManager.Play(badFXClip);
                if (lifeHUD.decreaseLifes() <= 0)
                {
                    canClick = false;
                    Debug.Log("End Game Bad");
                    die(0);
                }
                else
                {
                    if (!animIsPlaying)
                        StartCoroutine(BadClick());

                    // StartCoroutine runs BadClick up to its first wait before this line, so the
                    // flag is already true for the whole one-second wait and BadClick clears it
                    // afterwards.
                    animIsPlaying = true;
                }
   
            }
            
        }
    }

    private IEnumerator BadClick() {
        buratino.Play("buratino_bad");
        yield return new WaitForSeconds(1f);
        // If a correct click or game over happened during the wait, the idle animation is not
        // forced back over it.
        if (canClick)
            buratino.Play("buratino_idle");

        animIsPlaying = false;
    }

    private IEnumerator EndLevelGood(ObjectSequence littleSign)
    {
        buratino.Play("buratino_idle");
        CompleteBigSign();
        ChangeLittleSignColor(littleSign);
        yield return new WaitForSeconds(0.5f);
        MoveBurationOnPath(littleSign);
        yield return new WaitForSeconds(0.5f);
        // The next question is not put here; it waits for doFadeScreen to see the fade reach
        // INVISIBLE.
        fadeScreen.FadeInOut(0.7f, 0.5f);
    }

    private void CompleteBigSign() {
        // Shows the first child of the entry currently selected inside the big sign.
        GameObject currentSign = bigSign.GetCurrentSavedComponent<ObjectSequence>().CurrentChild;
        GameObject spriteCompleteWord = currentSign.transform.GetChild(0).gameObject;
        spriteCompleteWord.SetActive(true);
    }

    private void ChangeLittleSignColor(ObjectSequence littleSign) {
        for (int i = 0; i < littleSigns.Length; i++)
        {
            // Signs are compared by shown child index, not by reference, so any sign showing the
            // chosen index stays visible and the rest fade to zero alpha.
            if (littleSign.CurrentChildIndex != littleSigns[i].CurrentChildIndex)
            {
                ChangeColor(littleSigns[i], 0, 1f);
            }
        }
    }

    private void ChangeColor(ObjectSequence objectSequence, float alfa, float duration) {
        SpriteRenderer[] currentLittleSignSprite = objectSequence.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteChild in currentLittleSignSprite)
        {
            spriteChild.DOFade(alfa, duration).SetEase(Ease.Linear);
        }
    }

    private void MoveBurationOnPath(ObjectSequence littleSign) {
        // SelectPath returns null for any index outside 0 to 3.
        Vector3[] path = burationPath.SelectPath((int)littleSign.CurrentChildIndex);
        buratino.transform.DOPath(path, 1.5f, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear);

        // Only on path 0, the character shrinks to 0.4 scale between 0.7 s and 1.0 s of the 1.5 s
        // walk.
        if (littleSign.CurrentChildIndex == 0)
            buratino.transform.DOScale(Vector3.one * 0.4f, 0.3f).SetEase(Ease.Linear).SetDelay(0.7f);

        buratino.Play("buratino_walk");
    }

    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.INVISIBLE)
        {
            PutQuestion();
        }
    }

    private void PutQuestion()
    {
        asked++;
        if (asked > toAsk)
        {
            Debug.Log("END GAME GOOD");
            die(1);
            return;
        }

        // The decoration index is zero-based, so question 2 shows decoration child 1.
        decorations.setCurrentChildIndex((uint)asked - 1);
        
        for (int i = 0; i < littleSigns.Length; i++)
        {
            // A duration of 0 restores full alpha at once on every sign, including the dimmed and
            // faded ones.
            ChangeColor(littleSigns[i], 1, 0);
        }

        littleSignBadClick = new List<ObjectSequence>();


        bigSignRandomizer.RandomQuestion();

        // On the first question the character stays where it is and clicks are enabled at once.
        // Later questions first walk the character back in.
        if (asked != 1)
        {
            StartCoroutine(MoveBuratinoInScene());
        }
        else
        {
            canClick = true;
        }
    }

    /// <summary>
    /// Waits half a second, resets the character off scene, moves it to burationStartPosition over
    /// one second, and only then enables clicks.
    /// </summary>
    private IEnumerator MoveBuratinoInScene() {
        yield return new WaitForSeconds(0.5f);
        ResetBuratino();
        buratino.transform.DOMoveX(burationStartPosition, 1).SetEase(Ease.Linear);
        yield return new WaitForSeconds(1);
        buratino.Play("buratino_idle");
        canClick = true;

    }

    private void ResetBuratino()
    {
        // Resets y and z to 0 and the scale to one, which undoes the 0.4 shrink from path 0.
        buratino.transform.position = new Vector3(burationOutOfScenePosition, 0, 0);
        buratino.transform.localScale = Vector3.one;
    }
}
