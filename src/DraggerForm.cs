/*
 * Lets the player drag a block along one grid axis with the mouse, stopping at occupied or
 * off-grid neighbours, then snaps it onto the cells it covers when released. Start parses the
 * parent's name into a grid cell, marks the block's cells occupied, and then picks the two
 * neighbour offsets to test; that order matters because the offsets depend on the cell count set
 * while marking. While a target is active, Update highlights overlapped cells and refreshes the
 * canGo flags that gate movement. Deactivate snaps the block, and a coin block landing on an exit
 * cell raises LevelDoneAction, tweens away, then raises LoadNextLevelAction.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Common;
using EduUtils.GameUtil;
using UnityEngine;
using UnityEngine.Events;
using Object = System.Object;

public class DraggerForm : Normalizer
{

    public UnblockGrid Grid;
    public bool canDrag;
    Vector3 offset;
    Rigidbody2D rb;

    /// <summary>
    /// Two neighbour offsets relative to the first overlapped cell: index 0 is the cell just before
    /// the block, index 1 the cell just past its far end.
    /// </summary>
    private GridPoint[] ToCheckPositions;

    Transform myTarget;
    BoxCollider2D myCollider;

    /// <summary>
    /// Grid cells whose centre lies inside the target's collider, rebuilt every frame while a
    /// target is set; UpdatePositions snaps against this list.
    /// </summary>
    public List<GridCell> overlapCells;

    /// <summary>
    /// Whether the block may move toward the near (0) or far (1) neighbour; both start true so
    /// dragging is not blocked before the first overlap check.
    /// </summary>
    bool[] canGo = { true, true };

    public Transform formTarget;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        SetStartPoint();
        FreezeAxis();
    }

    void SetStartPoint()
    {
        // The parent's name must have at least three underscore-separated parts with integers
        // second and third, e.g. cell_2_3 gives x 2, y 3; fewer parts or non-numeric text throws.
        string[] nameParts = transform.parent.name.Split('_');

        int x = Convert.ToInt32(nameParts[1]);
        int y = Convert.ToInt32(nameParts[2]);

        cell = new GridPoint(x,y);
        BlocksTheOccupiedCells();
    }

    void Update()
    {

        Vector3 mousePos = EDUCam.Instance.attachedCamera.ScreenToWorldPoint(EDUCam.Instance.mousePosition);
        mousePos.z = 0;

        // The pointer's off-axis coordinate is replaced by the block's own, so the drag target
        // only moves along the block's axis.
        if (horizontal)
        {
            mousePos.y = transform.position.y;
        }
        else
        {
            mousePos.x = transform.position.x;
        }

        if (Input.GetMouseButtonDown(0))
        {

            // The offset captured on press keeps the grab point under the pointer instead of
            // jumping the block's origin to it.
            offset = transform.position - mousePos;

        }

        // The direction test picks canGo[0] when the target lies left of the block (horizontal) or
        // above it in world y (vertical), otherwise canGo[1]; a move in a blocked direction is
        // skipped for that frame.
        if (Input.GetMouseButton(0) && canDrag && canGo[(horizontal ? mousePos.x + offset.x < transform.position.x : mousePos.y + offset.y > transform.position.y) ? 0 : 1])
        {
            rb.MovePosition(mousePos + offset);
        }

        if (myTarget != null)
        {
            //Find all target cells
            overlapCells = new List<GridCell>();
            // Every grid cell is tested against the target's collider: overlapped cells turn gray
            // and are collected, the rest become transparent.
            for (int i = 0; i < Grid.Length; i++)
            {
                for(int j =0;j< Grid[i].elements.Length; j++)
                {
                    if (myCollider.OverlapPoint(Grid[i][j].transform.position))
                    {
                        Grid[i][j].GetComponent<SpriteRenderer>().color = Color.gray;
                        overlapCells.Add(Grid[i][j]);
                    }
                    else
                    {
                        Grid[i][j].GetComponent<SpriteRenderer>().color = Color.clear;
                    }
                }
                
            }

            //Check neighbouring cells
            if (overlapCells.Count == 0)
                return;
            // With no overlap the method returns before this point, leaving canGo at its previous
            // values; otherwise the first collected cell anchors the neighbour lookups.
            GridPoint firstOverlapPoint = Grid.getPositionOfDirectChild(overlapCells[0]);
            // A fresh array is all false, so a neighbour that getChild does not return blocks that
            // direction; an existing neighbour allows it only when it is not ocuppied.
            canGo = new bool[2];
            for(int a = 0;a<ToCheckPositions.Length;a++)
            {
                if (Grid.getChild(firstOverlapPoint + ToCheckPositions[a]))
                {
                    canGo[a] = !Grid.getChild(firstOverlapPoint + ToCheckPositions[a]).ocuppied;
                }
            }

        }

    }

    /// <summary>
    /// The near offset is -1 in both branches; the far offset is one past the block's last cell.
    /// Example: a two-cell block (cellNumberToCheck 1) checks -1 and +2, any other count checks -1
    /// and +3. Horizontal blocks vary the second coordinate, vertical blocks the first.
    /// </summary>
    void FreezeAxis()
    {
        if (horizontal)
        {
            if (cellNumberToCheck == 1)
            {
                //Left, Right
                ToCheckPositions = new GridPoint[]
                {
                new GridPoint(0,-1),
                new GridPoint(0,1+1)
            };
            }
            else
            {
                //Left, Right
                ToCheckPositions = new GridPoint[]
                {
                new GridPoint(0,-1),
                new GridPoint(0,1+2)
                };
            }
        }
        else
        {
            if (cellNumberToCheck == 1)
            {
                //Top, Bottom
                ToCheckPositions = new GridPoint[]
                {
                new GridPoint(-1,0),
                new GridPoint(1+1,0)
                };
            }
            else
            {
                //Top, Bottom
                ToCheckPositions = new GridPoint[]
                {
                new GridPoint(-1,0),
                new GridPoint(1+2,0)
            };
            }
        }
    }

    void UpdatePositions()
    {
        // Snapping happens only when the last Update found overlapped cells; otherwise the block
        // and myTarget are left unchanged.
        if (overlapCells.Count != 0)
        {
            GridCell currentExitCell = null;

            if (horizontal)
            {
                GridCell prev = transform.parent.GetComponent<GridCell>();

                // Two-cell blocks are placed 0.9 units from the first overlapped cell (right for
                // horizontal, down for vertical); three-cell blocks are centred on the second
                // overlapped cell, which needs at least two overlaps.
                if (prev.cellType == GridCell.CellType.HORIZONTAL_2)
                {
                    transform.position = new Vector3(overlapCells[0].transform.position.x + 0.9f, overlapCells[0].transform.position.y);
                }
                if (prev.cellType == GridCell.CellType.HORIZONTAL_3)
                {
                    transform.position = overlapCells[1].transform.position;
                }

            }

            if (vertical)
            {
                GridCell prev = transform.parent.GetComponent<GridCell>();

                // Coin blocks snap the same way as vertical two-cell blocks.
                if (prev.cellType == GridCell.CellType.VERTICAL_2 || prev.cellType == GridCell.CellType.COIN)
                {
                    transform.position = new Vector3(overlapCells[0].transform.position.x, overlapCells[0].transform.position.y - 0.9f);
                }
                if (prev.cellType == GridCell.CellType.VERTICAL_3)
                {
                    transform.position = overlapCells[1].transform.position;
                }

            }
            GridCell parentCell = transform.parent.GetComponent<GridCell>();
            // Only a coin block can finish the level, and only if an overlapped cell is flagged
            // exitCell; the first such cell ends the search.
            if (parentCell.cellType == GridCell.CellType.COIN)
            {
                foreach (GridCell x in overlapCells)
                {
                    if (x.exitCell)
                    {
                        currentExitCell = x;
                        break;
                    }
                }

                if (currentExitCell != null)
                {
                    Debug.Log("Level end!");
                    if (LevelDoneAction != null)
                    {
                        LevelDoneAction();
                    }
                    // The target's parent moves linearly to local y 12 over one second, and
                    // LoadNextLevelAction is raised only after that tween completes.
                    myTarget.transform.parent.DOLocalMoveY(12f, 1f).SetEase(Ease.Linear).OnComplete(LoadNextLevel);
                }
            }

            // Clearing myTarget stops the per-frame overlap scan in Update until the next
            // Activate.
            myTarget = null;
        }



    }

    public event UnityAction LevelDoneAction;

    public event UnityAction LoadNextLevelAction;

    void LoadNextLevel()
    {
        if (LoadNextLevelAction != null)
        {
            LoadNextLevelAction();
        }
    }

    /// <summary>
    /// Marks the starting cell occupied, then steps cellNumberToCheck times right (horizontal) or
    /// above (vertical), marking each, so cell ends on the block's last cell. Example: VERTICAL_3
    /// at (1,4) marks (1,4) and the two cells above it. An EMPTY start cell returns before
    /// cellNumberToCheck is set.
    /// </summary>
    void BlocksTheOccupiedCells()
    {

        if (Grid[cell.x][cell.y].cellType == GridCell.CellType.EMPTY)
            return;

        cellNumberToCheck = TakesTheNumberOfOccupiedCells();

        Grid[cell.x][cell.y].ocuppied = true;

        for (int i = 0; i < cellNumberToCheck; i++)
        {
            
            if (horizontal)
            {
                cell = Grid.getPositionToRight(Grid[cell.x][cell.y]);
                Grid[cell.x][cell.y].ocuppied = true;
            }
            else
            {
                cell = Grid.getPositionAbove(Grid[cell.x][cell.y]);
                Grid[cell.x][cell.y].ocuppied = true;
            }
        }

    }

    /// <summary>
    /// Returns how many cells a block covers beyond its first: 1 for two-cell blocks and coins, 2
    /// for three-cell blocks, 0 otherwise.
    /// </summary>
    int TakesTheNumberOfOccupiedCells()
    {
        int numberType = 0;

        switch (Grid[cell.x][cell.y].cellType)
        {
            case GridCell.CellType.HORIZONTAL_2:
                numberType = 1;
                break;
            case GridCell.CellType.VERTICAL_2:
                numberType = 1;
                break;
            case GridCell.CellType.HORIZONTAL_3:
                numberType = 2;
                break;
            case GridCell.CellType.VERTICAL_3:
                numberType = 2;
                break;
            case GridCell.CellType.COIN:
                numberType = 1;
                break;
            default:
                numberType = 0;
                break;
        }

        return numberType;
    }





    /// <summary>
    /// The target's BoxCollider2D becomes the area tested against grid cells in Update; dragging is
    /// enabled from here on.
    /// </summary>
    public override void Activate(Transform target)
    {
        myTarget = target;
        myCollider = myTarget.GetComponent<BoxCollider2D>();
        canDrag = true;
    }

    public override void Deactivate()
    {
        // Snapping runs before dragging is disabled and uses the overlap list from the last frame.
        UpdatePositions();
        canDrag = false;
    }
}
