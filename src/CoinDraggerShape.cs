/*
 * Makes a sliding block or the coin draggable on the coin grid. Start fills occupiedCells for the
 * type and, in play mode, hooks a mouse handler that begins a drag. While dragging, Update turns
 * pointer travel into whole cells along the shape's axis, calculateCanMove limits that step by the
 * grid edge and other shapes, and the shape is reparented to its new cell. A coin landing on an
 * exit cell locks the grid and flies upward before the grid's Next is called.
 */
using UnityEngine;
using EduUtils.Common;
using EduUtils.Events;
using EduUtils.GameUtil;
using DG.Tweening;

[ExecuteInEditMode]
public class CoinDraggerShape : MonoBehaviour {

	public enum ShapeType : int { 
		NONE = 0, 
		VERTICAL2 = 1, 
		VERTICAL3 = 2, 
		HORIZONTAL2 = 3, 
		HORIZONTAL3 = 4,
		COIN = 5
	}

	
	
	/// <summary>
	/// Offsets from the shape's own cell. Going by the mapping in Update, x steps rows as the
	/// pointer moves down and y steps columns as it moves right; for example, VERTICAL3 covers
	/// (0,0), (1,0) and (2,0).
	/// </summary>
	[ReadOnly]
	public GridPoint[] occupiedCells; // relative
	
	public ShapeType shapeType;
	
	public GridPoint gridPosition;
	
	private bool isDragging;
	/// <summary>
	/// Positive infinity while no drag is in progress.
	/// </summary>
	private Vector3 originalMousePosition = Vector3.positiveInfinity;
	
	/// <summary>
	/// Once the coin exits, this is cleared directly for the coin and for every shape through the
	/// grid's StopDrag.
	/// </summary>
	[ReadOnly]
	public bool canDrag = true;
	
	// Use this for initialization
	void Start () {
		
		// NONE has no footprint, so a shape of that type fails at once.
		if (shapeType == ShapeType.NONE)
			throw new System.Exception("Invalid shape type");
		
		switch(shapeType){
		case (ShapeType.VERTICAL2):
			occupiedCells = new GridPoint[]{new GridPoint(0,0), new GridPoint(1,0)};
			break;
		case (ShapeType.VERTICAL3):
			occupiedCells = new GridPoint[]{new GridPoint(0,0), new GridPoint(1,0), new GridPoint(2,0)};
			break;
		case (ShapeType.HORIZONTAL2):
			occupiedCells = new GridPoint[]{new GridPoint(0,0), new GridPoint(0,1)};
			break;
		case (ShapeType.HORIZONTAL3):
			occupiedCells = new GridPoint[]{new GridPoint(0,0), new GridPoint(0,1), new GridPoint(0,2)};
			break;
		case (ShapeType.COIN):
			occupiedCells = new GridPoint[]{new GridPoint(0,0), new GridPoint(1,0)};
			break;
		}
		
		
		// The mouse handler is added only while playing; in edit mode, Start just fills
		// occupiedCells.
		if (Application.isPlaying){
			this.gameObject.AddComponent<MouseEventSystem>().MouseEvent += doMouse;
		}
		
	}

	void doMouse(GameObject target, MouseEventType type){
		// Only a press starts a drag; the release of either button is polled in Update.
		if (type == MouseEventType.DOWN && canDrag){
			isDragging = true;
			Vector3 startMousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
			startMousePosition.z = 0;
			originalMousePosition = startMousePosition;
		}
	}
	
