using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the stack of trunk pieces, the lowest first. Each piece has its branch on the side in
/// its direction, "LEFT" or "RIGHT".
/// </summary>
public class TrunkManager : MonoBehaviour
{
	public Trunk trunkPrefab;
	public int trunkCount;
	public float trunkHeight;
	[ReadOnly]
	public bool noMoreTrunks;
	[ReadOnly]
	public List<Trunk> branches = new List<Trunk> ();

	void Start ()
	{
		for (int i = 0; i < trunkCount; i++) {
			AddTrunk ();
		}
	}

	public string getDirectionFirstTrunk(){
		return branches [0].direction;
	}

	/// <summary>
	/// The lowest piece flies off away from the chopping side, the rest move down one place and
	/// a new piece comes on top unless noMoreTrunks is set.
	/// </summary>
	public void cutFirstTrunk(string direction){
		Trunk cut = branches [0];
		branches.RemoveAt (0);
		cut.onAnimateDestroy (direction);

		for (int i = 0; i < branches.Count; i++) {
			branches [i].transform.localPosition = new Vector3 (0, i * trunkHeight, 0);
		}

		if (!noMoreTrunks) {
			AddTrunk ();
		}
	}

	void AddTrunk(){
		Trunk trunk = Instantiate (trunkPrefab);
		trunk.transform.parent = transform;
		trunk.direction = (Random.Range (0, 2) == 0) ? "LEFT" : "RIGHT";
		trunk.name = "trunk_" + trunk.direction;
		trunk.transform.localPosition = new Vector3 (0, branches.Count * trunkHeight, 0);
		trunk.gameObject.SetActive (true);
		branches.Add (trunk);
	}
}
