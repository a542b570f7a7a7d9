/*
 * Coordinates one level's circles: it subscribes to each DrawLine's events, picks a random colour
 * choice for the round, blocks presses while a drag is active, and raises its own LevelDone once
 * no segment any circle lists is still at index 3. lastTarget is shared with DrawLine to chain
 * drags from circle to circle.
 */
using UnityEngine;
using EduUtils.Visual;
using EduUtils.GameUtil;
using System.Collections.Generic;
using UnityEngine.Events;

public class InputHandler : MonoBehaviour
{
    public ObjectSequence[] AllCircles;
    Randomizer CircleColorRandom;

    [ReadOnly]
    public int circleColorIndex;

    public GameObject target;
    public GameObject lastTarget;
    public List<Transform> Targets = new List<Transform>();
    public event UnityAction LevelDone;

    // Use this for initialization
    void Start()
    {
        foreach (ObjectSequence circle in AllCircles)
        {
            circle.GetComponent<DrawLine>().ClickedDone += Selected;
            circle.GetComponent<DrawLine>().UnclickedDone += Unselected;
            circle.GetComponent<DrawLine>().LevelDone += DoneLevel;
            
        }
        // Colour choices come from the first circle's children, and the chosen index is applied to
        // every circle.
        CircleColorRandom = new Randomizer(AllCircles[0].children);
        SetCircleColor();
    }

    private void DoneLevel()
    {
        if (IsLevelDone())
        {
            foreach (ObjectSequence child in AllCircles)
            {
                // Once complete, all highlight animations stop and no circle accepts presses.
                child.CurrentChild.GetComponent<Animator>().enabled = false;
                child.GetComponent<DrawLine>().canClick = false;
            }
            Debug.Log("Done level....load next!");
            if (LevelDone != null)
            {
                LevelDone();
            }
        }
    }
   
    bool IsLevelDone()
    {
        for (int i = 0; i < AllCircles.Length; i++)
        {
            DrawLine line = AllCircles[i].GetComponent<DrawLine>();
            for (int j = 0; j < line.ConnectedLines.Length; j++)
            {
                ObjectSequence connectedLine = line.ConnectedLines[j].GetComponent<ObjectSequence>();
                // One segment still at index 3 keeps the level open; segments listed by several
                // circles are simply checked more than once.
                if (connectedLine.CurrentChildIndex == 3)
                {
                    return false;
                }
            }
        }
        return true;
    }

    // Method to sets the circles with a random color



    private void SetCircleColor()

    {
        circleColorIndex = CircleColorRandom.getRandom();
        foreach (ObjectSequence circle in AllCircles)
        {
            circle.setCurrentChildIndex(CircleColorRandom.randomRule.getLastBlock());
        }
    }

    /// <summary>
    /// Raised by RemoveLine, on release or after a connection, so every circle may start a drag
    /// again.
    /// </summary>
    private void Unselected()
    {
        for (int i = 0; i < AllCircles.Length; i++)
        {
            AllCircles[i].GetComponent<DrawLine>().canClick = true;
        }
    }


    /// <summary>
    /// Raised when a drag starts; sets canClick false on circles in AllCircles so no second drag
    /// begins until Unselected runs.
    /// </summary>
    private void Selected(DrawLine target)
    {
        for (int i = 0; i < AllCircles.Length; i++)
        {
            if (AllCircles[i] == target)
            {
                continue;
            }
            AllCircles[i].GetComponent<DrawLine>().canClick = false;
        }
    }
}
