/*
 * A teleport door whose button starts fully transparent. Pressing the button raises
 * TeleportDelegate with this door and SecondDoor, but only while isActive, which the player
 * controller sets on entry and clears on leaving or teleporting.
 */
using DG.Tweening;
using EduUtils.Events;
using UnityEngine;
using UnityEngine.Events;

public class TeleportDoor : MonoBehaviour {
    public Transform SecondDoor;

    public GameObject tpButton;
    [ReadOnly]
    public bool isActive;

    public event UnityAction<TeleportDoor,Transform> TeleportDelegate;

    // Use this for initialization
    void Start () {
        tpButton.AddComponent<MouseEventSystem>().MouseEvent += DoTeleportOnClick;
        tpButton.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
    }

    void DoTeleportOnClick(GameObject target, MouseEventType type)
    {
        if(type == MouseEventType.DOWN)
        {
            if (isActive)
            {
                if(TeleportDelegate != null)
                {
                    TeleportDelegate(this,SecondDoor);
                }
                
            }
        }
    }

}
