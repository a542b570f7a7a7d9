/*
 * Points the follower camera at the player with a maximum x, then re-raises the player's events
 * and each crane's kill event as its own events.
 */
using UnityEngine;
using EduUtils.Visual;
using UnityEngine.Events;

public class LevelActionActivity : MonoBehaviour {

    public FollowerCam cam;

    public GuliverController guliver;

    public CraneTransformActivity[] Cranes;

    public float maxFollow_Index;

    public event UnityAction LevelDoneEvent;
    public event UnityAction<bool> OnReloadEvent;
    public event UnityAction OnDisableEvent;

    // Use this for initialization
    void Start () {
        cam.maxX = maxFollow_Index;
        cam.target = guliver.transform;
        cam.enabled = true;

        guliver.LevelDone += DoneLevelEvent;
        guliver.ReloadLevel += ReloadEvent;
        guliver.DisableEvent += DisableReloadEvent;

        foreach(CraneTransformActivity c in Cranes)
        {
            // Crane kills forward their takeLife flag unchanged through OnReloadEvent.
            c.OnPlayerKillEvent += ReloadEvent;
        }
	}

    void DisableReloadEvent()
    {
        if (OnDisableEvent != null)
        {
            OnDisableEvent();
        }
    }

    void ReloadEvent(bool takeLife)
    {
        if(OnReloadEvent != null)
        {
            OnReloadEvent(takeLife);
        }

    }

    void DoneLevelEvent()
    {
        if(LevelDoneEvent != null)
        {
            LevelDoneEvent();
        }
    }




}
