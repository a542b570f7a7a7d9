/*
 * Connects Timberman's events to sounds, lives and the end of the game. A wrong side plays BadFX
 * and uses a life, and the last life stops cutting and calls die(0); an emptied bar calls die(0)
 * directly. Each cut plays CutFX and counts toward maxTrunks, after which TrunkManager is told
 * noMoreTrunks. Timberman's GameDone plays GoodFX, stops cutting and spawns a star effect whose
 * ParticleSystemDone event calls die(1).
 */
using UnityEngine;
using UnityEngine.Events;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.Visual;

public class TimbermanGame : MainGameScript
{
	public LifeHUD lifeHud;

	public AudioClip GoodFX;
	public AudioClip BadFX;
	public AudioClip CutFX;
	public ParticleSystemCleaner starsFX;

	SoundManager sManager;
	SoundClip GoodFXClip;
	SoundClip BadFXClip;
	SoundClip CutFXClip;

	public Timberman timberman;
	public TrunkManager trunkManager;

	public int maxTrunks;
	[ReadOnly]
	public int cutTrunks;

	// Use this for initialization
	void Start ()
	{
		SoundManager.reset ();

		sManager = SoundManager.getInstance ();

		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");
		CutFXClip = sManager.addSound (CutFX, "SFX");

		timberman.TimbermanSanity += Timberman_TimbermanSanity;
		timberman.CutDone += Timberman_CutDone;
		timberman.GameDone += END;
	}

	void Timberman_CutDone ()
	{
		CutFXClip.Play ();
		cutTrunks++;
		// With maxTrunks 20, the twentieth cut sets noMoreTrunks.
		if (cutTrunks >= maxTrunks) {
			GameDone ();
		}
	}

	void Timberman_TimbermanSanity (bool killed)
	{
		if (killed) {
			die (0);
		} else {
			BadFXClip.Play ();
			Debug.Log ("take life!");
			if (lifeHud.decreaseLifes () <= 0) {
				timberman.canCut = false;				
				Debug.Log ("END GAME BAD!");
				die (0);				
				this.enabled = false;
			}
		}
	}

	void GameDone ()
	{
		trunkManager.noMoreTrunks = true;
	}

	void END ()
	{
		GoodFXClip.Play ();
		timberman.canCut = false;
		Debug.Log ("END GAME GOOD!");
		// The win is reported through die(1) only when this effect raises ParticleSystemDone.
		ParticleSystemCleaner psc = Instantiate (starsFX, Vector3.zero, Quaternion.identity);
		psc.ParticleSystemDone += TimbermanGame_ParticleSystemDone;
	}

	void TimbermanGame_ParticleSystemDone (ParticleSystemEvent target)
	{
		die (1);
	}
}
