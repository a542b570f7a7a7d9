/*
 * Lets the user click one of the Characters once, then fades the screen in and out; once the
 * screen is fully covered it reports the clicked index through SelectedDone and hides itself.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual.FadeScreen;


public class BattleCharacterSelector : MonoBehaviour {

	public Transform[] Characters;
	private FadeScreen FSCreen;
	public event UnityEngine.Events.UnityAction<int> SelectedDone;
	private int charIndex = -1;
	public bool selected = false;
	// Use this for initialization
	void Start () {
		FSCreen = FadeScreen.CreateFadeScreen (FadeState.INVISIBLE, "foreground9");
		FSCreen.FadeEvent += DoFade;
		foreach (Transform character in Characters) {
			character.gameObject.AddComponent<MouseEventSystem> ().MouseEvent += DoChoose;
		}
	}

	void DoChoose(GameObject target, MouseEventType type){
		if (type == MouseEventType.DOWN && !selected) {
			// The index is the character's position in Characters and is passed on unchanged as
			// the value SelectedDone reports; the selected flag blocks any further clicks.
			int index = System.Array.IndexOf (Characters, target.transform);
			selected = true;
			ChooseCharacter(index);
		}
	}

	void DoFade(FadeScreen target, FadeState state){
		if (state == FadeState.VISIBLE) {
			if (SelectedDone != null) {
				SelectedDone (charIndex);
			}
			this.gameObject.SetActive (false);
		} 
	}

	void ChooseCharacter(int index){
		charIndex = index;
		selected = true;
		FSCreen.FadeInOut (0.7f, 0.5f);
	}
}
