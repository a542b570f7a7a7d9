/*
 * Lets the player drag a line from one circle to a neighbouring circle. A permitted press raises
 * ClickedDone, colours the LineRenderer from Level.circleColorIndex and sets clicked; Update then
 * stretches the line to the cursor each frame. When the cursor is over a listed neighbour whose
 * shared segment still shows index 3, the line snaps there, the highlight animation moves to that
 * neighbour, the segment takes the colour index and LevelDone is raised. Releasing the mouse or
 * completing a connection clears the line and raises UnclickedDone, and Level.lastTarget makes the
 * next drag start from the circle just reached.
 */
using EduUtils.Events;
using EduUtils.Visual;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class DrawLine : MonoBehaviour
{
    #region Variables

    public InputHandler Level;
    public ObjectSequence[] ConnectedNeighbors;
    private List<Transform> ConnectedCircles = new List<Transform>();
    public ConnectedLine[] ConnectedLines;
    private LineRenderer lineRender;
    public bool clicked;
    public bool selected;
    /// <summary>
    /// InputHandler switches this off on the circles while a drag is in progress and back on when
    /// it ends.
    /// </summary>
    public bool canClick = true;
    #endregion

    public event UnityAction<DrawLine> ClickedDone;
    public event UnityAction UnclickedDone;
    public event UnityAction LevelDone;
    #region UnityLifeCycles

    // Use this for initialization
    void Start()
    {
        lineRender = GetComponent<LineRenderer>();

        lineRender.startWidth = 0.3f;
        lineRender.positionCount = 2;

        foreach (var neighbor in ConnectedNeighbors)
        {
            ConnectedCircles.Add(neighbor.transform);
        }
        gameObject.AddComponent<MouseEventSystem>().MouseEvent += DrawLineOnClick;
        MouseEventProccessor.Instance.captureMouseMouveEvents = true;
        
    }
    private void setLineColor()
    {
        // Index 0 is green, 1 yellow, 2 cyan; any other index leaves the previous colours.
        switch (Level.circleColorIndex)
        {
            case 0:
                
                lineRender.startColor = Color.green;
                lineRender.endColor = Color.green;
                
                break;
            case 1:
                lineRender.startColor = Color.yellow;
                lineRender.endColor = Color.yellow;                    
                break;
            case 2:
                lineRender.startColor = Color.cyan;
                lineRender.endColor = Color.cyan;
                break;
            default:
                break;
        }
    }



    private void DrawLineOnClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.PRESSED && canClick)
        {
            // With lastTarget null the first drag may start anywhere; afterwards only the circle
            // last reached can start one.
            if (Level.lastTarget != null && target != Level.lastTarget)
            {
                return;
            }
            // Repeated presses during an active drag are ignored.
            if (clicked)
            {
                return;
            }
            if (ClickedDone != null)
            {
                ClickedDone(target.GetComponent<DrawLine>());
            }
            setLineColor();
            clicked = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // z is zeroed so the point lies in the 2D plane used by the line and the raycast.
        var mousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mousePosition.z = 0;
        if (clicked == false)
        {
            return;
        }
        // Releasing the button ends the drag without a connection.
        if (Input.GetMouseButtonUp(0))
        {
            selected = false;
            RemoveLine();
        }
        else
        {
            // A zero-direction raycast returns the collider under the point; hit.transform is null
            // over empty space.
            RaycastHit2D hit = Physics2D.Raycast(mousePosition, Vector2.zero);
            MakeLine(mousePosition, hit.transform);
            selected = true;

        }
    }


    #endregion

    /// <summary>
    /// Finds the ConnectedLine whose Circles hold both transforms and reports it connected unless
    /// its index is 3, the same value IsLevelDone treats as undrawn.
    /// </summary>
    private bool isConnected(Transform target_1, Transform target_2)
    {
        ConnectedLine line = null;
        for (int i = 0; i < ConnectedLines.Length; i++)
        {
            for (int j = 0; j < ConnectedLines[i].ConnectedCircles.Length; j++)
            {
                if (ConnectedLines[i].Circles.Contains(target_1) && ConnectedLines[i].Circles.Contains(target_2))
                {
                    line = ConnectedLines[i];
                    break;
                }
            }
        }

        if (line.LineSequence.CurrentChildIndex != 3)
        {
            return true;
        }
        return false;
    }



    // Function to cause a line to follow the cursor
    private void MakeLine(Vector3 mousePosition, Transform other)
    {

       
        lineRender.SetPosition(0, transform.position);
        lineRender.SetPosition(1, mousePosition);

        // Only circles listed in ConnectedNeighbors can be joined; an already drawn segment
        // returns early and the drag goes on.
        if (ConnectedCircles.Contains(other))
        {
            if (isConnected(transform, other.transform))
            {
                return;
            }
            canClick = false;
            lineRender.SetPosition(1, other.position);

            // The highlight animation passes from this circle to the one just reached.
            transform.GetComponent<ObjectSequence>().CurrentChild.GetComponent<Animator>().enabled = false;
            transform.localScale = Vector3.one;
            other.GetComponent<ObjectSequence>().CurrentChild.GetComponent<Animator>().enabled = true;
            ShowLine(other.GetComponent<DrawLine>());
        }
        
    }

    void RemoveLine()
    {
        clicked = false;
        lineRender.SetPosition(0, Vector3.zero);
        lineRender.SetPosition(1, Vector3.zero);
        if (UnclickedDone != null)
        {
            UnclickedDone();
        }

    }

    void ShowLine(DrawLine Other)
    {
        // Clearing first also raises UnclickedDone, which re-enables the circles; the finished
        // connection is then shown by the segment's sequence, not by this LineRenderer.
        RemoveLine();

        var one = GetComponent<DrawLine>();
        var other = Other.GetComponent<DrawLine>();
        one.transform.localScale = Vector3.one;
        Level.lastTarget = other.gameObject;



        ConnectedLine line = null;

        for (int i = 0; i < ConnectedLines.Length; i++)
        {
            for (int j = 0; j < ConnectedLines[i].ConnectedCircles.Length; j++)
            {
                if (ConnectedLines[i].Circles.Contains(one.transform) && ConnectedLines[i].Circles.Contains(other.transform))
                {
                    line = ConnectedLines[i];
                    break;
                }
            }
        }
        // The segment takes the round's colour index, so it no longer reads as index 3.
        line.SetLineIndex(Level.circleColorIndex);
        CheckLevel();
    }

    void CheckLevel()
    {
        // Raised after every connection; InputHandler.DoneLevel decides whether the level is
        // actually complete.
        if (LevelDone != null)
        {
            LevelDone();
        }
    }
}
