/*
 * Runs one shell that opens on request and stays open for maxTimeToBeOpen seconds, counted down in
 * Update. It then plays its close clip and raises ShellClosed. A trigger entry while the shell
 * holds paper collects it, raises PaperCollected with the shell's transform and closes the shell
 * at once. constantTime keeps the configured duration so each close resets the countdown.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using EduUtils.Events;

public class Shell : MonoBehaviour {


	public Animator shellAnim;

	public event UnityAction ShellClosed;

	public event UnityAction<Transform> PaperCollected;

	public bool hasPapper;
	public float maxTimeToBeOpen;

	public bool isOpen;
	public bool collected;
	float constantTime;

	void Start () {
		constantTime = maxTimeToBeOpen;
		gameObject.AddComponent<ColliderEventSystem> ().TriggerEntered += new ColliderEventSystem.ColliderDelegate (Shell_TriggerEntered);
	}

	void Shell_TriggerEntered (ColliderEventSystem eventTarget, Collider2D other)
	{
		// collected stops a second trigger from collecting the same paper again.
		if (hasPapper && !collected) {
			collected = true;
			hasPapper = false;
			Debug.Log ("Paper collected");
			isOpen = false;
			maxTimeToBeOpen = constantTime;
			if (PaperCollected != null)
				PaperCollected (gameObject.transform);
			// A paper taken during the opening clip ends the opening, so the shell stays closed.
			StopCoroutine ("OpenShellAnim");
			CloseShell ();
		}
	}

	void Update () {
		if (isOpen) {
			maxTimeToBeOpen -= Time.deltaTime;
			if (maxTimeToBeOpen <= 0) {
				isOpen = false;
				maxTimeToBeOpen = constantTime;
				CloseShell ();
			}
		}
	}

	public void OpenShell()
	{
		// Started by name so that the string StopCoroutine in the trigger handler can stop it.
		StartCoroutine ("OpenShellAnim");
	}

	public void CloseShell()
	{
		// The close clip reads hasPapper as the coroutine starts, so it is cleared after.
		StartCoroutine (CloseShellAnim ());
		hasPapper = false;
	}

	IEnumerator OpenShellAnim()
	{
		DoShellAnim (hasPapper ? "shell_se_deschide" : "shell_se_deschide_goala");
		yield return new WaitForSeconds (0.25f);
		DoShellAnim (hasPapper ? "shell_deschisa_hartie" : "shell_deschisa_goala");
		// The countdown and a new collection become possible only after the 0.25 s opening clip.
		isOpen = true;
		collected = false;

	}

	IEnumerator CloseShellAnim()
	{
		DoShellAnim (hasPapper ? "shell_se_inchide_hartie" : "shell_se_inchide_goala");
		yield return new WaitForSeconds (0.25f);
		DoShellAnim ("shell_closed");
		if (ShellClosed != null)
			ShellClosed ();

	}

	void DoShellAnim(string anim)
	{
		shellAnim.Play (anim);
	}
}
