/*
 * Cell of the coin grid that also runs in the editor. While editing, Start takes its grid position
 * from the CoinDraggerGrid two parents up, and Update replaces the child shape whenever shapeType
 * changes. In play, CoinDraggerLevel sets isOccupied each frame and moving shapes update
 * currentShape.
 */
using UnityEngine;
using EduUtils.GameUtil;

[ExecuteInEditMode]
public class CoinDraggerCell : MonoBehaviour {

	public static Vector3 shapePosition = new Vector3(-0.9f,0.9f,0);
	
	public CoinDraggerShape[] shapePrefabs;
	
	public CoinDraggerShape.ShapeType shapeType;
	
	public CoinDraggerShape currentShape;
	
	public bool isOccupied;
	
	public bool isExitCell;
	
	public GridPoint gridPosition;
	
	private CoinDraggerShape.ShapeType oldType;
	
	// Use this for initialization
	void Start () {
		// A shape already saved as the only child is adopted, so an existing layout keeps its
		// reference.
		if (currentShape == null && transform.childCount == 1){
			currentShape = transform.GetChild(0).GetComponent<CoinDraggerShape>();
			
		}
		
		
		if (Application.isEditor && !Application.isPlaying){
			// it is the CoinDraggerGrid -> CoinDraggerArray -> CoinDraggerCell
			gridPosition = transform.parent.parent.GetComponent<CoinDraggerGrid>().getPositionOfDirectChild(this);
			if (currentShape != null)
				oldType = currentShape.shapeType;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Application.isEditor && !Application.isPlaying && shapeType != oldType){
			
			// The change is recorded first, so the swap runs once per change and not every frame.
			oldType = shapeType;
			
			if (currentShape != null){
				DestroyImmediate(currentShape.gameObject);
			}
				
			if (shapeType != CoinDraggerShape.ShapeType.NONE){
				// Prefabs are indexed from VERTICAL2 at 0, because NONE has no prefab; for
				// example, COIN (5) uses index 4.
				currentShape = Instantiate(shapePrefabs[(int)shapeType - 1]);
				currentShape.transform.parent = transform;
				currentShape.transform.localPosition = shapePosition;
				currentShape.gridPosition = gridPosition;
			}
		}
	}
}
