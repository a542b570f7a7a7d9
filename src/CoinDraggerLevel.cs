/*
 * Connects one level's grid to the game by forwarding the grid's completion and stop-drag events
 * as its own. Each frame it also rebuilds occupancy for every cell.
 */
using UnityEngine;
using EduUtils.GameUtil;

public class CoinDraggerLevel : MonoBehaviour {

	public CoinDraggerGrid grid;
	
	public event UnityEngine.Events.UnityAction LoadNextLevel;
	public event UnityEngine.Events.UnityAction StopDrag;
	
	// Use this for initialization
	void Start () {
		grid.LoadNextLevel += Grid_LoadNextLevel;
		grid.StopDragAction += Grid_StopDragAction;
	}

	void Grid_StopDragAction ()
	{
		
		if (StopDrag != null)
			StopDrag();
	}

	void Grid_LoadNextLevel ()
	{
		if (LoadNextLevel != null)
			LoadNextLevel();
	}
	
	/// <summary>
	/// All flags are cleared first and then rebuilt. A cell holding a shape marks itself and each
	/// cell its shape covers, skipping points the grid returns null for. For example, a VERTICAL3
	/// at (1,2) marks (1,2), (2,2) and (3,2).
	/// </summary>
	void Update(){
		
		foreach(CoinDraggerCell cdc in grid){
			cdc.isOccupied = false;
		}
		foreach(CoinDraggerCell cdc in grid){
			if (cdc.currentShape != null){
				cdc.isOccupied = true;
				foreach (GridPoint gp in cdc.currentShape.occupiedCells){
					if (grid.getChild(cdc.gridPosition + gp) != null){
						grid.getChild(cdc.gridPosition + gp).isOccupied = true;
					}
				}
			}
		}
	}
	

}
