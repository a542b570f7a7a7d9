/*
 * Watches one level's draggable parts and decides when the level is complete. Each PartDragger
 * reports a successful drop through PlacedDone. PartDone then raises DropDone(false) and checks
 * whether every used part is placed. On completion it raises DropDone(true), locks all parts, sets
 * every cell to child 8, fades the shapes out one by one, hides the cells and finally raises
 * DoneLevel.
 */
using UnityEngine;
using System.Collections;
using EduUtils.Visual;
using DG.Tweening;

public class LevelHexManager : MonoBehaviour
{
    public PartDragger[]        LevelParts;
    public ObjectSequence[]      AllCells;
    public event UnityEngine.Events.UnityAction DoneLevel;
    public event UnityEngine.Events.UnityAction<bool> DropDone;

    void Start()
    {
        foreach (var item in LevelParts)
        {
            item.PlacedDone += PartDone;
        }
    }

   

   private void PartDone()
    {
        // Raised before the completion check, so the final drop produces false and then true.
        if(DropDone!= null)
        {
            DropDone(false);
        }

        if (IsLevelDone())
        {
            if(DropDone != null)
            {
                DropDone(true);
            }
            foreach (var item in LevelParts)
            {
                // isEnd makes PartDragger ignore presses, so nothing can be dragged off the
                // finished grid.
                item.isEnd = true;
            }
            foreach(var item in AllCells)
            {
                item.setCurrentChildIndex(8);
            }
            StartCoroutine(DoShapeAnim());            
        }
    }
    private IEnumerator DoShapeAnim()
    {
        yield return new WaitForSeconds(1.5f);
        for (int l = 0; l < LevelParts.Length; l++)
        {           
            for (int i = 0; i < LevelParts[l].AllShapes.Length; i++)
            {
                // Parts flagged notUsed are skipped. Each shape fade starts 0.05 s after the
                // previous one, so 4 parts of 3 shapes take about 0.6 s after the 1.5 s pause.
                if (!LevelParts[l].notUsed)
                {
                    LevelParts[l].AllShapes[i].GetComponent<ObjectSequence>().CurrentChild.GetComponent<SpriteRenderer>().DOFade(0, 0.05f);
                    yield return new WaitForSeconds(0.05f);
                }

            }
        }
        foreach (var item in AllCells)
        {
            item.gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.5f);
        if(DoneLevel !=null)
        {
            DoneLevel();
        }
    }

    /// <summary>
    /// Parts marked notUsed count as finished, and an empty LevelParts array reports done.
    /// </summary>
    public bool IsLevelDone()
    {
        foreach (var item in LevelParts)
        {
            if(!item.isPlaced && !item.notUsed)
            {
                return false;
            }
        }

        return true;
    }
}
