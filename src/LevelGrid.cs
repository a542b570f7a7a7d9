/*
 * Holds one unblock level. It wires each form's sequence and events, moves a form through the
 * Normalizer on its parent while the left button is held, and rebuilds cell occupancy every frame
 * from the forms' colliders. A form's finish event turns dragging off and raises DeactivateEvent.
 * The form's next-level event is passed on as LevelDoneAction, which SnapToGrid uses to advance.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Visual;
using EduUtils.Events;

public class LevelGrid : MonoBehaviour {
	
	public UnblockGrid Grid;
	
	public DraggerForm[] AllForms;
	private Normalizer targetNormilizer;
	[ReadOnly]
	public List<GridCell> AllOcuppiedCells;
	
	public bool drag = true;
	
	public event UnityEngine.Events.UnityAction LevelDoneAction;
	public event UnityEngine.Events.UnityAction DeactivateEvent;
	
	// Use this for initialization
	void Start () {
		foreach (DraggerForm form in AllForms){
			ObjectSequence formSequence = form.gameObject.GetComponent<ObjectSequence>();
			formSequence.CurrentChildChanged += Form_CurrentChildChanged;
			form.LevelDoneAction += Form_LevelDoneAction;
			form.LoadNextLevelAction += Form_LoadNextLevelAction;
		}
	}

	void Form_LoadNextLevelAction ()
	{
		if (LevelDoneAction != null)
			LevelDoneAction();
	}

	void Form_LevelDoneAction ()
	{
		drag = false;
		if (DeactivateEvent != null)
			DeactivateEvent();
	}

	void Form_CurrentChildChanged (ObjectSequence target, uint index)
	{
		// Index 0 is the empty child, so only a real form gets a mouse handler, and only once.
		if (index > 0 && target.CurrentChild.GetComponent<MouseEventSystem>() == null){ // form
			// The handler stays attached when the sequence changes back, which is why the null
			// check guards against doubles.
			target.CurrentChild.AddComponent<MouseEventSystem>().MouseEvent += LevelGrid_MouseEvent;
		}
	}

	void LevelGrid_MouseEvent (GameObject target, MouseEventType type)
	{
		if (type == MouseEventType.DOWN && drag){
			// The Normalizer is looked up on the clicked object's parent, and Activate receives
			// the clicked transform.
			targetNormilizer = target.transform.parent.GetComponent<Normalizer>();
			targetNormilizer.Activate(target.transform);
		}
	}
	
	void Update(){
		// Only the left button ends the drag here.
		if (targetNormilizer != null && Input.GetMouseButtonUp(0)){
			targetNormilizer.Deactivate();
			targetNormilizer = null;
		}
			
		UpdateCells();
	}
	
	/// <summary>
	/// The list is rebuilt every frame. Each cell whose centre lies inside a form's collider is
	/// marked occupied, and other cells are cleared only if no earlier form claimed them this
	/// frame. For example, if form A covers cell (0,0) and form B does not, B's pass sees (0,0) in
	/// the list and leaves it occupied.
	/// </summary>
	private void UpdateCells(){
		AllOcuppiedCells = new List<GridCell>();
		for(int i = 0; i < AllForms.Length; i++){
			if (AllForms[i].GetComponent<ObjectSequence>().CurrentChild.transform.GetComponent<BoxCollider2D>()){
				BoxCollider2D targetCollider = AllForms[i].GetComponent<ObjectSequence>().CurrentChild.transform.GetComponent<BoxCollider2D>();
				for (int j = 0; j < Grid.Length; j++){
					for (int k = 0; k < Grid[j].elements.Length; k++){
						if (targetCollider.OverlapPoint(Grid[j][k].transform.position)){
							Grid[j][k].ocuppied = true;
							AllOcuppiedCells.Add(Grid[j][k]);
						}
						else if (!AllOcuppiedCells.Contains(Grid[j][k])){
							Grid[j][k].ocuppied = false;
						}
					}
				}
			}
		}
	}
}
