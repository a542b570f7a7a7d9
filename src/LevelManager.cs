/*
 * Tracks star collection for a level and opens the exit once enough stars are collected. Start
 * counts the stars, updates the two number displays and subscribes to each star's destroy event
 * and to the exit trigger. DestroyDone raises the count, and SetCadruIndex opens the exit when the
 * target is reached. Entering the exit locks all clicking and either raises LevelDone after a
 * second or raises ReloadLevelEvent.
 */
using EduUtils.Visual;
using EduUtils.Events;
using System.Collections;
using UnityEngine.Events;
using UnityEngine;
using System.Collections.Generic;
using EduUtils.GameUtil;
using EduUtils.Sound;

public class LevelManager : MonoBehaviour
{
    public PanelRotController Rot;
    public DegeticaController Degetica;
    #region Events Declaration
    public event UnityAction LevelDone;
    public event UnityAction ReloadLevelEvent;
    public event UnityAction ClickDone;
    public event UnityAction CollectEvent;
    #endregion
    public ObjectSequenceNumberDisplay ToCollect, Collected;
    public RotateProperMain main;
    public Transform ExitWall;
    public int toCollectIndex, collectedIndex;
    public bool needToCollectAll;
    public Transform ExitTransform;
    public StarsEventController[] Stars;
    bool exited, open;
    void Start()
    {
        // The goal is always the number of stars in Stars, replacing any value set in the
        // inspector.
        toCollectIndex = Stars.Length;
        this.SetCadruIndex();
        this.SetNumberPositition();
        this.ExitTransform.gameObject.SetActive(false);
        this.ExitTransform.gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += DoExit;
        foreach (StarsEventController s in Stars)
        {
            s.StarDestroyEvent += DestroyDone;
        }
    }
    private void DoExit(ColliderEventSystem eventTarget, Collider2D other)
    {
        // The exit reacts once, and only after SetCadruIndex has opened it.
        if (exited || !open)
        {
            return;
        }
        Degetica.coll.enabled = false;
        canClick = false;
        main.canClick = false;
        Rot.canClick = false;
        if (needToCollectAll)
        {
            if (collectedIndex >= toCollectIndex)
            {
                Debug.Log("END LEVEL GOOD!");
                StartCoroutine(FallsDown());
            }
            else
            {
                if (ReloadLevelEvent != null)
                {
                    ReloadLevelEvent();
                }
                Debug.Log("You have to collect all the stars. Reload level!");
            }
        }
        else
        {
            // Without needToCollectAll, one star suffices here, though the exit only opens after
            // all but one are collected.
            if(collectedIndex >= 1)
            {
                Debug.Log("END LEVEL GOOD!");
                StartCoroutine(FallsDown());
            }
            else
            {
                if (ReloadLevelEvent != null)
                {
                    ReloadLevelEvent();
                }
                Debug.Log("You have not collected any stars. Reload level!");
            }                    
        }
        // Set in both outcomes, so later trigger entries are ignored even after a reload request.
        exited=true;
    }
    public bool canClick = true;
    public void DoClick()
    {
        if (ClickDone != null)
        {
            ClickDone();
        }
    }
    IEnumerator FallsDown()
    {
        yield return new WaitForSeconds(1f);
        if (LevelDone != null)
        {
            LevelDone();
        }
    }
    void DestroyDone(bool collected)
    {
        if (collected)
        {
            Debug.Log("Good!");
            collectedIndex += 1;
            SetCadruIndex();
            if(CollectEvent != null)
            {
                CollectEvent();
            }
        }
        else
        {
            Debug.Log("BAD...you lost a star");
        }
    }

    void SetNumberPositition()
    {
        // Shows the required count: with 5 stars it shows 5 when needToCollectAll is set and 4
        // otherwise.
        ToCollect.setNumber(this.needToCollectAll ? this.toCollectIndex : this.toCollectIndex - 1);

        // Single-digit counts move the second digit to a fixed local position.
        if (ToCollect.currentNumber < 10)
        {
            this.ToCollect.numbers[1].transform.localPosition = new Vector3(0, -0.2399998f, 0);
        }
    }
    void SetCadruIndex()
    {
        Collected.setNumber(this.collectedIndex);
        // Follows the same rule as the display: 5 stars with needToCollectAll false give needed 4,
        // while a single star gives needed 0, so the exit opens during Start.
        int needed = needToCollectAll ? this.toCollectIndex : this.toCollectIndex - 1;
        if (collectedIndex >= needed)
        {
            ExitTransform.gameObject.SetActive(true);
            ExitWall.gameObject.SetActive(false);
            open = true;
        }
    }
}
