/*
 * Runs the bone collecting round. It registers sounds, subscribes to the bush click and the
 * character's events, and keeps up to maxBonesOnScene bones at random free spawn points. Each
 * collected bone updates the counter and spawns a replacement. Reaching maxBonesToCollect calls
 * die(1). An emptied bar or losing the last life calls die(0) after killing all tweens.
 */
using UnityEngine;

using EduUtils.Visual;

using EduUtils.Sound;
using EduUtils.GameUtil;
using EduUtils.Events;

using DG.Tweening;

using EduUtils.Interface;


public class PatrocleMainScript : MainGameScript {

	public AudioClip GoodFX;
	public AudioClip BadFX;

	public PatrocleMainController patrocle;

	public Transform[] Bubbles;

	public Transform Cam;

	public ObjectSequenceNumberDisplay ToCollectNumber;
	public ObjectSequenceNumberDisplay CollectedNumber;

	public ParticleSystemCleaner PoofFX;

	public BoneBar Bone;
	public Transform[] Bones;

	public Transform Bush;


	public bool gameIsEnd;


	public int maxBonesOnScene;

	[ReadOnly]
	public int currentActivedBones;

	void Start () {


		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");

		posRandom = new Randomizer (Bones, false);


		Bush.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += BushClickEvent;


		patrocle.CollectDone += CollectBone;

		patrocle.EndBad += EndBadEvent;

		patrocle.Hit += Patrocle_Hit;

		SpawnBone ();

		ToCollectNumber.setNumber (maxBonesToCollect);
	}


	void Patrocle_Hit ()
	{

		// The game ends once the life count returned by the HUD is zero or less; otherwise only
		// the bad sound plays.
		if (lifeHud.decreaseLifes () <= 0) {
			
			DOTween.KillAll (false);


			Debug.Log ("YOU DIE...END GAME BAD!");
			patrocle.gameObject.SetActive (false);
			die (0);

		} else {


			BadFXClip.Play ();

		}

	}

	public LifeHUD lifeHud;

	void BoneEvent()
	{
		currentActivedBones--;
		SpawnBone ();
	}

	void EndBadEvent()
	{

		Debug.Log ("END GAME BAD!");
		gameIsEnd = true;
		DOTween.KillAll (false);
		patrocle.gameObject.SetActive (false);


		die (0);
	}

	void CollectBone()
	{
		collectedBones++;
		GoodFXClip.Play ();
		CollectedNumber.setNumber (collectedBones);
		currentActivedBones--;

		// With maxBonesToCollect at 5, the fifth collection locks the character and ends the round
		// instead of spawning another bone.
		if (collectedBones >= maxBonesToCollect) {


			patrocle.canClick = false;
			patrocle.canMove = false;
			patrocle.isImune  = true;


			gameIsEnd = true;
			DOTween.KillAll (false);
			Debug.Log ("END GAME GOOD!");
			die (1);
		} else {
			SpawnBone ();
		}
	}

	void BushClickEvent (GameObject target, MouseEventType type)
	{
		
		if (type == MouseEventType.CLICK) {
			
			if (patrocle.canClick) {
				
				if (patrocle.isHidden) {
					patrocle.ShowPatrocle ();
				} else {
					
					patrocle.HidePatrocle ();
				}
			
			}
		
		}
	}


	private Randomizer posRandom;
	public int maxBonesToCollect;
	public int collectedBones;

	void SpawnBone () {


		// Once gameIsEnd is set, no more bones spawn.
		if (gameIsEnd) {
			return;
		}

		// Only the missing bones are spawned. With 1 active and maxBonesOnScene at 3, the loop
		// runs twice.
		for (int i = currentActivedBones; i < maxBonesOnScene; i++) {
			

			int rPos = -1;
			do {
				
				rPos = posRandom.getRandom (true);

			} while (Bones[rPos].childCount != 0 || Vector3.Distance(patrocle.transform.position,
				Bones[rPos].position) <= 6);

			Instantiate (PoofFX, Bones [rPos].transform.position, Quaternion.identity);
			BoneBar bone = Instantiate (Bone, Bones [rPos].transform.position, Quaternion.identity);
			bone.BoneDestroyEvent += BoneEvent;

			// Parenting the bone to its spawn point gives the point a child, which is how the
			// check above sees it as taken.
			bone.transform.SetParent (Bones [rPos]);

			currentActivedBones++;
		}
	}


	private SoundClip GoodFXClip;
	private SoundClip BadFXClip;


	private SoundManager sManager;




}
