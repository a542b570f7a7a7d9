/*
 * Cell of the unblock puzzle that also runs in the editor. Whenever cellType changes, Update shows
 * the child of formSequence at the enum's integer value. It then shifts that sequence so a two- or
 * three-cell form sits offset from the cell. This numbering differs from
 * CoinDraggerShape.ShapeType, because the horizontal forms come first here.
 */
using UnityEngine;
using EduUtils.Visual;

[ExecuteInEditMode]
public class GridCell : MonoBehaviour {

	public enum CellType  : int{
		EMPTY = 0, 
		HORIZONTAL_2 = 1, 
		HORIZONTAL_3 = 2, 
		VERTICAL_2 = 3, 
		VERTICAL_3 = 4,
		COIN = 5
	}

	public bool ocuppied;
	public ObjectSequence formSequence;
	public BoxCollider2D cellCollider;
	[ReadOnly]
	public bool normalized;
	public bool exitCell;
	
	public CellType cellType;
	private CellType oldType;
	
	void Update(){
		if (cellType != oldType){
			// Cleared first, so Normalize does not return early for the new type.
			normalized = false;
			oldType = cellType;
			formSequence.setCurrentChildIndex((int)cellType);
			Normalize();
		}
	}
	
	private void Normalize (){
		
		if (normalized)
			return;
			
		// EMPTY has no case, so its form keeps its last offset and normalized stays false.
		switch (cellType){
		case (CellType.HORIZONTAL_2):
			NormalizePosition(0.9f, 1); // normalize hozizontal
			break;
		case (CellType.HORIZONTAL_3):
			NormalizePosition(1.8f, 1); // normalize hozizontal
			break;
		case (CellType.VERTICAL_2):
			NormalizePosition(0.9f, 0); // normalize vertical
			break;
		case (CellType.VERTICAL_3):
			NormalizePosition(1.8f, 0); // normalize vertical
			break;
		case (CellType.COIN):
			NormalizePosition(0.9f, 0); // normalize vertical
			break;
		}
	}
	
	/// <summary>
	/// Axis 0 shifts along y and anything else along x; for example, HORIZONTAL_3 gives (1.8, 0)
	/// and VERTICAL_2 gives (0, 0.9).
	/// </summary>
	private void NormalizePosition (float val, int axis){
		
		if (axis == 0)
			formSequence.transform.localPosition = new Vector3(0,val);
		else
			formSequence.transform.localPosition = new Vector3(val,0); // normalize hozizontal
			
		normalized = true;
	}
	
}
