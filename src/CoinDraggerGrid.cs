/*
 * Coin grid that exposes itself through a static Instance, which shapes use to look up cells. It
 * relays level events: Next raises LoadNextLevel, and StopDrag raises StopDragAction and then
 * locks every shape in the grid. Update restores Instance when it is null during play.
 */
using UnityEngine;
using EduUtils.GameUtil;

// extends the GridRepGenerci
public class CoinDraggerGrid : GridRepGenereic<CoinDraggerCell,CoinDragerArray> {
	
	public static CoinDraggerGrid Instance;
	
	public event UnityEngine.Events.UnityAction LoadNextLevel;
	public event UnityEngine.Events.UnityAction StopDragAction;
	
	protected override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}
	
	void OnDestroy(){
		Instance = null;
	}
	
	public void Next(){
		
		Debug.Log("END LEVEL GOOD!");
		if (LoadNextLevel != null)
			LoadNextLevel();
	}
	
	public void StopDrag(){
		if (StopDragAction != null)
			StopDragAction();
		for (int i = 0 ; i < grid.Length; i ++){
			for (int j = 0; j < grid[i].elements.Length; j ++){
				// Only cells with a child are touched, and the first CoinDraggerShape found under
				// each one is locked.
				if (grid[i][j].transform.childCount != 0){
					grid[i][j].GetComponentInChildren<CoinDraggerShape>().canDrag = false;
				}
			}
		}
	}
	
	void Update(){
		if (Application.isPlaying && Instance == null)
			Instance = this;
	}
}
