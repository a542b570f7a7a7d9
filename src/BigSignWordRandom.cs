/*
 * Picks a random question in two stages: CreateRandomizer builds one Randomizer over the child
 * groups of the attached ObjectSequence and one per group over that group's own children.
 * RandomQuestion then selects a group, makes it current, and selects a question inside it.
 * CreateRandomizer must run before RandomQuestion.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class BigSignWordRandom : MonoBehaviour {

	private Randomizer randomQuestionGroup;
	private List<Randomizer> randomizerQuestionList = new List<Randomizer>();
	
	public void CreateRandomizer(){
		ObjectSequence groupSequence = gameObject.GetComponent<ObjectSequence>();
		randomQuestionGroup = new Randomizer(groupSequence.children, true);
		
		for (int i = 0; i < groupSequence.children.Length; i++){
			ObjectSequence questionSequence = groupSequence.children[i].GetComponent<ObjectSequence>();
			Randomizer questionRandomizer = new Randomizer(questionSequence.children, false);
			randomizerQuestionList.Add(questionRandomizer);
		}
	}
	
	public void RandomQuestion(){
		ObjectSequence groupSequence = gameObject.GetComponent<ObjectSequence>();
		int groupIndex = randomQuestionGroup.getRandom(false);
		groupSequence.setCurrentChildIndex(groupIndex);
		
		ObjectSequence questionSequence = groupSequence.CurrentChild.GetComponent<ObjectSequence>();
		// The question randomizer is found by the same group index, which works because the list
		// was filled in child order.
		questionSequence.setCurrentChildIndex(randomizerQuestionList[groupIndex].getRandom(false));
	}
}
