/*
 * Runs a fill-in-the-word quiz. Each round draws a sentence, takes the wrong word from its paired
 * sentence, and puts the two words onto the balls in shuffled order. A correct click moves that
 * ball into the sentence's blank and fades the screen, and the fade's VISIBLE event starts the
 * next round. A wrong click dims the ball and costs a life. The game ends with die(1) after toAsk
 * rounds, or with die(0) when the lives run out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EduUtils.GameUtil;
using System.Linq;
using EduUtils.Sound;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Events;
using EduUtils.Interface;
using DG.Tweening;

public class GardenWordGameManager : EduUtils.Interface.MainGameScript
{
    public AudioClip goodFX;
    public AudioClip badFX;
    public LifeHUD lifeHUD;
    public ObjectSequence head;
    public ObjectSequence[] ballsWords;
    /// <summary>
    /// Start positions, one per ballsWords entry by index.
    /// </summary>
    public Transform[] ballsPosition;
    public ObjectSequence sentences;
    public ParticleSystem poofFX;
    /// <summary>
    /// Number of rounds. asked is raised before the check, so the call that makes it toAsk + 1 ends
    /// the game.
    /// </summary>
    public int toAsk;

    [ReadOnly]
    public int asked;

    // Private Properties
    private FadeScreen fadeScreen;

    /// <summary>
    /// Balls already clicked wrongly this round; rebuilt by ResetBalls.
    /// </summary>
    private List<GameObject> badBallClick;

    private Randomizer randomSentenceIndex;
    private List<Randomizer> randomizerSentece = new List<Randomizer>();

    private int goodIndex;
    private int badIndex;
    /// <summary>
    /// False until WaitToCanClick runs, and false again after a right answer or the last life.
    /// </summary>
    private bool canClick;

    private SoundManager sManager;
    private SoundClip goodFXClip;
    private SoundClip badFXClip;

    void Start()
    {
        SoundManager.reset();

        // Get singlton instance.
        sManager = SoundManager.getInstance();
        goodFXClip = sManager.addSound(goodFX, "SFX");
        badFXClip = sManager.addSound(badFX, "SFX");


        // Add fade Screen compenent and events
        fadeScreen =
            FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");

        fadeScreen.FadeEvent +=
            new FadeScreen.FadeDeleage(doFadeScreen);

        CreateRandomizers();

        for (int i = 0; i < ballsWords.Length; i++)
        {
            // Each ballsWords entry sits under its ball, and the ball is what gets moved and
            // faded.
            ballsWords[i].
                gameObject.AddComponent<MouseEventSystem>().
                MouseEvent += doBallClick;
        }
        PutQuestion();

    }

    private void doBallClick(GameObject target, MouseEventType type)
    {
        // If the button is pressed
        if (type == MouseEventType.DOWN && canClick)
        {
            // A ball that was already wrong is ignored, so each ball costs at most one life per
            // round.
            if (badBallClick.Contains(target))
            {
                return;
            }
            ObjectSequence ballWords = target.GetComponent<ObjectSequence>();
            // Instantiate particle system
            Instantiate(poofFX, ballWords.transform.position, Quaternion.identity);

            // The click is right when the ball shows word index goodIndex, which is the sentence's
            // own index.
            if (ballWords.CurrentChildIndex == sentences.CurrentChildIndex)
            {
                canClick = false;
                Debug.Log("Good");
                sManager.Play(goodFXClip);
                StartCoroutine(EndLevelGood(target));
            }
            else
            {
                // A wrong ball drops to 0.6 opacity.
                Transform ball = target.transform.parent;
                ballChangeColor(ball, 0.6f, 0.5f);
                sManager.Play(badFXClip);
                Debug.Log("Bad");
                badBallClick.Add(target);
                StartCoroutine(BadClickAnim());
                TakeLife();
            }
        }
    }

    private void TakeLife()
    {
        // A result of zero or below ends the game as a loss.
        if (lifeHUD.decreaseLifes() <= 0)
        {
            canClick = false;
            Debug.Log("End Game Bad");
            die(0);

        }
    }

    private IEnumerator BadClickAnim()
    {
        head.setCurrentChildIndex(2);
        yield return new WaitForSeconds(1);
        // Leaves the head at index 2 if clicking was stopped in the meantime.
        if (canClick)
        {
            head.setCurrentChildIndex(0);
        }

    }

    private IEnumerator EndLevelGood(GameObject ballWords)
    {

        head.setCurrentChildIndex(1);
        yield return new WaitForSeconds(0.4f);
        MoveBallToEmptySpot(ballWords);

        yield return new WaitForSeconds(1.5f);


        fadeScreen.FadeInOut(0.7f, 0.5f);

    }

    private void MoveBallToEmptySpot(GameObject ballWords)
    {
        Transform ball = ballWords.transform.parent;
        ObjectSequence sentenceWords = sentences.CurrentChild.GetComponent<ObjectSequence>();
        // The blank is the first child of the chosen word variant. The ball moves there and fades
        // out, while that slot's word fades in.
        Transform sentenceEmptySpot = sentenceWords.CurrentChild.transform.GetChild(0);

        ball.DOMove(sentenceEmptySpot.position, 0.5f).SetEase(Ease.Linear);
        EmptySpotWordChangeColor(sentenceEmptySpot);
        ballChangeColor(ball, 0f, 0.5f);
    }

    private void ballChangeColor(Transform ball, float alfa, float duration)
    {
        SpriteRenderer[] renderer = ball.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer r in renderer)
        {
            r.DOFade(alfa, duration).SetEase(Ease.Linear);
        }
    }

    private void EmptySpotWordChangeColor(Transform sentenceEmptySpot)
    {
        GameObject word = sentenceEmptySpot.GetComponent<ObjectSequence>().CurrentChild;
        word.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.Linear);

    }

    private void doFadeScreen(FadeScreen target, FadeState state)
    {
        if (state == FadeState.VISIBLE)
        {
            head.setCurrentChildIndex(0);
            PutQuestion();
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
        ResetBalls();
        SelectSentence(sentences);
        PutWordsOnBalls(ballsWords);
        StartCoroutine(WaitToCanClick());
    }

    private void ResetBalls()
    {
        for (int i = 0; i < ballsWords.Length; i++)
        {
            Transform ball = ballsWords[i].transform.parent;
            ball.position = ballsPosition[i].position;
            // A zero duration restores full opacity at once.
            ballChangeColor(ball, 1, 0f);
        }

        badBallClick = new List<GameObject>();
    }

    private IEnumerator WaitToCanClick()
    {
        // Only the first question is clickable at once; later ones wait 0.5 s after the fade.
        if (asked != 1)
        {
            yield return new WaitForSeconds(0.5f);
        }
        canClick = true;
    }

    public void CreateRandomizers()
    {
        //Randomize the sentence Index
        randomSentenceIndex = new Randomizer(sentences.children, true);

        // Create a randomizer for each sentece
        for (int i = 0; i < sentences.children.Length; i++)
        {
            ObjectSequence sentence = sentences.children[i].GetComponent<ObjectSequence>();
            randomizerSentece.Add(new Randomizer(sentence.children, false));
        }
    }

    public void SelectSentence(ObjectSequence sentences)
    {
        //Sortea a senten√ßa
        goodIndex = randomSentenceIndex.getRandom();
        // Sentences pair up by index, so 4 gets 5 and 5 gets 4; the sentence count must therefore
        // be even.
        badIndex = goodIndex % 2 == 0 ? goodIndex + 1 : goodIndex - 1;
        randomSentenceIndex.randomRule.addBlock(badIndex);

        sentences.setCurrentChildIndex(goodIndex);
        ObjectSequence sentenceWords = sentences.CurrentChild.GetComponent<ObjectSequence>();
        // Each sentence has its own randomizer for which word variant is shown.
        sentenceWords.setCurrentChildIndex(randomizerSentece[goodIndex].getRandom());


    }

    public void PutWordsOnBalls(ObjectSequence[] ballsWords)
    {
        // There are only two indices, so ballsWords holds at most two balls; the shuffle decides
        // which ball is right.
        int[] ballOrder = { goodIndex, badIndex };
        ArrayUtils.randomize(ref ballOrder);
        for (int i = 0; i < ballsWords.Length; i++)
        {
            ballsWords[i].setCurrentChildIndex(ballOrder[i]);
    }
    }
}
