/*
 * Rotates the level panel a quarter turn when one of the hand buttons is pressed, then turns the
 * character to match and slides the buttons back. ButtonClicked reparents the buttons under the
 * panel and tweens it. When the rotation finishes, MoveSmileyFacesAfterGridRotate rotates Degetica
 * and returns the buttons, and the await flag keeps Update from re-enabling clicks until that
 * ends.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;

public class PanelRotController : MonoBehaviour
{
    public DegeticaController Degetica;
    public float rotateSpeed = 2;
    public Transform[] Arrows;
    public LevelManager Level;
    public GameObject[] Buttons;
    public Transform Panel;
    int targetIndex;
    /// <summary>
    /// While true, Update leaves canClick alone.
    /// </summary>
    public bool @await;
    Vector3[] HandStartPos;
    public bool canClick = true;
    // Use this for initialization
    void Start()
    {
        foreach (GameObject button in Buttons)
        {
            button.AddComponent<MouseEventSystem>().MouseEvent += ButtonClicked;
        }
        HandStartPos = new Vector3[Buttons.Length];
        for (int i = 0; i < Buttons.Length; i++)
        {
            HandStartPos[i] = Buttons[i].transform.position;
        }
    }

    void ButtonClicked(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            if (!Level.canClick)
            {
                return;
            }
            Level.DoClick();
            canClick = false;
            @await = true;
            // Button 1 turns the panel +90 degrees and any other turns it -90; rotateSpeed is the
            // tween duration in seconds, so larger values turn slower.
            targetIndex = System.Array.IndexOf(Buttons, target);
            foreach (GameObject btn in Buttons)
            {
                // Buttons ride along with the panel during the turn.
                btn.transform.SetParent(Panel);
            }
            foreach (Transform arrow in Arrows)
            {
                arrow.gameObject.SetActive(false);
            }
            if (targetIndex == 1)
            {
                Panel.transform.DORotate(new Vector3(0, 0, Panel.transform.rotation.eulerAngles.z + 90), rotateSpeed).SetEase(Ease.Linear).OnComplete(MoveSmileyFacesAfterGridRotate);
            }
            else
            {
                Panel.transform.DORotate(new Vector3(0, 0, Panel.transform.rotation.eulerAngles.z - 90), rotateSpeed).SetEase(Ease.Linear).OnComplete(MoveSmileyFacesAfterGridRotate);
            }
        }
    }

    void Update()
    {if(@await) return;
     // Clicks are allowed only when the character's vertical velocity is exactly zero.
     if(Degetica.degeticaRb.velocity.y==0)
        {
            canClick=true;
        }
        else
        {
            canClick=false;
        }
    }

    void MoveSmileyFacesAfterGridRotate()
    {
        Degetica.DoRotation(targetIndex);
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].transform.SetParent(this.Level.transform);
            // Each button restarts off-screen at x -13 or 13, with button 0 mirrored about y, and
            // tweens back to its recorded start position; each tween's completion restores the
            // arrows and input.
            Buttons[i].transform.position = new Vector3(i == 0 ? -13 : 13, 0.0564189f);
            Buttons[i].transform.eulerAngles = new Vector3(0, (i == 0) ? 180 : 0, 0);
            Buttons[i].transform.DOMove(HandStartPos[i], 0.5f).SetEase(Ease.Linear).OnComplete(delegate
            {
                foreach (Transform arrow in Arrows)
                {
                    arrow.gameObject.SetActive(true);
                }
                @await = false;
                canClick = true;
            });
        }
    }
}