	void Update(){
		
		if (Application.isPlaying){
			
			// Locked shapes skip all input, including the mouse-up reset.
			if (!canDrag){
	
				return;
			}

			
			if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1)){
				isDragging = false;
				originalMousePosition = Vector3.positiveInfinity;
			}
			if (isDragging){


				Vector3 mousePosition = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
				mousePosition.z = 0; // this IS the global coordinate grid point
				
				float distanceFromOrigin = float.NegativeInfinity;
				bool moveOnX = false; 
				// Horizontal shapes follow pointer x, with right as positive, into the column y.
				// All others, COIN included, follow pointer y, with down as positive, into the row
				// x.
				if (shapeType == ShapeType.HORIZONTAL2 || shapeType == ShapeType.HORIZONTAL3){
					distanceFromOrigin = originalMousePosition.x - mousePosition.x;
					distanceFromOrigin = (-1) * distanceFromOrigin;
				}
				else{
					moveOnX = true;
					distanceFromOrigin = originalMousePosition.y - mousePosition.y;
				}
				// Travel is cut toward zero in steps of 1.8 world units: 4.0 gives 2 cells, -2.0
				// gives -1, and 1.7 gives 0.
				int howMany = distanceFromOrigin > 0 ? Mathf.FloorToInt(distanceFromOrigin / 1.8f) : Mathf.CeilToInt(distanceFromOrigin / 1.8f);
				GridPoint addOffset = moveOnX ? new GridPoint(howMany, 0) : new GridPoint(0, howMany);
				
				calculateCanMove(gridPosition, addOffset);
				
				if (addOffset.x != 0 || addOffset.y != 0){
					// The old cell releases the shape before gridPosition moves, and then the new
					// cell takes it.
					CoinDraggerGrid.Instance.getChild(gridPosition).currentShape = null;
					
					gridPosition += addOffset;
					transform.parent = CoinDraggerGrid.Instance.getChild(gridPosition).transform;
					
					CoinDraggerGrid.Instance.getChild(gridPosition).currentShape = this;
					
					transform.localPosition = CoinDraggerCell.shapePosition;
					// The pointer becomes the new origin, so further travel is counted from the
					// cell just reached.
					originalMousePosition = mousePosition;
					
					// Only the coin ends the level, and only on a cell flagged isExitCell.
					if (shapeType == ShapeType.COIN && CoinDraggerGrid.Instance.getChild(gridPosition).isExitCell){
						canDrag = false; // can't drag it anymore
						CoinDraggerGrid.Instance.StopDrag();
						// The coin rises to world y 12 over one second at linear speed, and the
						// grid's Next fires when the tween completes.
						transform.DOMoveY(12,1).SetEase(Ease.Linear).OnComplete(CoinDraggerGrid.Instance.Next);
						
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Reduces amount by one cell toward zero on each pass until the moved footprint lies within 0
	/// to 5 on the move axis and covers no cell held by another shape, or until amount reaches
	/// zero. For example, a HORIZONTAL3 at column 3 asked for +2 reaches column 7, then 6; both are
	/// out of range, so it ends at 0.
	/// </summary>
	private GridPoint calculateCanMove (GridPoint start, GridPoint amount){
		
		bool done = false;
		
		bool moveOnX = amount.x != 0;
		
		if (amount.x != 0 || amount.y != 0){
			while (!done){
				done = true; // first try
				if (getCoordinate(moveOnX, amount) != 0){ // first try amount was not 0
					
					// check the grid - whole shape
					bool outOfGrid = false;
					foreach(GridPoint g in occupiedCells){
						if (!checkGrid(moveOnX, start + g, amount)) // whole shape
							outOfGrid = true;
					}
					
					// Bounds are checked for every cell first, so occupancy is read only for cells
					// inside the grid on the move axis.
					if (outOfGrid){ 
						setCoordinate(moveOnX, amount, getCoordinate(moveOnX, amount) < 0 ? getCoordinate(moveOnX, amount) + 1 : getCoordinate(moveOnX, amount) - 1);
						done = false;
					}
					else{
						bool occ = false;
						foreach(GridPoint g in occupiedCells){
							if (checkOccupied(start + g, amount)) // whole shape
								occ = true;
						}
						if (occ){
							setCoordinate(moveOnX, amount, getCoordinate(moveOnX, amount) < 0 ? getCoordinate(moveOnX, amount) + 1 : getCoordinate(moveOnX, amount) - 1);
							done = false;
							// Running into another shape also ends the drag, so the player must
							// press again to continue.
							isDragging = false;
						}
					}
					
					
				}
			}
		}
		
		return amount;
	}
	
	/// <summary>
	/// Only the move-axis coordinate is tested, against the range 0 to 5.
	/// </summary>
	private bool checkGrid(bool moveOnX, GridPoint start, GridPoint amount){
		return !(getCoordinate(moveOnX, start + amount) < 0 || getCoordinate(moveOnX, start + amount) > 5);
	}
	
	/// <summary>
	/// A target counts as blocked only when something else occupies it. Cells this same shape
	/// covers right now are ignored, because the level marks those as occupied too.
	/// </summary>
	private bool checkOccupied(GridPoint start, GridPoint amount){
		
		
		GridPoint thisPoint = start + amount;
		
		bool ret = CoinDraggerGrid.Instance.getChild(start + amount).isOccupied;
		
		if (ret){
			foreach (GridPoint p in occupiedCells){
				if (gridPosition + p == thisPoint){
					ret = false;
				}
			}
		}
		
		return ret;
		
	}
	
	private int getCoordinate(bool onX, GridPoint point){
		return (onX ? point.x : point.y);
	}
	
	private void setCoordinate(bool onX, GridPoint point, int value){
		if (onX){
			point.x = value;
		}
		else{
			point.y = value;
		}
	}
}
