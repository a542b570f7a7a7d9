/*
 * Runs a lock-and-keys word round. The lock shows a random word, each key shows a word group, and
 * a click wins the question when the key's sequence shows the same child index as the lock's. A
 * correct click rocks the key holder, drops the other key, slides the chosen key into the lock
 * hole, moves parts of the lock by lockUnlockPositionY, and fades the screen. The fade's VISIBLE
 * event then puts the next question, which moves the lock parts back, resets the keys and picks
 * new words. A wrong click costs a life and blocks that key for the rest of the question. die(0)
 * or die(1) ends the game.
 */
using System.Collections;
using UnityEngine;
using EduUtils.Interface;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Events;
using DG.Tweening;
using System.Collections.Generic;
using EduUtils.Sound;
using EduUtils.Visual.FadeScreen;

public class LockGameManager : MainGameScript {

    public AudioClip goodFX;
    public AudioClip badFX;

    public LifeHUD lifeHUD;
    public ObjectSequence lockGroupWord;
    public ObjectSequence[] keysGroupWord;
    public Transform lacat;
    public Transform lockHole;
    public Transform[] keys;
    public Transform[] keysPositions;
    public float lockUnlockPositionY;

    public int toAsk;
    [ReadOnly]
    public int asked;

    private FadeScreen fadeScreen;
    /// <summary>
    /// One randomizer per word group, drawing from that group's words.
    /// </summary>
    private List<Randomizer> randomLockWords = new List<Randomizer>() ;
    /// <summary>
    /// Holds only the most recent wrong key, so a second wrong key replaces the first.
    /// </summary>
    private GameObject badKeyClick;
    private Randomizer randomLockGroupWord;
    /// <summary>
    /// The group picked for the current question, reused by PutWordsOnKeys to build the key
    /// choices.
    /// </summary>
    private int questionIndex;
    private bool canClick;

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

        CreateRandomizers();
        for (int i = 0; i < keys.Length; i++)
        {
            keys[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doKeyClick;
        }

        PutQuestion();

    }

