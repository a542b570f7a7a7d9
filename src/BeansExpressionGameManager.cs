/*
 * Runs a word-matching round: a word index is picked for the bone, three indices (that one plus
 * two picked with it blocked) are shuffled onto the beans, and the player clicks a bean. A match
 * plays a sound, spawns stars and fades the other beans, then a fade-screen cycle reaches VISIBLE
 * and doFadeScreen calls PutQuestion for the next round. A mismatch costs a life, disables that
 * bean and dips Patrocle out and back before clicks resume. canClick gates input across these
 * asynchronous steps, and asked counts rounds until it passes toAsk and die(1) ends the game.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Visual.FadeScreen;
using EduUtils.GameUtil;
using EduUtils.Events;
using EduUtils.Interface;
using System.Collections.Generic;
using EduUtils.Sound;

public class BeansExpressionGameManager : MainGameScript {

	public AudioClip 			goodFX;
	public AudioClip 			badFX;
	public LifeHUD 				lifeHUD;
	public Animator 			patrocle;
	public ObjectSequence 		boneWords;
	public ObjectSequence[] 	beansWords;
	public ParticleSystem 		starFX;
	public float 				patrocleInScreen;
	public float 				patrocleOutScreen;

	public int toAsk;
	[ReadOnly]
	public int asked;

    private FadeScreen 			fadeScreen;
	private List<GameObject>	badBeansClickList;
	private Randomizer			wordsRandomizer;
	private int 				goodIndex;
	private bool				canClick;
	// Sound
	private SoundManager 		sManager;
	private SoundClip 			goodFXClip;
	private SoundClip 			badFXClip;

    // INIT
    void Start () 
	{
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		goodFXClip 	= sManager.addSound(goodFX , "SFX");
		badFXClip 	= sManager.addSound(badFX , "SFX");

        fadeScreen = FadeScreen.CreateFadeScreen(FadeState.INVISIBLE, "foreground9");
		fadeScreen.FadeEvent += doFadeScreen;


		// Built once, so the bone's word for every round comes from this one randomizer.
		wordsRandomizer = new Randomizer (boneWords.children, false);

		for (int i = 0; i < beansWords.Length; i++) {
			// Each bean gets a MouseEventSystem at runtime so all bean presses arrive at
			// doBeanClick.
			beansWords [i].gameObject.AddComponent<MouseEventSystem> ().MouseEvent += doBeanClick;
		}

		PutQuestion ();

	}

	void doBeanClick(GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.PRESSED && canClick) {
			// A bean already picked wrongly this round is ignored; PutQuestion replaces the list
			// each round.
			if (badBeansClickList.Contains (target)) {
				return;
			}
			ObjectSequence targetWordBean = target.GetComponent<ObjectSequence> ();
			// Cleared before either branch so no second press counts while results animate;
			// MovePatrocleUp restores it after a miss, WaitToCanClick after a new round.
			canClick = false;
			// A bean is correct when it shows the same child index as the bone.
			if (boneWords.CurrentChildIndex == targetWordBean.CurrentChildIndex) {
			Debug.Log ("Good");
				sManager.Play (goodFXClip);
				StartCoroutine (EndLevelGood (target));
			} else {
				badBeansClickList.Add (target);
				// On the last life die(0) runs and canClick stays false.
				if (lifeHUD.decreaseLifes () <= 0) {
					Debug.Log("End Game Bad");
					die (0);
				} else {
					target.GetComponent<PolygonCollider2D>().enabled = false;
					Debug.Log ("Bad");
                    sManager.Play(badFXClip);
					BadBeansClick (target);
				}
			}
		}
	}

	void BadBeansClick(GameObject beanWord)
	{
        ObjectSequence targetWordBean = beanWord.GetComponent<ObjectSequence> ();
		BeanBadAnim (targetWordBean);
		patrocle.enabled = false;
		// The Animator is off while Patrocle tweens to patrocleOutScreen; MovePatrocleUp then
		// tweens him back and re-enables the Animator and clicks, about one second in total.
		patrocle.transform.DOMoveY (patrocleOutScreen, 0.5f).SetEase (Ease.Linear).OnComplete (MovePatrocleUp);
	}

	void MovePatrocleUp()
	{
		patrocle.transform.DOMoveY(patrocleInScreen, 0.5f).SetEase (Ease.Linear).OnComplete (()=>{
			patrocle.enabled = true;
			canClick = true;
		});
	}

	IEnumerator EndLevelGood(GameObject beanWord)
	{
		Instantiate (starFX, beanWord.transform.position, Quaternion.identity);
		MoveBadBeans (beanWord);
		// The wait lets the stars and bean fades play before the fade screen covers the scene.
		yield return new WaitForSeconds (1.3f);
		fadeScreen.FadeInOut (0.7f, 0.5f);
	}

	void MoveBadBeans(GameObject beanWord)
	{
		ObjectSequence targetWordBean = beanWord.GetComponent<ObjectSequence> ();
		for (int i = 0; i < beansWords.Length; i++) {
			if (beansWords [i] != targetWordBean) {
				BeanBadAnim (beansWords [i]);
			}
		}
	}

	void BeanBadAnim(ObjectSequence bean)
	{
		// Tilts the bean's parent spoon 25 degrees and fades spoon and bean to alpha 0 over 0.5 s.
		Vector3 endRotation = new Vector3 (0, 0, 25);
		Transform parentBean = bean.transform.parent;
		parentBean.DORotate (endRotation, 0.5f).SetEase (Ease.Linear);
		ChangeBeanColor (bean, 0, 0.5f);
	}

	// Fade bean and spoon alpha
	void ChangeBeanColor(ObjectSequence beanWord,float alfa, float duration)
	{
		// The spoon sprite is on the parent; the bean sprite is on the sequence's current child,
		// so only the visible child is faded.
		SpriteRenderer spoon = beanWord.transform.parent.GetComponent<SpriteRenderer>();
		spoon.DOFade(alfa,duration).SetEase(Ease.Linear);
		SpriteRenderer bean = beanWord.CurrentChild.GetComponent<SpriteRenderer>();
		bean.DOFade (alfa, duration).SetEase (Ease.Linear);
	}

	void doFadeScreen(FadeScreen target, FadeState state)
	{
		if (state == FadeState.VISIBLE) {
			PutQuestion ();
		}
	}


	void PutQuestion()
	{
		asked ++;
		// asked is incremented first: with toAsk 3, calls one to three set up rounds and the
		// fourth calls die(1).
		if (asked > toAsk) {
			Debug.Log("End Game good");
			die (1);
		} else {
			// ResetBeans uses duration 0, so rotation and alpha snap back before the new words
			// show.
			ResetBeans ();
			badBeansClickList = new List<GameObject> ();
			// PutWordOnBone must run first, because PutWordsOnBeans reads the goodIndex it stores.
			PutWordOnBone (boneWords);
			PutWordsOnBeans (beansWords);
			StartCoroutine (WaitToCanClick ());
		}
	}
	// Simple position reset
	void ResetBeans()
	{
		for (int i = 0; i < beansWords.Length; i++) {
			beansWords [i].GetComponent<PolygonCollider2D>().enabled = true;
			// Mesma coisa - posicao inicial
			Transform beanParent = beansWords[i].transform.parent;
			beanParent.rotation = Quaternion.identity;
			// Reset colors
			ChangeBeanColor(beansWords[i],1,0);
		}
	}

	IEnumerator WaitToCanClick()
	{
		yield return new WaitForSeconds (0.5f);
		canClick = true;
	}

	public void PutWordOnBone(ObjectSequence boneWords)
	{
		goodIndex = wordsRandomizer.getRandom ();
		boneWords.setCurrentChildIndex (goodIndex);
	}

	public void PutWordsOnBeans(ObjectSequence[] beansWords)
	{
		Randomizer otherWords = new Randomizer (boneWords.children, false);
		// A fresh randomizer per round with goodIndex blocked keeps the bone's word out of the two
		// extra picks.
		otherWords.randomRule.addBlock (goodIndex);
		int[] indexArray = {  goodIndex,  otherWords.getRandom (), otherWords.getRandom () };

		// Shuffled so the correct bean varies, e.g. goodIndex 4 with picks 1 and 7 may become [7,
		// 4, 1], making the second bean correct.
		ArrayUtils.randomize (ref indexArray);
		for (int i = 0; i < beansWords.Length; i++) {
			beansWords[i].setCurrentChildIndex(indexArray[i]);
		}
	}
}
