/*
 * Runs a question loop in which the player clicks the sunflowers that carry the target syllable
 * group and avoids the others. PutQuestion picks the target from silabe, spawns one sunflower per
 * position under a shared parent and slides that parent up. Clicks go to doSunflowerClick, which
 * counts hits and takes a life on each miss. Once every correct flower is found, EndLevelGood runs
 * a fade, and the fade's INVISIBLE event calls PutQuestion again until toAsk questions are done.
 */
using System.Collections.Generic;
using EduUtils.Interface;
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.Sound;

public class SunflowerManager : MainGameScript
{	
	public AudioClip goodFX;
	public AudioClip badFX;

	public LifeHUD lifeHUD;

	private FadeScreen fadeScreen;

	public ObjectSequence lizuca;
	public ObjectSequence silabe;

	public Transform sunflowerPrefab;
	public Transform[] sunflowerPositions;
	List<Transform> sunflowersOnScreen = new List<Transform>();

	/// <summary>
	/// Flowers already clicked in this question, split by outcome, so a second click on one is
	/// ignored.
	/// </summary>
	List<GameObject> goodSunflowerClickList = new List<GameObject>();
	List<GameObject> badSunflowerClickList = new List<GameObject>();

	private GameObject sunflowerParent;

	private Randomizer randomWords;
	private int goodIndex;

	private bool canClick = false;

	private int badIndex;

	[ReadOnly]
	public int goodSunflowerClick = 0;

	[ReadOnly]
	public int goodWords =0;

	[ReadOnly]
	public int asked =0;
	public int toAsk;

	private SoundManager sManager;
	private SoundClip goodFXCLip;
	private SoundClip badFXClip;

	// Use this for initialization
	void Start () 
	{
		SoundManager.reset();
		sManager = SoundManager.getInstance();

		goodFXCLip = sManager.addSound(goodFX,"SFX");
		badFXClip = sManager.addSound(badFX,"SFX");



		sunflowerParent = new GameObject("sunflowerParent");
		fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE,"foreground9");
		fadeScreen.FadeEvent += doFadeScreen;

