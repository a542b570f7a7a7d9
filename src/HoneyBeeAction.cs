/*
 * Waits for the player's BeeHitAction event. If the player is within minDistance when the event
 * fires, a poof effect appears 0.75 seconds later and the bee is deactivated. Update refreshes
 * currentDistance every frame for that check.
 */
using UnityEngine;

using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;

public class HoneyBeeAction : MonoBehaviour
{

    public TailorBodyController taylor;
    public ParticleSystemCleaner poofFX;
    [ReadOnly]
    public float currentDistance;
    public float minDistance;
    public bool wasHit;
    // Use this for initialization
    void Start()
    {
        taylor.BeeHitAction += beeHit;
    }

    void beeHit()
    {
        // wasHit keeps repeated events from scheduling DoBeeHit more than once.
        if (currentDistance <= minDistance && !wasHit)
        {
            wasHit = true;
            Invoke("DoBeeHit", .75f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        currentDistance = Vector3.Distance(taylor.transform.position, transform.position);
    }

    void DoBeeHit()
    {
        Instantiate(poofFX, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
    }
}
