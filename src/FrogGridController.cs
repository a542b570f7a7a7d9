/*
 * Moves one frog across the grid in reaction to each Patrocle move passed to FrogStartAction. Each
 * call first handles the bark delay, capture and hiding. It then picks a free neighbour cell,
 * reparents the frog to it, turns the sprite and jumps. JumpDone hides the frog when it lands in a
 * bush.
 */
using UnityEngine;
using EduUtils.GameUtil;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduUtils.Visual;

public class FrogGridController : ObjectSequence {

    public PatrocleGridController Patrocle;
    public MainGrid Grid;

    [ReadOnly]
    public GridPoint cellPoint;
    public int x_pos;
    public int y_pos;
    /// <summary>
    /// Counts the turns skipped while Patrocle.barking is set.
    /// </summary>
    int step;

    CellType cell;
    bool isHidden;

    void Start()
    {
        cellPoint = new GridPoint(x_pos,y_pos);
        transform.SetParent(Grid[cellPoint.x][cellPoint.y].transform);
        transform.localPosition = Vector3.zero;
    }        

    public void FrogStartAction(GridPoint patroclePoint) {

        // While barking, two calls are skipped (step 0, then 1) unless Patrocle is on this cell;
        // the third call goes on.
        if (Patrocle.barking && step <= 1 && patroclePoint != cellPoint)
        {
            step++;
            return;
        }

        // A visible frog on Patrocle's cell is caught and deactivated, which is what isLevelEnd
        // checks.
        if (patroclePoint == cellPoint && !isHidden && gameObject.activeSelf)
        {
            Debug.Log("Good!");
            gameObject.SetActive(false);
            return;
        }
        else if (patroclePoint == cellPoint && isHidden) {
            // A hidden frog found this way is revealed and flees in the same call.
            isHidden = false;
        }

        if (!gameObject.activeSelf || isHidden)
            return;

        // Clearing the shared flag means frogs later in the same MoveDone loop no longer skip.
        Patrocle.barking = false;
        step = 0;

        // Undoes the zero scale set by JumpDone.
        transform.localScale = Vector3.one; 

        GridPoint[] frogNeighbors = Grid.getNeighbors(cellPoint,true);
            
        List<float> Dists = new List<float>();
        List<GridPoint> neighBorArray = new List<GridPoint>();

        //Create validPositions array for frog; all free valid cells 
        for (int i = 0; i < frogNeighbors.Length; i++)
        {
            CellType neighbor = Grid[frogNeighbors[i].x][frogNeighbors[i].y].GetComponent<CellType>();
            // Stones and cells already holding a frog are excluded. If none are left, the frog stays.
            if (neighbor.cellType != CellType.Type.STONE && neighbor.GetComponentInChildren<FrogGridController>() == null)
            {
                neighBorArray.Add(frogNeighbors[i]);
            }
        }
        if (neighBorArray.Count == 0)
            return;

        //Calculates the distance between all valid cells and Patrocle and saves them in Dists list 
        for (int i = 0; i < neighBorArray.Count; i++)
        {
            // Straight-line distance; for example, Patrocle at (3,6) and a neighbour at (5,2) give
            // sqrt(4+16) = 4.47.
            Dists.Add(Vector3.Distance(new Vector3(patroclePoint.x, patroclePoint.y), new Vector3(neighBorArray[i].x, neighBorArray[i].y)));
        }

        GridPoint selectedGrid = new GridPoint(0,0);

        //If Patrocle is far away, the frog selects a randon valid cell for the new position 
        if (Dists.Max() > 6)
        {
            selectedGrid = GetRandomNeighbor(neighBorArray);
        }
        //else, it selects the biggest distance to run from Patrocle
        else {

            // On ties the first neighbour in getNeighbors order wins.
            for (int i = 0; i < Dists.Count; i++) {

                if (Dists[i] == Dists.Max()) {
                    selectedGrid =  new GridPoint(neighBorArray[i].x, neighBorArray[i].y);
                    break;
                }
            }
        }

        transform.SetParent(Grid[selectedGrid.x][selectedGrid.y].transform);

        // Old minus new picks the facing child: (1,0) gives 1 and (-1,0) gives 0; any move in y
        // gives 2 if y is 1 or more, else 3.
        GridPoint distance = cellPoint - selectedGrid;

        if (distance.y == 0)
        {

            setCurrentChildIndex(distance.x >= 1 ? 1 : 0);
        }
        else
        {
            setCurrentChildIndex(distance.y >= 1 ? 2 : 3);
        }
        cellPoint = selectedGrid;
        cell = Grid[cellPoint.x][cellPoint.y].GetComponent<CellType>();

        transform.DOLocalJump(Vector3.zero, 1, 1, 0.5f).SetEase(Ease.Linear).OnComplete(JumpDone);

    }


    GridPoint GetRandomNeighbor(List<GridPoint> neighBorArray)
    {
        // The upper bound is exclusive, and the list is never empty here.
        int index = Random.Range(0, neighBorArray.Count);
        return neighBorArray[index];
    }

    void JumpDone()
    {
        // Landing in a bush hides the frog. The bush child's own sequence switches to index 1, and
        // the frog shrinks to zero until Patrocle lands there.
        if (cell.cellType == CellType.Type.BUSH)
        {
            isHidden = true;
            ObjectSequence frogCell = cell.CurrentChild.GetComponent<ObjectSequence>();
            frogCell.setCurrentChildIndex(1);
            transform.localScale = Vector3.zero;
        }
    }
}