		// Draws from silabe's children; each question's goodIndex comes from here.
		randomWords = new Randomizer(silabe.children,false);
		PutQuestion ();


	}

	void doSunflowerClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && canClick)
		{
			if(goodSunflowerClickList.Contains(target) || badSunflowerClickList.Contains(target))
			{
				return;
			}
			ObjectSequence state = target.GetComponent<ObjectSequence>();
				
			// The clicked object is child 0 of a sunflower, and its sequence index was set to
			// either goodIndex or badIndex in PutWordOnSunflower.
			if(state.CurrentChildIndex == goodIndex)
			{		
				sManager.Play(goodFXCLip);
				Debug.Log("good");
				goodSunflowerClickList.Add(target);
				StartCoroutine(LizucaState(1));
				ChangeColorSunflower(target,0);
				goodSunflowerClick++;
				// The question ends when every correct flower is found; wrong flowers never need
				// clicking.
				if(goodSunflowerClick ==goodWords)
				{
					canClick =false;
					StartCoroutine(EndLevelGood());
				}
			}
			else
			{	
				
				sManager.Play(badFXClip);
				ChangeColorSunflower(target,0.5f);
				StartCoroutine(LizucaState(2));
				badSunflowerClickList.Add(target);
				Debug.Log("bad");
				TakeLife();
			}
		}
	}

	void TakeLife()
	{
		// decreaseLifes returns the lives left, so 0 or less ends the game with die(0).
		if(lifeHUD.decreaseLifes() <= 0)
		{
			canClick = false;
			Debug.Log("End Game Bad");
			die(0);
			return;
		}

	}

	IEnumerator EndLevelGood()
	{
		for(int i =0;i<sunflowersOnScreen.Count;i++)
		{
			ChangeColorSunflower(sunflowersOnScreen[i].gameObject,0);
		}
		yield return new WaitForSeconds(1.0f);
			fadeScreen.FadeInOut(0.7f,0.5f);
	}

	/// <summary>
	/// target is the clickable child, so its parent is the sunflower root, and every sprite under
	/// it fades to alfa over 0.5 s: 0 for a hit, 0.5 for a miss.
	/// </summary>
	void ChangeColorSunflower(GameObject target,float alfa)
	{
		Transform targetRoot = target.transform.parent;
		SpriteRenderer[] renderers = targetRoot.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer renderer in renderers)
		{
			renderer.DOFade(alfa,.5f).SetEase(Ease.Linear);
		}
	}

	IEnumerator LizucaState(int index)
	{
		lizuca.setCurrentChildIndex(index);
		yield return new WaitForSeconds(1.7f);
		lizuca.setCurrentChildIndex(0);

	}

	void doFadeScreen(FadeScreen target, FadeState state)
	{
		if (state == FadeState.INVISIBLE)
		{
			PutQuestion();
		}
	}
	void PutQuestion()
	{
		asked++;
		// Example: with toAsk 3, questions 1 to 3 are shown and the fourth call ends with die(1).
		if(asked > toAsk)
		{
			Debug.Log("END GAME GOOD");
			die(1);
			return;
		}
		for(int i=0;i<sunflowersOnScreen.Count;i++)
		{
			Destroy(sunflowersOnScreen[i].gameObject);
		}
		sunflowersOnScreen.Clear();

		goodSunflowerClick =0;
		goodWords = 0;
		goodSunflowerClickList.Clear();
		badSunflowerClickList.Clear();

		goodIndex = randomWords.getRandom(false);
		
		silabe.setCurrentChildIndex(goodIndex);

		// The parent starts 12 units below and slides up to 0; the first question moves at once,
		// later ones after 0.7 s.
		sunflowerParent.transform.position = new Vector3(0,-12,0);

		CreateSunflower();
		PutWordOnSunflower(sunflowersOnScreen,goodIndex);
		sunflowerParent.transform.DOMoveY(0,1.5f,false).SetEase(Ease.Linear).SetDelay(asked==1 ? 0 : .7f).OnComplete(delegate{
			canClick = true; });
	}

	void CreateSunflower()
	{
		for(int i=0; i<sunflowerPositions.Length;i++)
		{
			Transform _sunflower = Instantiate(sunflowerPrefab,sunflowerPositions[i].position,Quaternion.identity);
			_sunflower.SetParent(sunflowerParent.transform);
			_sunflower.GetChild(0).gameObject.AddComponent<MouseEventSystem>().MouseEvent +=doSunflowerClick;

			sunflowersOnScreen.Add(_sunflower);
		}
	}


	/// <summary>
	/// Both randomizers use sunflowersOnScreen[0] as scratch, and CreateBadRandomizes also sets
	/// badIndex, so both calls must come before the loop, which then overwrites that flower. Each
	/// flower's outer sequence gets goodIndex or badIndex, and its saved inner sequence gets a
	/// random variant from that group.
	/// </summary>
	public void PutWordOnSunflower(List<Transform> sunflowersOnScreen,int goodIndex)
	{
		Randomizer bad = CreateBadRandomizes(sunflowersOnScreen[0],goodIndex);
		Randomizer good = CreateGoodRandomizes(sunflowersOnScreen[0],goodIndex);	
		int[] randomWordsOrder = RandomWordsOrder();
		for(int i=0;i<sunflowersOnScreen.Count;i++)
		{
			ObjectSequence seq =  sunflowersOnScreen[i].GetChild(0).GetComponent<ObjectSequence>();
			seq.setCurrentChildIndex(randomWordsOrder[i]==1 ? goodIndex :badIndex);

			ObjectSequence seqSaved = seq.GetCurrentSavedComponent<ObjectSequence>();
			seqSaved.setCurrentChildIndex(randomWordsOrder[i]==1 ? good.getRandom(false) : bad.getRandom(false));

			if(randomWordsOrder[i] == 1)
			{
				goodWords++;
			}

		}
	}

	Randomizer CreateGoodRandomizes(Transform sunflower,int goodIndex)
	{
		ObjectSequence seq =  sunflower.GetChild(0).GetComponent<ObjectSequence>();
		seq.setCurrentChildIndex(goodIndex);
		ObjectSequence seqSaved = seq.GetCurrentSavedComponent<ObjectSequence>();
		return new Randomizer(seqSaved.children,false);
	}
	
	/// <summary>
	/// badIndex is drawn with goodIndex blocked, and every wrong flower in the question shares it.
	/// </summary>
	Randomizer CreateBadRandomizes(Transform sunflower,int goodIndex)
	{
		Randomizer random = new Randomizer(silabe.children,false);
		random.randomRule.addBlock(goodIndex);
		badIndex = random.getRandom(false);
		
		ObjectSequence seq =  sunflower.GetChild(0).GetComponent<ObjectSequence>();
		seq.setCurrentChildIndex(badIndex);
		ObjectSequence seqSaved = seq.GetCurrentSavedComponent<ObjectSequence>();
		return new Randomizer(seqSaved.children,false);
	}
	int[] RandomWordsOrder()
	{
		// One good slot and one bad slot are fixed and two are randomly 0 or 1, so a question has
		// one to three correct flowers out of four, and sunflowerPositions must have no more than
		// four entries. Example: a shuffle giving [0,1,1,0] yields goodWords 2.
		int[] wordsOrder = new int[]{1,Random.Range(0,2),Random.Range(0,2),0};
		ArrayUtils.randomize(ref wordsOrder);
		return wordsOrder;
	}
}
