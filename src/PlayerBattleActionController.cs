/*
 * Drives one fighter in a cheese-throwing duel, either the player or the computer rival as chosen
 * by isPlayer. After Init, DoStart opens a round 1.5 seconds later. The rival waits a random time
 * and throws along a jump arc, while the player's first click sets a power bar swinging and the
 * second click fixes its value and launches the cheese with force taken from it. Update reports
 * through ThrewDone when the thrown cheese object no longer exists and, once, when the life bar
 * reaches zero. Trigger hits lower the life bar, and the object's name picks which set of animator
 * state names is played.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Visual;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Sound;
using UnityEngine.Events;

public class PlayerBattleActionController : MonoBehaviour {

	public Transform CheesePrefab;
	
	public event UnityAction<bool, bool, string> ThrewDone;
	public event UnityAction SwishEvent;

	public BattleLevelManager levelManager;

	public ScalingBar lifeBar;
	public ScalingBar speedBar;
	public Transform SpawnPoint;
	public Transform TargetDirection;

	public Transform RivalHeadPosition;
	public ArrowMovement arrow;

	[ReadOnly]
	public bool wasHit = false;

	public string[] AnimStringNames;

	public float scaleDuration;
	public float lifeDecreaseIndex;
	public float damage;
	public float threwForce;
	public float jPower;

	[ReadOnly]
	public bool isPlayer = false;
	/// <summary>
	/// Starts true so clicks are ignored until DoStart opens the round; it is set true again after
	/// the second click.
	/// </summary>
	bool started = true;
	public bool threw = false;

	public bool death = false;
	/// <summary>
	/// Counts clicks within the round: the first starts the power bar and the second throws.
	/// </summary>
	int clickCount = 0;
	public Animator charAnim;

	void Start () {
		// Keeps the configured idle delay, because noActionDelay itself is used as the countdown
		// in Update.
		delay = noActionDelay;
		gameObject.GetOrAddComponent<ColliderEventSystem> ().TriggerEntered += HitDone;
	}

	void HitDone(ColliderEventSystem eventTarget, Collider2D other)
	{
		wasHit = true;

		if (isPlayer) {
			lifeBar.precentage -= lifeDecreaseIndex;
		}
		else {
			// The rival loses damage on top of lifeDecreaseIndex for each hit.
			lifeBar.precentage -= (lifeDecreaseIndex + damage);
		}
		Destroy (other.gameObject);
		DoAnim (this.gameObject.name == "motan" ? "motan_lovit" : "patrocle_lovit");

		StartCoroutine (SetAnimIdle ());
	}

	public void Init()
	{
		if (isPlayer) {
			Debug.Log ("Your player is " + this.gameObject.name);
		}
		else {
			Debug.Log ("Your rival is " + this.gameObject.name);
		}

		gameObject.SetActive (true);
		StartAction ();
	}

	public void StartAction()
	{
		sleep = true;
		// DoStart is called by name, so renaming the method breaks this call.
		Invoke ("DoStart", 1.5f);
	}

	void DoStart()
	{
		clickCount = 0;
		started = false;
		threw = false;
		
		speedBar.precentage = 1;
		speedBarTween.Kill ();

		if (!isPlayer) {
			StartCoroutine (StartTrowAnim(false));
		}
		else {
			arrow.gameObject.SetActive (true);
		}

		arrow.Init ();
	}

	public SoundManager soundManager;

	public float decreaseBarSpeed;
	public Transform spawnedCheese;

	Tween speedBarTween;

	public float cheeseForceIndex;

	public float noActionDelay = 0;

	float delay = 0;

	bool sleep = true;

	void Update () {

		if (death) { 
			return;
		}

		// ThrewDone gets true here, together with the name of the fighter that lost; death then
		// stops every later Update.
		if (lifeBar.precentage <= 0 && !death) {
			
			if (ThrewDone != null) {
				ThrewDone (lifeBar.precentage <= 0, isPlayer, this.gameObject.name); 
			}

			death = true;
			return;
		}

		// While the player has not acted, the idle cheese animation replays every delay seconds,
		// and a click resets the countdown.
		if (sleep && isPlayer) {
			noActionDelay -= Time.deltaTime;

			if (noActionDelay <= 0) {
				noActionDelay = delay;
				DoAnim (this.gameObject.name == "motan" ? "motan_idle_cascaval_moving" : "patrocle_idle_cascaval_moving");
			}

		}

		// Unity reports a destroyed object as null, so this fires once the cheese is gone, for
		// example after a fighter's HitDone destroys it.
		if (spawnedCheese == null && threw) {

			if (ThrewDone != null) {
				ThrewDone (false, isPlayer, null);
			}

			threw = false;
		}

		if (started) {
			return;
		}

		if (Input.GetMouseButtonDown (0) && isPlayer) {
			noActionDelay = delay;
			clickCount += 1;

			if (clickCount > 1) {
				started = true;

				speedBar.transform.DOKill ();

				speedBar.transform.parent.gameObject.SetActive (false);

				if (speedBarTween != null) {
					speedBarTween.Kill ();
				}

				StartCoroutine (PlayerThrewDelay ());
			}
			else {
				StartCoroutine (StartTrowAnim(true));
			}
		}
	}

	IEnumerator SetAnimIdle() {
		yield return new WaitForSeconds (1f);
		this.DoAnim (this.gameObject.name == "motan" ? "motan_idle_moving" : "patrocle_idle_moving");
		this.wasHit = false;
	}

	IEnumerator StartTrowAnim(bool player)
	{
		sleep = false;

		if (player) {
			arrow.KillArrow ();

			speedBar.precentage = 100;

			speedBar.transform.parent.gameObject.SetActive (true);

			DoSpeedBarMotion ();
		}
		else {
			yield return new WaitForSeconds (calcRivalRandomDelay ());

			DoAnim (this.gameObject.name == "motan" ? "motan_arunca" : "patrocle_arunca");
			yield return new WaitForSeconds (0.75f);
			DoAnim (this.gameObject.name == "motan" ? "motan_idle_moving" : "patrocle_idle_moving");
			Debug.Log ("Rival threw!");

			threw = true;

			ThrewCheese ();
		}

	}

	float calcRivalRandomDelay()
	{
		// Range with floats includes both ends, so the rival waits between one and two seconds.
		return UnityEngine.Random.Range(1f, 2f);
	}

	IEnumerator PlayerThrewDelay()
	{
		DoAnim (this.gameObject.name == "motan" ? "motan_arunca" : "patrocle_arunca");

		yield return new WaitForSeconds (0.75f);
		DoAnim (this.gameObject.name == "motan" ? "motan_idle_moving" : "patrocle_idle_moving");
		Debug.Log ("Player threw!");

		threw = true;

		ThrewCheese ();

	}

	public void DoMissedAnim()
	{
		StartCoroutine (PlayMissedAnim ());
	}

	public void DoSadAnim()
	{
		StartCoroutine (PlaySadAnim ());
	}

	IEnumerator PlayMissedAnim()
	{
		DoAnim (this.gameObject.name == "motan" ? "motan_a_ratat_patrocle" : "patrocle_a_ratat_motanul");

		yield return new WaitForSeconds (.7f);

		StartCoroutine (SetAnimIdle ());
	}

	IEnumerator PlaySadAnim()
	{
		DoAnim (this.gameObject.name == "motan" ? "motan_sad" : "patrocle_sad");

		yield return new WaitForSeconds (.7f);

		StartCoroutine (SetAnimIdle ());
	}

	void ThrewCheese()
	{
		
		if (SwishEvent != null) {
			SwishEvent ();
		}

		spawnedCheese = Instantiate (CheesePrefab, SpawnPoint.position, Quaternion.identity);

		// Lower bar values give more force: with threwForce 10, a bar at 25 gives 7.5 and a bar at
		// 100 gives 0.
		cheeseForceIndex = threwForce * ((100 - speedBar.precentage) / 100);

		if (!isPlayer) {

			// The integer Range excludes 15, so 0 comes up once in 15 throws and aims at the head.
			// Otherwise the cheese lands within 6 units left or right of the head and 2.5 below
			// it.
			int prob = UnityEngine.Random.Range(0, 15);

			Vector3 dest = Vector3.zero;

			if (prob == 0) {
				dest = RivalHeadPosition.position;
			}
			else {
				dest = new Vector3(UnityEngine.Random.Range(RivalHeadPosition.position.x - 6, RivalHeadPosition.position.x + 6), RivalHeadPosition.position.y - 2.5f);
			}

			spawnedCheese.transform.DOJump (dest, jPower, 1, 1.5f).SetEase (Ease.Linear);
		}
		else {
			Geom.launchObj(spawnedCheese.gameObject, SpawnPoint.position, TargetDirection.position, cheeseForceIndex);
		}

	}

	void DoSpeedBarMotion()
	{
		// Each tween runs the bar to the opposite end: to 100 when it is at or below zero, and to
		// 0 otherwise. Its completion starts the next tween, so the bar swings until it is killed
		// on the second click.
		speedBarTween = DOTween.To (getSpeedBarValue, setSpeedBarValue, (speedBar.precentage <=0 ) ? 100 : 0, scaleDuration).SetEase(Ease.Linear).OnComplete(SpeedBarTweenDone);
	}

	float getSpeedBarValue()
	{
		return speedBar.precentage;
	}

	void setSpeedBarValue(float v)
	{
		speedBar.precentage = v;
	}


	void SpeedBarTweenDone()
	{
		DoSpeedBarMotion ();
	}

	void DoAnim(string animName)
	{
		// Restarting from time zero replays a state even when it is already playing.
		charAnim.Play (animName, 0, 0f);
	}
}
