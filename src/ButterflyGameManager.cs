/*
 * Runs a butterfly matching game: each question spawns butterflies that carry random words, and
 * the player picks a butterfly and a color group in either order, after which the gun fires. Start
 * registers the sounds, hooks click handlers on the groups and builds one word Randomizer per
 * words group. PutQuestion then spawns butterflies through the CreateButterfly coroutine, which
 * also calls PutWord. CheckCombination compares the group index with the butterfly's word group
 * index, and CheckAnswer plays the result, ending in CheckLevel on a hit or TakeLife on a miss.
 * The canClick flag, together with tempButterfly and tempGroup, gates input while coroutines and
 * tweens run.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.Sound;
using EduUtils.Interface;
using EduUtils.GameUtil;

public class ButterflyGameManager : MainGameScript {

	public AudioClip goodFX, badFX, clickFX;

	public LifeHUD lifeHUD;

	public ObjectSequence[] wordsGroup;
	public ButterflyPrefabScript butterflyPrefab;
	public Transform[] butterflyPositionIn, butterflyPositionOut;

	public ObjectSequence[] groups;

	public ObjectSequence patrocle;

	public Transform gun;
	public Transform gunPosition;

	public Transform bulletStartPosition;
	public ObjectSequence gunColor;
	public ObjectSequence bulletPrefab;

	public ParticleSystem starFXPrefab;

	[ReadOnly] public ButterflyPrefabScript tempButterfly;
	[ReadOnly] public ObjectSequence tempGroup;

	public int toAsk;

	[ReadOnly] public int asked;
	[ReadOnly] public int butterflyHits;

	/// <summary>
	/// Holds one Randomizer per entry of wordsGroup, in the same order, so PutWord can index it by
	/// the group index it draws.
	/// </summary>
	List<Randomizer> randomizerList = new List<Randomizer> ();
	Randomizer groupRandom;
	
	/// <summary>
	/// Butterflies of the current question in spawn order; a butterfly's position in this list is
	/// also its index into butterflyPositionIn and butterflyPositionOut.
	/// </summary>
	List<ButterflyPrefabScript> butterflyOnScreen = new List<ButterflyPrefabScript> ();
	
	bool canClick;

	SoundManager sManager;
	SoundClip goodFXClip, badFXClip, clickFXClip;

	// Use this for initialization
	void Start () {

		SoundManager.reset ();

		this.sManager = SoundManager.getInstance ();
		this.goodFXClip = sManager.addSound (goodFX, "SFX");
		this.badFXClip = sManager.addSound (badFX, "SFX");
		this.clickFXClip = sManager.addSound (clickFX, "SFX");

		for(int i = 0; i < this.groups.Length; i++)
		{
			this.groups[i].gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += doGroupClick;
		}

		for(int i = 0; i < wordsGroup.Length; i++)
		{
			Randomizer rand = new Randomizer (wordsGroup [i].children, false);

			this.randomizerList.Add (rand);
		}

		this.PutQuestion ();
	}

	/// <summary>
	/// Clicking the selected group again deselects it and resets the gun color to child 4; any
	/// other group becomes the selection and tints the gun with its own index.
	/// </summary>
	void doGroupClick(ObjectSequence target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN) 
		{
			if(this.canClick)
			{
				// Restores full alpha around the previous selection before tempGroup changes, so
				// the 0.25 fade below dims around the new selection instead.
				this.HoverTarget(1f);

				if (this.tempButterfly == null) 
				{
					sManager.Play(clickFXClip);
				}

				if(target == tempGroup)
				{
					this.gunColor.setCurrentChildIndex(4);
					this.tempGroup = null;
				}else
				{
					this.tempGroup = target;
					this.gunColor.setCurrentChildIndex(this.tempGroup.CurrentChildIndex);
					
					this.HoverTarget(0.25f);
					
					this.CheckCombination();
				}
			}
		}
	}

	/// <summary>
	/// Only the first butterfly clicked counts; once tempButterfly is set, further butterfly clicks
	/// are ignored until ResetTempTarget clears it.
	/// </summary>
	void doButterflyClick(ButterflyPrefabScript target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN) 
		{
			if(this.canClick)
			{
				if(tempButterfly != null)
					return;

				this.HoverTarget(1f);

				if(tempGroup == null)
				{
					sManager.Play(clickFXClip);
				}

				tempButterfly = target;

				this.HoverTarget(0.25f);
			
				this.CheckCombination();
			}
		}
	}

	/// <summary>
	/// Fades every butterfly and group other than the current selections to alfa over 0.5 s, where
	/// 1 shows all and 0.25 dims the rest. Each list is touched only while its own selection is
	/// set.
	/// </summary>
	void HoverTarget(float alfa)
	{
		if (tempButterfly != null) 
		{
			
			for (int i = 0; i < this.butterflyOnScreen.Count; i++) 
			{
				if(tempButterfly != butterflyOnScreen[i])
				{
					SpriteRenderer sprite = this.butterflyOnScreen[i].butterfly.CurrentChild.GetComponent<SpriteRenderer>();
					ChangeButterflyFrameColor(this.butterflyOnScreen[i], alfa);
					sprite.DOFade(alfa, 0.5f).SetEase(Ease.Linear);
				}
			}
		}
		
		if (tempGroup != null) 
		{
			for (int i = 0; i < groups.Length; i++) 
			{
				if(tempGroup != groups[i])
				{
					groups[i].CurrentChild.GetComponent<SpriteRenderer>().DOFade(alfa, 0.5f).SetEase(Ease.Linear);
				}
			}
		}
	}

	void CheckCombination()
	{
		if (this.tempButterfly != null && this.tempGroup != null) 
		{
			// Clicks are shut off before the coroutine starts, so the selection cannot change
			// while the answer plays.
			this.canClick = false;
			// Groups and word groups share indices: group child 2 matches a butterfly whose word
			// group shows child 2.
			bool correct = tempGroup.CurrentChildIndex == tempButterfly.wordGroup.CurrentChildIndex;

			StartCoroutine (CheckAnswer (correct));
			
		}
	}

	/// <summary>
	/// Both branches aim the gun at the chosen butterfly, wait, fire a bullet tinted by the group,
	/// then return the gun to its rest pose.
	/// </summary>
	IEnumerator CheckAnswer (bool good) 
	{
		this.PatrocleLookAt (tempButterfly.transform);

		if (good) 
		{
			ObjectSequence butterflyWord = tempButterfly.wordGroup.GetCurrentSavedComponent<ObjectSequence>().GetCurrentSavedComponent<ObjectSequence>();

			butterflyWord.setCurrentChildIndex(1);
			
			yield return new WaitForSeconds(1);

			//patrocle shoots
			ButterflyBullet bullet = CreateBullet();
			bullet.MoveBulletGood(tempButterfly.transform);

			this.MovePatrocleInStartPoint();

			yield return new WaitForSeconds(bullet.durationGood);

			this.patrocle.setCurrentChildIndex(1);

			sManager.Play(goodFXClip);

			Instantiate(starFXPrefab, tempButterfly.transform.position, Quaternion.identity);
			
			ObjectSequence butterflyColor = tempButterfly.butterfly;
			butterflyColor.setCurrentChildIndex(tempGroup.CurrentChildIndex);

			yield return new WaitForSeconds(0.5f);

			this.ChangeButterflyFrameColor(this.tempButterfly, 0);

			yield return new WaitForSeconds(0.5f);
			
			// The out position is looked up by list index while tempButterfly is still set;
			// CheckLevel runs when this 1 s move completes, and on a hit only it re-enables
			// clicks.
			tempButterfly.transform.DOMove(butterflyPositionOut[butterflyOnScreen.IndexOf(tempButterfly)].position, 1).SetEase(Ease.Linear).OnComplete(CheckLevel);

		} else 
		{
			yield return new WaitForSeconds(1);
			
			ButterflyBullet bullet = CreateBullet();
			
			Vector3 [] path = bullet.SetBulletPath(butterflyOnScreen.IndexOf(tempButterfly));

			bullet.MoveBulletBad(path);

			this.MovePatrocleInStartPoint();

			yield return new WaitForSeconds(bullet.durationBad);
			
			this.patrocle.setCurrentChildIndex(2);

			this.TakeLife();

			sManager.Play(badFXClip);
			
			ObjectSequence patrocleSplash = patrocle.CurrentChild.transform.GetChild(0).GetComponent<ObjectSequence>();
			patrocleSplash.setCurrentChildIndex(this.tempGroup.CurrentChildIndex);
			
			yield return new WaitForSeconds(0.5f);

			// On a miss, clicks come back here, since no CheckLevel follows.
			this.canClick = true;
		}

		// Clears the dimming and the selection; the butterfly tween started above keeps its own
		// transform reference.
		this.HoverTarget(1);

		this.ResetTempTarget ();
		
		yield return new WaitForSeconds(1);

		// Patrocle returns to child 0 only if clicks are enabled by now.
		if (this.canClick) 
		{
			this.patrocle.setCurrentChildIndex(0);
		}
	}

	void TakeLife()
	{
		// When decreaseLifes returns zero or less, die(0) is called.
		if(this.lifeHUD.decreaseLifes() <= 0)
		{
			Debug.Log("End Game Bad");
			this.die(0);
			return;
		}
	}

	ButterflyBullet CreateBullet()
	{
		// Each shot instantiates a new bullet at bulletStartPosition, colored by the selected
		// group's index, so tempGroup must be set.
		ObjectSequence bullet = Instantiate (bulletPrefab, this.bulletStartPosition.position, Quaternion.identity);

		ButterflyBullet script = bullet.GetComponent<ButterflyBullet> ();

		script.SetBulletColor (tempGroup.CurrentChildIndex);

		return script;
	}

	void CheckLevel()
	{
		//Count how many butterflies you hit
		butterflyHits+=1;
		
		// The level ends after five hits, regardless of how many butterflies were spawned, and a
		// new question is then asked.
		if (butterflyHits == 5) 
		{
			//your level is complete
			
			//reset patrocle level
			this.patrocle.setCurrentChildIndex(0);
			
			//ask the next question
			this.PutQuestion();
			
		}else
		{
			//continue the game
			
			this.canClick = true;
		}
	}

	void ResetTempTarget()
	{
		this.tempGroup = null;
		this.tempButterfly = null;
	}

	void MovePatrocleInStartPoint()
	{
		this.gunColor.setCurrentChildIndex (4);
		this.PatrocleLookAt (this.gunPosition);
	}

	//ROTATE GUN
	void PatrocleLookAt(Transform target)
	{	
		// Aims by the angle of the vector from gunPosition to target: a target 1 unit right and 1
		// up gives atan2(1,1) = 45 degrees, and the gun tweens to that absolute z rotation over 1
		// s.
		Vector3 vectorToTarget = target.position - gunPosition.position;
		float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
		
		Vector3 finalAngle = new Vector3(0,0,angle);

		gun.DORotate(finalAngle, 1f).SetEase(Ease.Linear);
	}

	void PutQuestion()
	{
		// The first call in Start makes asked 1; with toAsk 3, the fourth call calls die(1)
		// instead of spawning, otherwise the previous butterflies are destroyed first.
		this.asked+=1;

		if(this.asked > this.toAsk)
		{
			Debug.Log("END GAME GOOD");
			this.die(1);
			return;
		}

		this.butterflyHits = 0;

		for (int i = 0; i < butterflyOnScreen.Count; i++) 
		{
			Destroy(butterflyOnScreen[i].gameObject);
		}
		
		this.butterflyOnScreen.Clear ();
		
		StartCoroutine (this.CreateButterfly ());
	}

	/// <summary>
	/// Spawns one butterfly per out position, 0.1 s apart, and flies each to the matching in
	/// position after a random delay of up to 0.2 s, so butterflyPositionIn needs at least as many
	/// entries. Frames fade in after the 1.5 s flight, and clicks open 0.5 s later.
	/// </summary>
	IEnumerator CreateButterfly()
	{
		for(int i = 0; i < butterflyPositionOut.Length; i++)
		{
			ButterflyPrefabScript butterfly = Instantiate(butterflyPrefab, butterflyPositionOut[i].position, Quaternion.identity);
			
			ButterflyMouseGeneric ev = butterfly.gameObject.AddComponent<ButterflyMouseGeneric>();
			
			ev.MouseEvent += doButterflyClick;
			
			butterflyOnScreen.Add(butterfly);

			yield return new WaitForSeconds(0.1f);
			
			butterfly.transform.DOMove(butterflyPositionIn[i].position, 1.5f).SetEase(Ease.Linear).SetDelay(Random.Range(0, 0.2f));
		}
		
		this.PutWord (this.butterflyOnScreen);

		yield return new WaitForSeconds(1.5f);

		for (int i = 0; i < butterflyOnScreen.Count; i++) 
		{
			this.ChangeButterflyFrameColor(butterflyOnScreen[i], 1);
		}

		yield return new WaitForSeconds(0.5f);

		this.canClick = true;
	}

	void ChangeButterflyFrameColor(ButterflyPrefabScript butterfly, float alfa)
	{
		GameObject frame = butterfly.frame;

		SpriteRenderer [] sprite = frame.GetComponentsInChildren<SpriteRenderer>();
		
		foreach(SpriteRenderer s in sprite)
		{
			s.DOFade(alfa, 0.25f).SetEase(Ease.Linear);
		}
	}

	void PutWord(List<ButterflyPrefabScript> butterfly)
	{
		// The group Randomizer is rebuilt per question and reset whenever it runs out, so more
		// butterflies than word groups still each get a group.
		groupRandom = new Randomizer (wordsGroup, false);
		int ind;

		for (int i = 0; i < butterfly.Count; i++) 
		{
			ObjectSequence group = butterfly[i].wordGroup;

			if(!groupRandom.randomRule.hasNumbersLeft())
			{
				groupRandom.randomRule.Reset();
			}

			ind = groupRandom.getRandom(false);

			group.setCurrentChildIndex(ind);

			ObjectSequence word = group.CurrentChild.GetComponent<ObjectSequence>();

			// The drawn index selects both the word group child and the Randomizer over that
			// group's words, which picks the word shown.
			word.setCurrentChildIndex(randomizerList[ind].getRandom(false));
		}
	}
}

public class ButterflyMouseGeneric : GenericMouseEvent<ButterflyPrefabScript>
{

}