    private void doKeyClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick)
        {

            // Clicking the same wrong key again costs no further life.
            if (badKeyClick == target)
                return;
            
            // The key's first child carries its word sequence, and the lock's third child carries
            // the lock's.
            ObjectSequence objSeqKey = target.transform.GetChild(0).GetComponent<ObjectSequence>();
            ObjectSequence objSeqLock = lacat.GetChild(2).GetComponent<ObjectSequence>();
            if (objSeqKey.CurrentChildIndex == objSeqLock.CurrentChildIndex)
            {
                canClick = false;
                sManager.Play(goodFXClip);
                Debug.Log("Good");
                StartCoroutine(EndLevelGood(target));
            }
            else
            {
                sManager.Play(badFXClip);
                badKeyClick = target;
                Debug.Log("Bad");
                TakeLife();
            }
   
        }
    }

    private void TakeLife()
    {

        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);
        }

    }

    private IEnumerator EndLevelGood(GameObject key)
    {
        // Both animations start together, and the rotation below runs for 1.5 s in total.
        RotateGoodKey(key);
        FallOutBadKey(key);
        yield return new WaitForSeconds(1);
        MoveKeyToLockHole(key);

        yield return new WaitForSeconds(0.5f);
        MoveLock(lockUnlockPositionY, 0.5f);
        

        yield return new WaitForSeconds(1);
        fadeScreen.FadeInOut(0.7f, 0.5f);
    }

    private void RotateGoodKey(GameObject key)
    {
        // Rotating the parent rocks every key together: to -15 degrees, then +15, then back to 0,
        // in 0.5 s steps.
        Transform satanKeysTransform = key.transform.parent;

        Vector3 anglePoint1 = new Vector3(0, 0, -15f);
        satanKeysTransform.DORotate(anglePoint1, 0.5f, RotateMode.Fast).SetEase(Ease.Linear);
        satanKeysTransform.DORotate(anglePoint1*(-1), 0.5f, RotateMode.Fast).SetDelay(0.5f).SetEase(Ease.Linear);
        satanKeysTransform.DORotate(Vector3.zero, 0.5f, RotateMode.Fast).SetDelay(1).SetEase(Ease.Linear);
    }

    private void FallOutBadKey(GameObject key)
    {
        int keyIndex = System.Array.IndexOf(keys, key.transform);
        // Picks the partner key: key 0 drops key 1 and key 1 drops key 0.
        int fallKeyIndex = keyIndex % 2 == 0 ? 1 : 0;
        // Sends the other key to world y = -10, well off screen.
        keys[fallKeyIndex].DOMoveY(-10, 0.5f).SetEase(Ease.Linear);
    }

    private void MoveKeyToLockHole(GameObject key)
    {
        key.transform.DOMove(lockHole.position, 0.5f).SetEase(Ease.Linear);
        key.transform.DOScale(Vector3.one * 0.5f, 0.5f).SetEase(Ease.Linear);
        // Fading every child sprite to zero hides the key as it enters the hole; ResetKey restores
        // the colour.
        SpriteRenderer[] keySprite = key.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spriteChild in keySprite)
        {
            spriteChild.DOFade(0, 0.5f).SetEase(Ease.Linear);
        }
    }

    private void MoveLock(float dis, float duration)
    {
        // Moves the lock hole (child 1) and the current word down by dis. A negative dis moves
        // them back up by the same amount.
        ObjectSequence objSeqLock = lacat.GetChild(2).GetComponent<ObjectSequence>();
       
        Transform currentWord = objSeqLock.GetCurrentSavedComponent<ObjectSequence>().CurrentChild.transform;
        Transform lockHoleTransform = lacat.GetChild(1);

        // For example, a hole at y 1 with dis 2 moves to y -1.
        float lockHoleY = lockHoleTransform.position.y - dis;
        lockHoleTransform.DOMoveY(lockHoleY, duration).SetEase(Ease.Linear);

        float wordY = currentWord.position.y - dis;
        currentWord.DOMoveY(wordY, duration).SetEase(Ease.Linear);
    }

    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        // The next question is set up when the fade reports VISIBLE.
        if (state == FadeState.VISIBLE)
        {
            PutQuestion();
        }
    }

    private void PutQuestion()
    {

        asked++;
        if (asked >toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }

        // From the second question on, the lock parts moved down in EndLevelGood are returned
        // instantly. On the first question they are still in place.
        if (asked != 1)
        {
            MoveLock(-lockUnlockPositionY, 0);
        }
        

        // The keys and the blocked key are reset before new words are shown, so the previous
        // question's state never carries over.
        ResetKey();
        badKeyClick = null;
        PutWordOnLock();
        PutWordsOnKeys();

        // Clicks are enabled at once on the first question and after half a second on later ones.
        StartCoroutine(WaitToCanClick());
    }

    private IEnumerator WaitToCanClick()
    {
        if (asked != 1)
        {
            yield return new WaitForSeconds(0.5f);
        }
        canClick = true;
    }

    private void ResetKey()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            // keysPositions is indexed in parallel with keys, so it needs at least as many
            // entries.
            keys[i].position = keysPositions[i].position;
            keys[i].localScale = Vector3.one;
            SpriteRenderer [] keySprites = keys[i].GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sprite in keySprites)
            {
                // White restores full alpha after the fade in MoveKeyToLockHole.
                sprite.color = Color.white;
            }
        }

    }

    
    private void CreateRandomizers()
    {
        randomLockGroupWord = new Randomizer(lockGroupWord.children, true);

        for (int i = 0; i < lockGroupWord.children.Length; i++)
        {
            ObjectSequence tempObjSeq = lockGroupWord.children[i].GetComponent<ObjectSequence>();
            randomLockWords.Add(new Randomizer(tempObjSeq.children, false));
        }

    }

    private void PutWordOnLock()
    {
        // First picks a group, then picks a word within that group for the lock.
        questionIndex = randomLockGroupWord.getRandom(false);
       
        lockGroupWord.setCurrentChildIndex((uint)questionIndex);
        ObjectSequence objSeqLockWord = lockGroupWord.GetCurrentSavedComponent<ObjectSequence>();

        objSeqLockWord.setCurrentChildIndex((uint)randomLockWords[questionIndex].getRandom(false));
        
    }

    private void PutWordsOnKeys()
    {
        // Pairs groups two by two: index 4 pairs with 5, and 5 pairs with 4.
        int oppositeQuestionIndex = questionIndex % 2 == 0 ? questionIndex + 1 : questionIndex - 1;
        int[] keyWordsIndexs = new int[] {questionIndex, oppositeQuestionIndex };
        // The shuffle places the correct group on either key with a random order.
        ArrayUtils.randomize<int>(ref keyWordsIndexs);

        for (int i = 0; i < keysGroupWord.Length; i++)
        {
            // Each key group takes one of the two shuffled indices, so at most two key groups are
            // filled.
            keysGroupWord[i].setCurrentChildIndex((uint)keyWordsIndexs[i]);
        }
    }

}
