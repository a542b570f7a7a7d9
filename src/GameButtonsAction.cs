/*
 * Turns a sprite into a cooldown button. A mouse-down while canClick is set raises
 * ButtonClickEvent with eType, then Click, places an OverFrame copy, dims the icon and fills the
 * bar from 0 to 100 over decreaseBarDuration. When that tween ends, the icon returns, the frame is
 * destroyed and clicks are accepted again.
 */
using UnityEngine;
using EduUtils.Events;
using DG.Tweening;
using UnityEngine.Events;

public class GameButtonsAction : MonoBehaviour
{

    public enum ClickType
    {
        BARKING,
        SHORN,
        JUMP
    }

    ScalingBar buttonBarr;
    public Transform OverFrame;

    [HideInInspector]
    public Transform frame;

    Transform clickTarget;
    public ClickType eType;
    public float decreaseBarDuration;
    /// <summary>
    /// Stays false during the cooldown; LevelGridManager also clears it at level end.
    /// </summary>
    public bool canClick = true;

    public event UnityAction<ClickType> ButtonClickEvent;
    public event UnityAction Click;

    void Start()
    {
        buttonBarr = GetComponentInChildren<ScalingBar>();

        gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent +=
            new GenericMouseEvent<GameObject>.MouseDelegate(ButtonActionClickEvent);
    }

    void ButtonActionClickEvent(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.DOWN && canClick)
        {
            canClick = false;
            if (ButtonClickEvent != null)
            {
                ButtonClickEvent(eType);
            }

            if (Click != null)
            {
                Click();
            }

            // Kept so that TweenDone restores the same icon.
            clickTarget = target.transform;
            frame = Instantiate(OverFrame, target.transform.position, Quaternion.identity);
            clickTarget.GetComponent<SpriteRenderer>().DOFade(0.5f, 0.2f);// Esmaece o icone quando clicar
            DoButtonAction(eType);
        }

    }

    void DoButtonAction (ClickType type) {

        switch (type)
        {
            case ClickType.BARKING:
                break;
            case ClickType.JUMP:
                break;
            case ClickType.SHORN:
                break;
            default:
                break;
        }
        DoButtonBarSCale((int)type);
    }

    void DoButtonBarSCale(int buttonIndex)
    {
        buttonBarr.precentage = 0;
        // The getter and setter let DOTween drive the bar value linearly.
        DOTween.To(getBarPrecentage, setBarPrecentage, 100, decreaseBarDuration).SetEase(Ease.Linear).OnComplete(TweenDone);
    }

    void TweenDone()
    {
        clickTarget.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f);
        canClick = true;
        // LevelGridManager may already have destroyed the frame at level end.
        if (frame != null)
        {
            Destroy(frame.gameObject);
        }

    }

    float getBarPrecentage() { return buttonBarr.precentage; }
    void setBarPrecentage(float v) { buttonBarr.precentage = v; }

}
