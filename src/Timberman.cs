/*
 * Moves the player to the tapped or pressed side and cuts the lowest trunk, or raises
 * TimbermanSanity(false) when that side matches the first trunk's direction. A DOTween drains
 * bar.precentage toward zero. Each action adds increaseBarIndex and restarts the drain, and an
 * emptied bar clears canCut and raises TimbermanSanity(true). CutDone fires on every action, and
 * GameDone fires once trunkManager.branches holds one entry or none.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using EduUtils.Events;

public class Timberman : MonoBehaviour
{
	public Animator m_animator;
	public ScalingBar bar;
	public float decreaseBarSpeed;
	public float increaseBarIndex;
	public TrunkManager trunkManager;
	public bool canCut = true;
	public Transform[] TapTransforms;

	public Tween tween;

	public event UnityAction<bool> TimbermanSanity;

	public event UnityAction CutDone;

	public event UnityAction GameDone;

	// Use this for initialization
	void Start ()
	{
		foreach (Transform t in TapTransforms) {
			t.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnScreenClick;
		}

		// The first drain runs from the current fill to zero over decreaseBarSpeed seconds.
		tween = DOTween.To (getBarPrecentage, setBarPrecentage, 0, decreaseBarSpeed).SetEase(Ease.Linear).OnComplete(TweenDone);
	}

	private void OnScreenClick(GameObject target, MouseEventType type){
		if (canCut && type == MouseEventType.DOWN) {		
			// A tap left of the trunk's x counts as LEFT, and any other tap counts as RIGHT.
			changeDirection (target.transform.position.x < trunkManager.transform.position.x ? "LEFT" : "RIGHT");
		}
	}

	public void changeDirection(string direction){
		if (direction == "LEFT") {
			// Left puts the player at x -1.5 with normal scale, while right puts it at x 1.5 and
			// mirrors its x scale.
			this.gameObject.transform.localPosition = new Vector3 (-1.5f, this.gameObject.transform.localPosition.y, 0f);
			transform.localScale = new Vector3 (1f, 1f, 1f);
		} else {
			this.gameObject.transform.localPosition = new Vector3 (1.5f, this.gameObject.transform.localPosition.y, 0f);
			Vector3 scale = transform.localScale;
			scale.x = -1f;
			transform.localScale = scale;
		}

		// Picking the same direction as the first trunk costs a life and cuts nothing, but the cut
		// animation and the bar refill still happen.
		if (direction == trunkManager.getDirectionFirstTrunk ()) {
			TakeLife ();
		}else{
			trunkManager.cutFirstTrunk (direction);
		}

		showCutAnimation ();
	}

	// Update is called once per frame
	void Update ()
	{
		if (!canCut) {
			// Once cutting stops, the drain is killed every frame without completing, so the bar
			// keeps its value.
			tween.Kill(false);
			return;
		}		

		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			changeDirection ("LEFT");
		}

		if (Input.GetKeyDown (KeyCode.RightArrow)) {
			changeDirection ("RIGHT");
		}
	}
		
	void TakeLife ()
	{
		if (TimbermanSanity != null) {
			TimbermanSanity (false);
		}
	}

	void TweenDone(){
		canCut = false;
		Debug.Log ("END GAME BAD!");
		if (TimbermanSanity != null) {
			TimbermanSanity (true);
		}
	}

	public void showCutAnimation(){
		m_animator.Play ("jack_cut", 0, 0f);

		bar.precentage += increaseBarIndex;

		// The old drain is killed first so that only one tween writes to the bar.
		if (tween != null) {			
			tween.Kill (false);
		}

		// The drain time is scaled to the current fill, so the rate stays decreaseBarSpeed seconds
		// per 100. Example: decreaseBarSpeed 10 and precentage 60 give 6 s.
		float drainDuration = (bar.precentage * decreaseBarSpeed) / 100;

		tween = DOTween.To (getBarPrecentage, setBarPrecentage, 0, drainDuration).SetEase (Ease.Linear).OnComplete (TweenDone);

		if (trunkManager.branches.Count <= 1) {
			canCut = false;
			if (GameDone != null) {
				GameDone ();
			}
		}

		if (CutDone != null) {
			CutDone ();
		}
	}

	float getBarPrecentage(){
		return bar.precentage;
	}

	void setBarPrecentage(float v ){
		bar.precentage = v;
	}
}
