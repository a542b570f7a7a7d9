/*
 * Holds the same random question selection as the snow word game, as a standalone component.
 * CreateRandomizer builds one randomizer over question indices and one per question over its
 * variants. Each round, SetSentencesQuestions assigns a question pair plus one repeat to the
 * sentences and stores the pair in index1 and index2. SelectSnowsIndexes then gives the tiles
 * alternating words from that pair, so it must be called afterwards.
 */
using UnityEngine;
using EduUtils.GameUtil;
using System.Collections.Generic;
using EduUtils.Visual;



public class SnowWordRandom : MonoBehaviour
{
    public ObjectSequence sentencePrefab;

    private List<Randomizer> questionsRandomziersList = new List<Randomizer>();
    private Randomizer randomQuestionIndex;
    private int index1;
    private int index2;

    public void CreateRandomizer()
    {
        randomQuestionIndex = new Randomizer(sentencePrefab.children, false);

        for (int i = 0; i < sentencePrefab.children.Length; i++)
        {
            ObjectSequence seq = sentencePrefab.children[i].GetComponent<ObjectSequence>();
            questionsRandomziersList.Add(new Randomizer(seq.children, false));
        }
    }
    public void SetSentencesQuestions(ObjectSequence[] sentences)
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
        // An even index pairs with the following odd one and an odd index with the preceding even
        // one, so 2 gives 3 and 3 gives 2.
        index2 = index1 % 2 == 0 ? index1 + 1 : index1 - 1;
        randomQuestionIndex.randomRule.addBlock(index2);


        float roll = Random.Range(0f, 1f);
        int sentenceIndex3 = roll > 0.5f ? index1 : index2;
        int[] indices = new int[] { index1, index2, sentenceIndex3 };
        ArrayUtils.randomize(ref indices);
        return indices;
    }
    public void SelectSnowsIndexes(List<Transform> snows)
    {
        // Each step moves the roll by 0.5 across the threshold, so tile words alternate: a start
        // of 0.3 gives index2, index1, index2.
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
}
