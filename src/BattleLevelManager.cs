/*
 * Runs a turn-based throwing match between two controllers. When one finishes a throw, the other's
 * wasHit decides which hit event fires and which reaction animations play, then the other
 * controller acts. A throw that reports death ends the match, hides both sides and raises
 * LevelDone.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.GameUtil;
using EduUtils.Events;
using UnityEngine.Events;

public class BattleLevelManager : MonoBehaviour {
	public PlayerBattleActionController Cat;
	public PlayerBattleActionController Dog;

	// Use this for initialization
	void Start () {
		Cat.ThrewDone += Cat_Action;
		Dog.ThrewDone += Dog_Action;
		Dog.SwishEvent += SwishDone;
		Cat.SwishEvent += SwishDone;

	}

	void SwishDone(){
		if (ThrewEvent != null) {
			ThrewEvent ();
		}
	}

	void Dog_Action(bool death, bool player, string animal){
		if (death) {
			FinishMatch (animal, player);
		} else {

			// Dog has just thrown, so a hit lands on Cat; HitEvent is true only when Dog is the
			// player, so the hit counts as good for the user.
			if (Cat.wasHit) {
				if (HitEvent != null) {
					HitEvent (Dog.isPlayer);
				}
				Debug.Log ("Hit!");
			} else {
				if (HitEvent != null) {
					HitEvent (false);
				}
				Cat.DoMissedAnim ();
				Dog.DoSadAnim ();
			}
			Cat.StartAction ();
		}
	}

	void Cat_Action(bool death, bool player, string animal){
		if (death) {
			FinishMatch (animal, player);
		} else {

			if (Dog.wasHit) {
				if (HitEvent != null) {
					HitEvent (Cat.isPlayer);
				}
				Debug.Log ("Hit!");
			} else {
				if (HitEvent != null) {
					HitEvent (false);
				}
				Dog.DoMissedAnim ();
				Cat.DoSadAnim ();
			}
			Dog.StartAction ();
		}
	}

	void FinishMatch(string killedAnimal, bool playerDeath){
		Dog.gameObject.SetActive (false);
		Cat.gameObject.SetActive (false);
		Debug.Log ("Match finished!..." + killedAnimal + " was killed");
		if (LevelDone != null) {
			LevelDone (playerDeath);
		}
	}

	public void Init(int playerIndex){
		// Index 0 makes Dog the player; only the chosen side is initialized here.
		if (playerIndex == 0) {
			Dog.isPlayer = true;
			Dog.Init ();
		} else {
			Cat.isPlayer = true;
			Cat.Init ();
		}
	}

	public event UnityAction<bool> LevelDone;

	public event UnityAction ThrewEvent;

	public event UnityAction<bool> HitEvent;
}
