/*
 * Runs a word-matching game in rounds: snow tiles each show a word, and three sentences each have
 * a gap. The player selects a tile and a sentence in either order. They match when the tile's word
 * sequence and the sentence's sequence share the same current child index. PutQuestion starts each
 * round by replacing the tiles, picking the question indices and calling LoadLevel, which fades
 * the sentences in and slides the tiles into place before enabling clicks. A match runs GoodClick,
 * which flies the tile into the gap and reveals the answer; a mismatch costs a life. Three matches
 * start the next round. The game ends with die(0) when lives run out and with die(1) after toAsk
 * rounds. tempSnow, tempSentence and canClick are the selection state shared by all click paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Sound;

public class SnowWordGameManager : EduUtils.Interface.MainGameScript
{
    public AudioClip              goodFX;
    public AudioClip              badFX;
    public AudioClip              clickFX;
                                
    public LifeHUD                lifeHUD;
    public ObjectSequence         sentencePrefab;
    public Transform              snowPrefab;
    public Transform[]            snowsPositionsScene;
    public Transform[]            snowsPositionsSpawn;
    public ObjectSequence[]       sentences;
    public GameObject             smoke;
    [ReadOnly]
    public GameObject             tempSnow;
    [ReadOnly]
    public GameObject             tempSentence;
    /// <summary>
    /// Three correct answers end a round, one for each of the three question indices placed on the
    /// sentences.
    /// </summary>
    [ReadOnly]
    public int                    goodAnswers;
    /// <summary>
    /// asked is incremented before the check, so toAsk = 2 plays two rounds and the third
    /// PutQuestion call ends the game.
    /// </summary>
    public int                    toAsk;
    [ReadOnly]
    public int                    asked;

    private List<Transform>       snowsOnScreen = new List<Transform>();
    /// <summary>
    /// Sentences already solved this round; clicking one again only clears the selection.
    /// </summary>
    private List<GameObject>      goodSentenceClick = new List<GameObject>();
    /// <summary>
    /// One Randomizer per question child, so list position equals question index.
    /// </summary>
    private List<Randomizer>      questionsRandomziersList = new List<Randomizer>();
    private Randomizer            randomQuestionIndex;
    private bool                  canClick;
    /// <summary>
    /// Question pair of the current round, set by SelectQuestinosIndeses and read by
    /// SelectSnowsIndexes.
    /// </summary>
    private int                   index1;
    private int                   index2;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;
    private SoundClip clickFXClip;

    private void Start()
    {
        SoundManager.reset();
        sManager = SoundManager.getInstance();

        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");
        clickFXClip = sManager.addSound(clickFX, "SFX");

        CreateRandomizer();
        for (int i = 0; i < sentences.Length; i++)
        {
            sentences[i].gameObject.AddComponent<MouseEventSystem>().MouseEvent += doSentenceClick;
        }
        PutQuestion();
    }
    private void doSnowClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Hides the previous tile's highlight (child 1) before the selection changes, and
            // re-dims the other sentences to 0.25 if a sentence is selected.
            HoverTarget(0.25f, false);
            // The click sound plays only for the first pick; the second pick leads to the good or
            // bad sound instead.
            if (tempSentence == null)
            {
                sManager.Play(clickFXClip);
            }

            // Clicking the selected tile again deselects it, leaving its highlight hidden.
            if (tempSnow == target)
            {
                tempSnow = null;
                return;
            }
            tempSnow = target;
            HoverTarget(0.25f, true);

            CheckCombination();
        }
    }
    private void doSentenceClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            // Restores the other sentences to full alpha while the old sentence is still selected,
            // and keeps any selected tile highlighted.
            HoverTarget(1, true);
            if (tempSnow == null)
            {
                sManager.Play(clickFXClip);
            }

            if (tempSentence == target)
            {
                tempSentence = null;
                return;
            }
            tempSentence = target;
           

            // A solved sentence cannot be picked; the selection is cleared after alphas were
            // restored.
            if (goodSentenceClick.Contains(tempSentence))
            {
                tempSentence = null;
                return;
            }
            // Dims every sentence except the new selection to 0.25.
            HoverTarget(0.25f, true);

            CheckCombination();
        }
    }
    private void HoverTarget(float alfa, bool isActive)
    {
        if (tempSentence != null)
        {
            ChangeSentecesColor(alfa);
        }
        if (tempSnow != null)
        {
            tempSnow.transform.GetChild(1).gameObject.SetActive(isActive);
        }
    }
    private void CheckCombination()
    {
        if (tempSnow != null && tempSentence != null)
        {
            // Clears all dimming and the tile highlight before judging, so both outcomes start
            // from a clean display.
            HoverTarget(1, false);
            ObjectSequence snowWord = tempSnow.transform.GetChild(0).GetComponent<ObjectSequence>();
            ObjectSequence sentenceWord = tempSentence.GetComponent<ObjectSequence>();
            // The sentence index is its question index from SetSentencesQuestions, and the tile
            // index is index1 or index2 from SelectSnowsIndexes.
            if (snowWord.CurrentChildIndex == sentenceWord.CurrentChildIndex)
            {
                goodSentenceClick.Add(tempSentence);
                // Clicks stay blocked until GoodClick finishes its animation.
                canClick = false;
                goodAnswers++;
                StartCoroutine(GoodClick());
                sManager.Play(goodFXClip);
                Debug.Log("Good");
            }
            else
            {
               
                tempSnow = null;
                tempSentence = null;
                sManager.Play(badFXClip);
                Debug.Log("Bad");
                TakeLife();
            }
        }
    }
    private void TakeLife()
    {
        // A result of zero or below ends the game.
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);

            return;
        }
    }
    /// <summary>
    /// The jumps run from 0 to 1.6 s. The tile starts a 1 s fade at 0.6 s, and the gap word fades
    /// in from 0.8 s. At 1.6 s the tile snaps home and fades back in over 0.6 s, and the selection
    /// clears at 2.2 s.
    /// </summary>
    private IEnumerator GoodClick()
    {
        MoveSnowToEmptySpot();
        yield return new WaitForSeconds(0.6f);
        ChangeSnowColor(tempSnow,0, 1);
        yield return new WaitForSeconds(0.2f);
        FillEmptySpot(tempSentence,1, true);
        yield return new WaitForSeconds(0.8f);
        MoveSnowStartPosition();
        yield return new WaitForSeconds(0.6f);

        tempSnow = null;
        tempSentence = null;

        // Three sentences per round, so the third correct answer finishes it.
        if (goodAnswers == 3)
        {
            smoke.SetActive(true);
            yield return new WaitForSeconds(0.2f);
            MoveCurrentSentecesOut();
            for (int i = 0; i < snowsOnScreen.Count; i++)
            {
                // Fades all tiles out over 0.8 s before they are destroyed in PutQuestion.
                ChangeSnowColor(snowsOnScreen[i].gameObject, 0, 0.8f);
            }
            yield return new WaitForSeconds(0.8f);
            smoke.SetActive(false);
            PutQuestion();
        }
        else
        {
            canClick = true;
        }
    }
    /// <summary>
    /// Walks sentence to its current question, then to the question's current variant, then to that
    /// variant's first child, whose sequence holds the gap word.
    /// </summary>
    private ObjectSequence GetSentenceEmptySpot(GameObject sentence)
    {
        
        ObjectSequence currentWord = sentence.GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>();
        GameObject currentVariant = currentWord.CurrentChild;
        return currentVariant.transform.GetChild(0).GetComponent<ObjectSequence>();
    }
    private void MoveSnowToEmptySpot()
    {
        ObjectSequence emptyChild = GetSentenceEmptySpot(tempSentence);
        // Halfway point from the signed distance: tile at x = -3 and gap at x = 5 give 8 / 2 = 4, so
        // the arc peaks at x = 1.
        float snowXPos = tempSnow.transform.position.x;
        float sentenceWordXpos = emptyChild.transform.position.x;
        float totalPosDistance = sentenceWordXpos - snowXPos;
        float xStepDistance = totalPosDistance / 2;
        Vector3 center = new Vector3(tempSnow.transform.position.x + xStepDistance, 0, 0);

        // The first jump reaches the midpoint at y = 0 with a power of -4, so it dips. After 0.8 s
        // a second jump of power 2.5 lands in the gap; both take 0.8 s, linearly.
        tempSnow.transform.DOJump(center, -4, 1, 0.8f, false).SetEase(Ease.Linear);
        tempSnow.transform.DOJump(emptyChild.transform.position, 2.5f, 1, 0.8f, false).SetEase(Ease.Linear).SetDelay(0.8f);
    }
    private void ChangeSnowColor(GameObject snow, float aplha, float duration)
    {
        SpriteRenderer[] snowSprites = snow.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer sprite in snowSprites)
        {
            sprite.DOFade(aplha, duration);
        }
    }
    private void FillEmptySpot(GameObject sentcence, float alfa, bool changeColor)
    {
        ObjectSequence emptyChild = GetSentenceEmptySpot(sentcence);
        GameObject emptyObject = emptyChild.CurrentChild;
        SpriteRenderer spr = emptyObject.GetComponent<SpriteRenderer>();
      
        if (changeColor)
        {
            spr.DOFade(alfa, 0.8f);
        }
        else
        {
            // Without changeColor, a gap sprite at exactly (1,1,1,0) is left alone, so an
            // unrevealed gap stays hidden while the sentence dims. A revealed gap at alpha 1 does
            // follow, for example to 0.25.
            if (spr.color != new Color(1, 1, 1, 0))
            {
                spr.DOFade(alfa, 0.8f);
            }
        }
    }
    private void MoveSnowStartPosition()
    {
        Transform snowTransform = tempSnow.transform;
        // CreateSnows adds tiles in spawn order and LoadLevel moves tile i to scene spot i, so the
        // list index selects the tile's home.
        int index = snowsOnScreen.IndexOf(snowTransform);
        snowTransform.position = snowsPositionsScene[index].position;
        ChangeSnowColor(tempSnow, 1, 0.6f);
    }
    private void MoveCurrentSentecesOut()
    {
        for (int i = 0; i < sentences.Length; i++)
        {
            ObjectSequence currrentWordSequence = sentences[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>();
            Transform currentTransform = currrentWordSequence.CurrentChild.transform;
            // Slides the current variant of every sentence, solved or not, to x = 17 over 0.8 s.
            currentTransform.DOMoveX(17, 0.8f,false).SetEase(Ease.Linear);
        }
    }
    private void PutQuestion()
    {
        asked++;
        if (asked > toAsk)
        {
            Debug.Log("End Game Good");
            die(1);
            return;
        }
        //1) Destroy current snows
        for (int i = 0; i < snowsOnScreen.Count; i++)
        {
            Destroy(snowsOnScreen[i].gameObject);
        }
        //2) Clear List Snows
        snowsOnScreen.Clear();
        //3) Clear clicked List
        goodSentenceClick.Clear();
        goodAnswers = 0;

        CreateSnows();

        // Must run before SelectSnowsIndexes, which reads the index1 and index2 chosen here.
        SetSentencesQuestions(sentences);
        SelectSnowsIndexes(snowsOnScreen);

        //Load Level
        StartCoroutine(LoadLevel());
    }
    private void CreateSnows()
    {
        for (int i = 0; i < snowsPositionsSpawn.Length; i++)
        {
            Transform snowInstantiated = Instantiate(snowPrefab, snowsPositionsSpawn[i].position, Quaternion.identity);
            snowInstantiated.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doSnowClick;
            snowsOnScreen.Add(snowInstantiated);
        }
    }
    private IEnumerator LoadLevel()
    {
        //do alfa change
        ChangeSentecesColor(1);
        yield return new WaitForSeconds(0.8f);
        for (int i = 0; i < snowsOnScreen.Count; i++)
        {
            // Each tile's completion sets canClick, so the first tile to arrive unlocks input.
            snowsOnScreen[i].DOMove(snowsPositionsScene[i].position, 0.8f, false)
              .SetEase(Ease.Linear)
              .OnComplete(() => { canClick = true; });           
        }
    }
    private void ChangeSentecesColor(float alfa)
    {
        for (int i = 0; i < sentences.Length; i++)
        {
            // The selected sentence keeps its alpha.
            if (tempSentence != sentences[i].gameObject)
            {
                ObjectSequence currrentWordSequence = sentences[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<ObjectSequence>();
                SpriteRenderer spr = currrentWordSequence.CurrentChild.GetComponent<SpriteRenderer>();
                spr.DOFade(alfa, 0.8f);
                FillEmptySpot(sentences[i].gameObject, alfa, false);
            }
        }
    }
   #region RANDOM
    private void CreateRandomizer()
    {
        randomQuestionIndex = new Randomizer(sentencePrefab.children, false);

        for (int i = 0; i < sentencePrefab.children.Length; i++)
        {
            ObjectSequence seq = sentencePrefab.children[i].GetComponent<ObjectSequence>();
            Randomizer random = new Randomizer(seq.children, false);
            questionsRandomziersList.Add(random);
        }
    }
    private void SetSentencesQuestions(ObjectSequence[] sentences)
    {
        int[] sentenceQuesions = SelectQuestinosIndeses();
        for (int i = 0; i < sentences.Length; i++)
        {
            sentences[i].setCurrentChildIndex(sentenceQuesions[i]);
            ObjectSequence sequence = sentences[i].CurrentChild.GetComponent<ObjectSequence>();
            sequence.setCurrentChildIndex(questionsRandomziersList[sentenceQuesions[i]].getRandom(false));
        }
    } 
    private int[] SelectQuestinosIndeses()
    {
        index1 = randomQuestionIndex.getRandom(false);
        // Pairs each even index with the next odd one and each odd index with the previous even
        // one: 4 gives 5, 5 gives 4. This assumes the question children come in pairs.
        index2 = index1 % 2 == 0 ? index1 + 1 : index1 - 1;
        randomQuestionIndex.randomRule.addBlock(index2);
 
       
        // The third sentence repeats one of the pair at random; index1 = 4, index2 = 5 and roll
        // 0.7 give {4, 5, 4} before shuffling.
        float roll = Random.Range(0f, 1f);
        int  indexSentnece2 = roll > 0.5f ? index1 : index2;
        int[] indices = new int[] { index1, index2, indexSentnece2 };
        ArrayUtils.randomize(ref indices);
        return indices;
    }
    private void SelectSnowsIndexes(List<Transform> snows)
    {
        // Alternates tiles between the two words from a random start: roll 0.7 gives index1, then
        // 0.2 gives index2, then 0.7 gives index1. A roll of exactly 0.5 starts with index2.
        float roll = Random.Range(0f, 1f);
        for (int i = 0; i < snows.Count; i++)
        {
            ObjectSequence sequence = snows[i].GetChild(0).GetComponent<ObjectSequence>();
            sequence.setCurrentChildIndex(roll > 0.5f ? index1 : index2);

            if (roll > 0.5f)
            {
                roll -= 0.5f;

            }
            else
            {
                roll += 0.5f;
            }
        }
    }
    #endregion
}
