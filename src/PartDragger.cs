/*
 * Lets the player drag a piece made of several shapes and snap it onto free grid cells. A press on
 * any shape starts a drag and frees the cells the piece last held. While dragging, FixedUpdate
 * moves the rigidbody with the mouse, pairs each shape with a distinct free cell under it and
 * recolors cells to show whether the drop would fit. On mouse release, Update calls DoCkeck. If
 * the drop fits, DoCkeck snaps shapes onto their cells and raises PlacedDone; otherwise it tweens
 * the piece home and restores the shape layout. good and goodCells carry the result of the last
 * physics step into DoCkeck.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;
using EduUtils.Visual;
using EduUtils.Common;

public class PartDragger : MonoBehaviour {

    /// <summary>
    /// Non-null while a drag is active; FixedUpdate only follows the mouse in that state.
    /// </summary>
    [ReadOnly]
    public Transform dragTarget;

    /// <summary>
    /// Keeps the grab point under the cursor: with the piece at (2,1) and a press at (1,1), the
    /// offset is (1,0), so a cursor at (4,3) puts the piece at (5,3).
    /// </summary>
    private Vector3 offset;
    public float Distance;
  
    public bool good;
    /// <summary>
    /// Lets exactly one release run DoCkeck; it is set again by a press on a shape or when the
    /// return tween ends.
    /// </summary>
    public bool canClick = true;
    public bool isPlaced;
    /// <summary>
    /// Raises the sorting order once per drag; since the order is added with +=, doing it every
    /// step would keep climbing.
    /// </summary>
    public bool firstClick;
    public bool isEnd;
    public bool notUsed;
  


    public ObjectSequence[] AllCells;
    public PolygonCollider2D[] AllShapes;
    /// <summary>
    /// Rebuilt on each physics step while dragging; after a snap it holds the occupied cells until
    /// the next press frees them.
    /// </summary>
    public List<ObjectSequence> goodCells;

    /// <summary>
    /// Local layout captured at Start and restored after a failed drop, because a snap moves shapes
    /// in world space.
    /// </summary>
    private Vector3[] ShapesStartPositions;
    private Vector3 startPosition;
    private TimeCalculator tCalc;
    public event UnityEngine.Events.UnityAction PlacedDone;

    private void Start()
    {
        tCalc = new TimeCalculator(Distance, 1);
        startPosition = transform.position;
        foreach (var item in AllShapes)
        {
            item.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += DragPartOnClick;
        }

        ShapesStartPositions = new Vector3[AllShapes.Length];
        for (int i = 0; i < AllShapes.Length; i++)
        {
            ShapesStartPositions[i] = AllShapes[i].transform.localPosition;
        }

    }

    private void DragPartOnClick(GameObject target, EduUtils.Events.MouseEventType type)
    {
        if (type == EduUtils.Events.MouseEventType.DOWN && !isEnd)
        {
            canClick = true;
            isPlaced = false;
            dragTarget = target.transform.parent.transform;
            if(goodCells.Count !=0)
            {
                // Freeing the cells first lets the piece be dropped back onto the same spot.
                foreach (var item in goodCells)
                {
                    item.GetComponent<CellState>().isUsed = false;
                }
            }


        }
    }
    void Update()
    {

        var mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
        mousePos.z = 0f;

        if (Input.GetMouseButtonDown(0))
        {
            // Recomputed on every mouse press, not only on presses on this piece.
            offset = transform.position - mousePos;
        }


        if(Input.GetMouseButtonUp(0) && canClick)
        {
            canClick = false;
            DoCkeck();
           
            
        }
      
    }
   
    void FixedUpdate()
    {
       

        if (dragTarget != null)
        {

            var mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0f;
            gameObject.GetComponent<Rigidbody2D>().MovePosition((Vector2)(mousePos + offset));

            if (!firstClick)
            {
                firstClick = true;
                SetDragTargetSortingOrder(true,true);
            }

            List<string> ColliderList = new List<string>();
            goodCells = new List<ObjectSequence>();
            List<PolygonCollider2D> goodShapes = new List<PolygonCollider2D>();

            foreach (var shape in AllShapes)
            {
                foreach (var cell in AllCells)
                {
                    // Cells showing child 1 are never candidates and are never recolored.
                    if(cell.CurrentChildIndex == 1)
                    {
                        continue;
                    }
                    // Tests the cell centre against the shape collider. A cell can serve only one
                    // shape and a shape takes only its first free cell, visited in AllShapes
                    // order. When all shapes match, goodCells[i] therefore belongs to
                    // AllShapes[i], which DoCkeck relies on.
                    if (shape.OverlapPoint(cell.transform.position) && cell.GetComponent<CellState>().isUsed == false && !goodCells.Contains(cell) && !goodShapes.Contains(shape))
                    {
                        ColliderList.Add(shape.name + " - " + cell.name);                        
                        goodCells.Add(cell);
                        goodShapes.Add(shape);
                    }
                    
                }
            }

            // Three shapes each over a distinct free cell give 3 == 3 and a fit; if only two
            // match, every candidate cell is reset to child 0.
            if(goodCells.Count ==  AllShapes.Length)
            {
                // Holding D passes the matched shape-cell pairs to printList and calls
                // Debug.Break.
                if(Input.GetKey(KeyCode.D))
                {
                    ColliderList.printList();
                    Debug.Break();
                }
                good = true;
                foreach (var cell in AllCells)
                {
                    if (cell.CurrentChildIndex == 1)
                    {
                        continue;
                    }
                    if (goodCells.Contains(cell))
                    {
                        cell.setCurrentChildIndex(2);
                        continue;
                    }
                    else
                    {
                        cell.setCurrentChildIndex(0);
                        continue;
                    }
                }
            }
            else
            {
                foreach (var item in AllCells)
                {
                    if (item.CurrentChildIndex == 1)
                    {
                        continue;
                    }

                    item.setCurrentChildIndex(0);
                }
                good = false;
            }
            
        }
        

    }
    private void DoCkeck()
    {
        // good comes from the last FixedUpdate before the release.
        if(good) //If we have good position
        {
            for (int i = 0; i < AllShapes.Length; i++)
            {
                // Moves each shape onto the centre of its paired cell and marks that cell
                // occupied.
                AllShapes[i].transform.position = goodCells[i].transform.position;
                goodCells[i].GetComponent<CellState>().isUsed = true;
            }
            dragTarget = null;
            firstClick = false;
            good = false;
            isPlaced = true;
            SetDragTargetSortingOrder(false, false);
            if(PlacedDone != null)
            {
                PlacedDone();
            }
        }
        else //If no 
        {
            // Duration comes from the distance back to the start via TimeCalculator.
            float duration = tCalc.calcTime(transform.position, startPosition);
            transform.DOMove(startPosition, duration).OnComplete(() => 
            {
                // Restores the 0.8 scale and order 3 only once the piece is home; clicks stay
                // blocked until then.
                SetDragTargetSortingOrder(false, true);
                for (int i = 0; i < AllShapes.Length; i++)                
                {
                    AllShapes[i].transform.localPosition = ShapesStartPositions[i];
                }
                dragTarget = null;
                canClick = true;
                firstClick = false;
            });
            
        }

    }
    private void SetDragTargetSortingOrder(bool dragging,bool applyScale)
    {
        if (applyScale)
        {
            // Applied only when applyScale is true: scale 1 while dragging, 0.8 when back at the
            // start.
            transform.localScale = dragging ? Vector3.one : new Vector3(0.8f, 0.8f, 0.8f);
        }

        SpriteRenderer[] childs = transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer spr in childs)
        {
            if (dragging)
            {
                // An order of 3 becomes 8 while dragging, so the piece draws above resting pieces;
                // on drop every renderer is set back to 3.
                spr.sortingOrder += 5;
            }
            else
            {
                spr.sortingOrder = 3;
            }

        }
    }
}
