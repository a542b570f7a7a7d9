/*
 * Connects one level's Patrocle, frogs and buttons. It forwards each finished Patrocle move to
 * every frog and relays clicks and actions as its own events. It ends the level only once every
 * frog is inactive.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class LevelGridManager : MonoBehaviour
{

    public PatrocleGridController Patrocle;
    public FrogGridController[] Frogs;
    public GameButtonsAction[] Buttons;

    public event UnityAction LevelDoneEvent;
    public event UnityAction CellClickEvent;
    public event UnityAction<int> ButtonClickEventDone;

    void Start()
    {
        // Patrocle raises LevelDone after every action, so DoneLevel must check the frogs first.
        Patrocle.LevelDone += DoneLevel;
        Patrocle.MoveDone += Patrocle_MoveDone;
        Patrocle.Click += Patrocle_Click;
        Patrocle.ActionButton += Patrocle_ActionButton;

        foreach (GameButtonsAction button in Buttons)
        {
            button.Click += Button_Click;
        }
    }

    void Patrocle_ActionButton(int clickType)
    {
        if(ButtonClickEventDone != null) {
            ButtonClickEventDone(clickType);
        }
    }

    void Button_Click()
    {
        if (CellClickEvent != null)
        {
            CellClickEvent();
        }
    }

    void Patrocle_Click()
    {
        if (CellClickEvent != null)
        {
            CellClickEvent();
        }
    }

    void Patrocle_MoveDone(EduUtils.GameUtil.GridPoint patroclePoint)
    {
        for (int i = 0; i < Frogs.Length; i++)
        {
            // Array order matters: the first frog that moves clears Patrocle.barking for the rest.
            Frogs[i].FrogStartAction(patroclePoint);
        }
    }

    void DoneLevel() {
        if (!isLevelEnd())
            return;

        Patrocle.canClick = false;
        //Haja o q haja, elimina a animacao da tweens
        DOTween.KillAll(false);

        foreach (GameButtonsAction button in Buttons) {
            button.canClick = false;
            if (button.frame != null) Destroy(button.frame.gameObject);
        }
        Debug.Log("Good...level done!");
        if (LevelDoneEvent != null)
        {
            LevelDoneEvent();
        }
    }

    bool isLevelEnd() {
        // An empty Frogs array counts as finished.
        for (int i = 0; i < Frogs.Length; i++) {

            if (Frogs[i].gameObject.activeSelf)
                return false;
        }
        return true;
        
    }
}
