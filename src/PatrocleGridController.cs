/*
 * Moves the player character over MainGrid. Every cell click reaches ClickedCell, which allows a
 * neighbour or, after Jump, any cell within two steps. Stones always block, and bushes block
 * unless lawnm is set. The action buttons set the barking, lawnm and jumping flags. ActionDone
 * then clears them and raises MoveDone, which makes the frogs act, and then LevelDone. Facing is
 * the child index, picked as in FrogGridController.
 */
using UnityEngine;
using System.Collections;
using EduUtils.GameUtil;
using EduUtils.Events;
using DG.Tweening;
using UnityEngine.Events;
using EduUtils.Visual;

public class PatrocleGridController : ObjectSequence
{
    public MainGrid Grid;
    public GameButtonsAction[] ActionButtons;

    GridPoint currentPoint;
    Animator patrocleAnim;

    [ReadOnly]
    public bool barking;
    [ReadOnly]
    public bool lawnm;
    [ReadOnly]
    public bool jumping;

    public bool canClick  = true;

    public event UnityAction<GridPoint> MoveDone;
    public event UnityAction LevelDone;
    public event UnityAction Click;
    public event UnityAction<int> ActionButton;

    void Start()
    {
        // Fixed start cell (3,6).
        currentPoint = new GridPoint(3, 6);
        transform.SetParent(Grid[currentPoint.x][currentPoint.y].transform);
        foreach (CellType cell in Grid)
        {
            cell.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += ClickedCell;
        }

		if (Application.isPlaying) {
			// Snaps to the cell only in play mode.
			transform.localPosition = Vector3.zero;
		}
        
        foreach (GameButtonsAction button in ActionButtons)
        {
            button.ButtonClickEvent += ButtonClickDone;

        }
    }

    void ButtonClickDone(GameButtonsAction.ClickType type)
    {
        // The animator lives on the current facing child, so it is looked up each time.
        patrocleAnim = CurrentChild.GetComponent<Animator>();

        switch (type)
        {
            case GameButtonsAction.ClickType.BARKING:

                if (CurrentChildIndex != 1) DoAnim("latra");
                if (ActionButton != null) {
                    ActionButton((int)type);
                }
                // EndAnim raises MoveDone after 1 s with barking still set, which spends the first
                // of the frogs' two skipped turns.
                barking = true;
                canClick = false;
                StartCoroutine(EndAnim());
                break;
            case GameButtonsAction.ClickType.SHORN:
                // Only arms the flag; the next move uses it.
                lawnm = true;
                break;
            case GameButtonsAction.ClickType.JUMP:
                jumping = true;
                // Jump mode also shows the reachable cells by fading them to half opacity.
                ShowValidCells();
                break;
            default:
                break;
        }

    }

    private IEnumerator  EndAnim() {

        yield return new WaitForSeconds(1);
        ActionDone(null);
    }

    void ClickedCell(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            CellType targetCell  = target.GetComponent<CellType>();
            GridPoint newPoint = Grid.getPositionOfDirectChild(targetCell);
            GridPoint[] neighbors = Grid.getNeighbors(currentPoint,true);

            // Click fires for any other cell, even when the move is then refused.
            if (newPoint != currentPoint && Click != null)
            {
                Click();
            }

            // Normally only neighbours are allowed; after Jump any cell within IsWithinReach range
            // is.
            if (System.Array.IndexOf(neighbors, newPoint) != -1 || jumping)
            {

                // Stones always block; bushes block unless lawnm is set.
                if (targetCell.cellType == CellType.Type.STONE || (targetCell.cellType == CellType.Type.BUSH && !lawnm))
                    return;


                // Reach is at most 2 on each axis: (3,6) to (5,4) passes, and (3,6) to (6,6)
                // fails.
                if (!IsWithinReach(currentPoint, newPoint))
                    return;

                HideValidCells();
                canClick = false;
                
                // Reparenting first lets the tween end at local zero, the new cell's centre.
                transform.parent = target.transform;

                if(lawnm) {
                    if (ActionButton != null) {
                        ActionButton(1);
                    }
                    // A lawnm move slides for 1 s; the values 1 and 2 match ClickType SHORN and
                    // JUMP.
                    transform.DOLocalMove(Vector3.zero, 1).SetEase(Ease.Linear).OnComplete(() => ActionDone(targetCell));
                }
                else{
                    if (ActionButton != null)
                    {
                        ActionButton(2);
                    }
                    transform.DOLocalJump(Vector3.zero, 1, 1, 0.5f).SetEase(Ease.Linear).OnComplete(() => ActionDone(targetCell));
                }

                GridPoint distance = currentPoint - newPoint;

                // if the distance in the y is 0
                if (distance.y == 0)
                {
                    setCurrentChildIndex(distance.x >= 1 ? 1 : 0);
                }
                else
                {
                    setCurrentChildIndex(distance.y >= 1 ? 2 : 3);
                }
                currentPoint = newPoint;
                // Fetched again because setCurrentChildIndex may have changed the child.
                patrocleAnim = CurrentChild.GetComponent<Animator>();
                DoAnim(lawnm ? "tuns" : "jump");
            }
        }
    }
    //Mostra os lugares que podem ser acessados
    void ShowValidCells()
    {
        GridPoint center = currentPoint;

        // Every cell within reach is faded, including stones and the current cell.
        for (int i = 0; i < Grid.Length; i++)
            for (int k = 0; k < Grid[i].elements.Length; k++)
            {
                GridPoint targetPoint = new GridPoint(i,k);

                if (IsWithinReach(center, targetPoint))
                {
                    Grid[i][k].GetComponent<SpriteRenderer>().DOFade(0.5f, 0.1f);
                }
            }
    }

    void HideValidCells()
    {
        for (int i = 0; i < Grid.Length; i++)
            for (int k = 0; k < Grid[i].elements.Length; k++)
            {
                Grid[i][k].GetComponent<SpriteRenderer>().DOFade(1f, 0.1f);
            }
    }

    bool IsWithinReach(GridPoint start, GridPoint end)
    {
        GridPoint distance = start - end;
        if (distance.x > 2 || distance.x < -2 || distance.y > 2 || distance.y < -2)
            return false;


        return true;
    }

    void ActionDone(CellType cell)
    {
        // A lawnm move turns the destination cell into EMPTY, which CellType.Update then shows.
        if (lawnm && cell != null) cell.cellType = CellType.Type.EMPTY;

        DoAnim("idle");
        canClick = true;
        lawnm = false;
        jumping = false;
        
        // The frogs act before LevelDone, so a capture on this move is already counted.
        if (MoveDone != null)
        {
            MoveDone(currentPoint);
        }

        if (LevelDone != null)
        {
            LevelDone();
        }

    }

    void DoAnim(string animName)
    {
        patrocleAnim.Play(animName);
    }
}
