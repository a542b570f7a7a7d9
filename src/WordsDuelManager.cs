/*
 * Runs rounds of a word-matching duel. Each round shows a random word set on the shield and fills
 * four flags with words, some from that set and some from one other set. The player pairs a flag
 * with one of two characters. A correct pair sends the flag to that character's sword; a wrong one
 * costs a life and plays a short reaction. Once both characters are matched, a fade plays, and its
 * INVISIBLE event starts the next round. canClick blocks input while flags slide in and while
 * answers animate. The game ends with die(1) after toAsk rounds or die(0) when lives run out.
 */
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using UnityEngine;
using System.Collections;

public class WordsDuelManager : EduUtils.Interface.MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public AudioClip clickFX;
    public LifeHUD lifeHUD;
    public ObjectSequence patrocle;
    public ObjectSequence croitoras;

    public Transform shield;
    public ObjectSequence sheildWords;
    public ObjectSequence[] flagsWords;
    public SpriteRenderer[] flags;

    public Transform[] flagPositionsIn;
    public Transform[] flagPositionsOut;
    public Transform[] shieldPositionInOut;

    /// <summary>
    /// PutQuestion increments asked before comparing. With toAsk 3, the fourth call ends the game
    /// instead of showing a round.
    /// </summary>
    public int toAsk;
    [ReadOnly]
    public int asked;

    [ReadOnly]
    public ObjectSequence tempCharacter;
    [ReadOnly]
    public ObjectSequence tempFlagWord;

    [ReadOnly]
    public bool sinonimGood;
    [ReadOnly]
    public bool antonimGood;

    Randomizer shieldWordsRandom;
    FadeScreen fadeScreen;

    int badIndex;
    int goodIndex;

    /// <summary>
    /// Characters already matched this round. Clicks on them are ignored, and PutQuestion returns
    /// them to child 0 and clears the list.
    /// </summary>
    List<ObjectSequence> characterGood = new List<ObjectSequence>();

    bool canClick;

    EduUtils.Sound.SoundManager sManager;
    SoundClip goodFXClip;
    SoundClip badFXClip;
    SoundClip clickFXClip;

    // Use this for initialization
    void Start()
    {
        // The sound manager is reset before the clips are registered on the fresh instance.
        SoundManager.reset();
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
        fadeScreen.FadeEvent += doFadeScreen;

        shieldWordsRandom = new Randomizer(sheildWords.children);

        //Flags
        for (int i = 0; i < flagsWords.Length; i++)
        {
            flagsWords[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doFlagClick;
        }

        patrocle.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doCharacterClick;
        croitoras.gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doCharacterClick;

        PutQuestion();
    }

    void doFlagClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            HoverTempTarget(false);

            //Snap
            if (tempCharacter == null)
            {
                sManager.Play(clickFXClip);
            }

            //Deselect Flag
            if (tempFlagWord == target)
            {
                tempFlagWord = null;
                return;
            }
            tempFlagWord = target;
            HoverTempTarget(true);
            CheckAnswer();
        }
    }

    void doCharacterClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {
            HoverTempTarget(false);

            if (tempFlagWord == null)
            {
                sManager.Play(clickFXClip);
            }

            //Deselect Character
            if (tempCharacter == target)
            {
                tempCharacter = null;
                return;
            }
            tempCharacter = target;

            // An already matched character cannot be selected again. The selection is dropped, and
            // outlines stay off.
            if (characterGood.Contains(tempCharacter))
            {
                tempCharacter = null;
                return;
            }

            HoverTempTarget(true);
            CheckAnswer();
        }
    }

    void HoverTempTarget(bool enabled)
    {
        if (tempFlagWord != null)
        {
            tempFlagWord.transform.parent.gameObject.GetComponent<_2dxFX_Outline>().enabled = enabled;
        }

        if (tempCharacter != null)
        {
            tempCharacter.CurrentChild.GetComponent<_2dxFX_Outline>().enabled = enabled;
        }
    }

    void CheckAnswer()
    {
        if (tempCharacter != null && tempFlagWord != null)
        {
            HoverTempTarget(false);
            canClick = false;
            // patrocle maps to 0 and the other character to 1. The flag is correct only if its
            // nested word index equals this value and its own set index equals goodIndex. For
            // example, with goodIndex 3 and patrocle selected, a flag on set 3 showing inner word
            // 0 is correct.
            int index = tempCharacter == patrocle ? 0 : 1;
            ObjectSequence flagWord = tempFlagWord.GetCurrentSavedComponent<ObjectSequence>();

            if (flagWord.CurrentChildIndex == index && tempFlagWord.CurrentChildIndex == goodIndex)
            {
                //Good Answer
                sManager.Play(goodFXClip);
                characterGood.Add(tempCharacter);

                if (index == 0)
                {
                    sinonimGood = true;
                }
                else
                {
                    antonimGood = true;
                }
                CharacterGoodAnim(tempCharacter, index);
            }
            else
            {
                //Wrong
                sManager.Play(badFXClip);
                TakeLife();
                // Shows child 2 for one second, then child 0. It then clears both selections and
                // re-enables clicks.
                StartCoroutine(CharacterBad(tempCharacter));
            }
        }
    }

    void TakeLife()
    {
        // decreaseLifes returns the lives left. Reaching zero or fewer ends the game with die(0).
        int lifes = lifeHUD.decreaseLifes();
        if (lifes <= 0)
        {
            Debug.Log("End Game Bad");
            die(0);
        }
    }

    IEnumerator CharacterBad(ObjectSequence character)
    {
        character.setCurrentChildIndex(2);
        yield return new WaitForSeconds(1f);

        character.setCurrentChildIndex(0);
        ResetTempCharacter();

        canClick = true;
    }

    void ResetTempCharacter()
    {
        tempFlagWord = null;
        tempCharacter = null;
    }

    void CharacterGoodAnim(ObjectSequence character, int index)
    {
        //Character Good Animation
        //Move Temp Flag
        character.setCurrentChildIndex(1);
        // The first child of the character's active frame holds the sword word. It is set to the
        // same set and inner word as the matched flag and stays hidden until the flag arrives.
        Transform child = character.CurrentChild.transform.GetChild(0);

        //Put correct words
        child.GetComponent<ObjectSequence>().setCurrentChildIndex(goodIndex);
        child.GetComponent<ObjectSequence>().GetCurrentSavedComponent<ObjectSequence>().setCurrentChildIndex(index);
        child.gameObject.SetActive(false);

        MoveFlagToSword(child);
    }

    void MoveFlagToSword(Transform wordSword)
    {
        Transform tempFlag = tempFlagWord.transform.parent;
        tempFlag.DOMove(wordSword.position, 1f).SetEase(Ease.Linear);
        tempFlagWord.gameObject.SetActive(false);

        // The flag's parent moves to the sword while fading out over one second, with its word
        // hidden. On completion the sword word appears and the flag is hidden. The flag's word
        // object is re-enabled so it shows again when MoveFlagOut reactivates the flag next round.
        tempFlag.GetComponent<SpriteRenderer>().DOFade(0, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            wordSword.gameObject.SetActive(true);
            tempFlag.gameObject.SetActive(false);
            tempFlagWord.gameObject.SetActive(true);

            StartCoroutine(CheckLevel());
        });
    }

    IEnumerator CheckLevel()
    {
        ResetTempCharacter();

        // Both characters matched: after a one-second wait, the fade leads to the next round.
        // Otherwise clicks reopen for the remaining character.
        if (sinonimGood && antonimGood)
        {
            yield return new WaitForSeconds(1);
            fadeScreen.FadeInOut(.7f, .5f);
        }
        else
        {
            canClick = true;
        }
    }

    void doFadeScreen(FadeScreen target, FadeState state)
    {
        // Only the INVISIBLE state starts a new round.
        if (state == FadeState.INVISIBLE)
        {
            PutQuestion();
        }
    }

    void PutQuestion()
    {
        asked++;
        if (asked > toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        // Flags and shield are reset off-screen before new words are assigned, so the slide-in
        // starts from the out positions.
        MoveFlagOut();

        //Clean Good Characters
        for (int i = 0; i < characterGood.Count; i++)
        {
            characterGood[i].setCurrentChildIndex(0);
        }
        characterGood.Clear();

        goodIndex = shieldWordsRandom.getRandom();
        sheildWords.setCurrentChildIndex(goodIndex);

        PutWordOnFlag(flagsWords, goodIndex);

        sinonimGood = false;
        antonimGood = false;

        MoveFlagsIn();
    }

    void MoveFlagOut()
    {
        // Flags hidden by an earlier correct answer are reactivated and their fade is undone by
        // resetting the color to white.
        shield.position = shieldPositionInOut[1].position; //Move Shield
        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].transform.position = flagPositionsOut[i].position;
            flags[i].color = Color.white;
            flags[i].gameObject.SetActive(true);
        }
    }

    void PutWordOnFlag(ObjectSequence[] flags, int goodIndex)
    {
        Randomizer badRandomizes = CreateBadRandomizes(flags[0], goodIndex);

        int flagRandomGoodWordIndex = Random.Range(0, 2);
        int flagRandomBadWordIndex = Random.Range(0, 2);

        // Entries 0–1 and entries 2–3 are each a 0/1 pair in random order, and 1 marks a flag from
        // the good set. For bad 0 and good 1, order is {0,1,1,0}: flags 0 and 3 get distractor
        // words, flag 1 gets good word 1, and flag 2 gets good word 0. Each half therefore holds
        // one good-set flag, with inner word 1 in the first half and 0 in the second. The code
        // indexes order by flag, so it relies on at most four flags.
        int[] order = new int[4]
        {
            flagRandomBadWordIndex,                   flagRandomBadWordIndex == 1 ? 0 : 1,
            flagRandomGoodWordIndex,                  flagRandomGoodWordIndex == 1 ? 0 : 1,
        };

        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].setCurrentChildIndex(order[i] == 1 ? goodIndex : badIndex);
            ObjectSequence flagWords = flags[i].GetCurrentSavedComponent<ObjectSequence>();
            flagWords.setCurrentChildIndex(order[i] == 1 ? i < 2 ? 1 : 0 : badRandomizes.getRandom());
        }
    }

    void MoveFlagsIn()
    {
        // Move Shield
        shield.DOMoveY(shieldPositionInOut[0].position.y, 1f).SetEase(Ease.Linear).SetDelay(0.5f);

        for (int i = 0; i < flags.Length; i++)
        {
            flags[i].transform.DOMoveX(flagPositionsIn[i].position.x, 1f) //Move
                .SetEase(Ease.Linear).SetDelay(1.5f).OnComplete(() =>
            {
                canClick = true;
            });
        }
    }

    Randomizer CreateBadRandomizes(ObjectSequence flag, int goodIndex)
    {
        // A fresh Randomizer over the shield's word sets, with goodIndex added as a block to its
        // rule before badIndex is drawn.
        Randomizer badWordRandom = new Randomizer(sheildWords.children);
        badWordRandom.randomRule.addBlock(goodIndex);

        badIndex = badWordRandom.getRandom();
        // Flag 0 is set to badIndex so its saved inner sequence lists that set's words. The
        // returned Randomizer draws inner words for both distractor flags, and the loop in
        // PutWordOnFlag then reassigns flag 0.
        flag.setCurrentChildIndex(badIndex);

        ObjectSequence flagwords = flag.GetCurrentSavedComponent<ObjectSequence>();

        return new Randomizer(flagwords.children);
    }
}
