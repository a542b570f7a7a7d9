/*
 * Drives the shell game: once per second OpenShell opens a random closed shell, with or without
 * paper from a 0/1 draw, while fewer than maxOpenedShells are open. Each collected paper plays a
 * sound, spawns stars and activates a drawn map. Once every map is active, the player is frozen
 * and made immune, the shells and enemy spawning stop, and die(1) runs a second later. Each player
 * hit takes a life, and at zero lives the game ends with die(0).
 */
using UnityEngine;
using EduUtils.Interface;
using EduUtils.Sound;
using EduUtils.GameUtil;
using DG.Tweening;
using EduUtils.Visual;

public class ShellMainAction : MainGameScript {

	public LifeHUD lifeHud;
	public AudioClip GoodFX;
	public AudioClip BadFX;
	public ParticleSystemCleaner starsFX;
	public UnderwaterPatrocle Patrocle;

	public UnderwaterEnemySpawner Spawner;

	public Shell[] Shells;
	public Transform[] Maps;

	Randomizer shellRandom;

	Randomizer mapRandom;

	Randomizer shellPaperRandom;

	public int maxOpenedShells;

	SoundManager sManager;
	SoundClip GoodFXClip;
	SoundClip BadFXClip;

	void Start () {
		SoundManager.reset ();
		sManager = SoundManager.getInstance ();
		GoodFXClip = sManager.addSound (GoodFX, "SFX");
		BadFXClip = sManager.addSound (BadFX, "SFX");
		shellRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom> (Shells);
		shellPaperRandom = Randomizer.CreateRandomizer<RandomizerRules.SemiRandom> (0, 1);
		mapRandom = new Randomizer (Maps);
		Patrocle.OnHitEvent += Patrocle_OnHitEvent;
		foreach (Shell shell in Shells) {
			shell.PaperCollected += Shell_PaperCollected;
		}

		InvokeRepeating ("OpenShell", 0, 1);
	}


	void Patrocle_OnHitEvent ()
	{
		if (lifeHud.decreaseLifes () <= 0) {
			Debug.Log ("END GAME BAD!");
			Patrocle.isImune = true;
			Patrocle.moving = false;
			Patrocle.gameObject.SetActive (false);
			// Kills every running DOTween tween without completing it, so tweened enemies halt
			// where they are.
			DOTween.KillAll(false);
			die (0);
			//End game bad
		} else {
			BadFXClip.Play ();
		}
	}

	void Shell_PaperCollected (Transform shell)
	{
		GoodFXClip.Play ();
		Instantiate (starsFX, shell.position, Quaternion.identity);
		int i = mapRandom.getRandom (false);
		Maps [i].gameObject.SetActive (true);

		if (AllMapsCollected ()) {
			GoodFXClip.Play ();
			Debug.Log ("END GAME GOOD!");
			Patrocle.ArrowMainMover.canMove = false;
			Patrocle.isImune = true;
			CancelInvoke ("OpenShell");
			foreach (Shell s in Shells) {
				// Clearing isOpen stops each shell's countdown, so no timed close fires after the
				// win.
				s.isOpen = false;
			}
			Spawner.CancelInvoke ("SpawnEnemy");
			Invoke ("EndGame", 1f);
			//End game good
		}
	}

	void EndGame()
	{
		die (1);
	}

	int OpenedShells()
	{
		int count = 0;
		foreach (Shell shell in Shells) {
			if (shell.isOpen) {
				count++;
			}
		}
		return count;
	}

	void OpenShell()
	{
		// At most maxOpenedShells shells are open at once.
		if (OpenedShells () >= maxOpenedShells)
			return;
		int i = shellRandom.getRandom (false);
		// A drawn shell that is already open triggers another draw. The count check above is what
		// bounds how many shells are open.
		if (Shells [i].isOpen) {
			OpenShell ();
			return;
		} else {
			Shells [i].hasPapper = shellPaperRandom.getRandom (false) == 1;
			Shells [i].OpenShell ();
		}
	}

	bool AllMapsCollected()
	{
		foreach (Transform map in Maps) {
			if (!map.gameObject.activeSelf) {
				return false;
			}
		}
		return true;
	}
}
