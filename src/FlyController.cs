/*
 * Moves the object back and forth between point_A and point_B in an endless linear loop, facing
 * the other way on the return leg. Each frame it checks for a "Player"-tagged collider within
 * radius 2. It also checks whether the player faces the object and is hitting. If so, it schedules
 * one removal half a second later. The removal spawns a poof effect at the object's position.
 * isAnimated is set on the first qualifying frame, so later frames cannot schedule a second
 * removal.
 */
using UnityEngine;
using DG.Tweening;
using EduUtils.Visual;

public class FlyController : MonoBehaviour
{


    public TailorBodyController taylor;
    public ParticleSystemCleaner poofFX;

    public Transform point_A;
    public Transform point_B;
    public float flyDuration;
    public float currentDistance;
    public float minDistance;

    bool isFacing;
    bool isAnimated;



    private void Start()
    {
        transform.position = point_A.position;
        DoFly();
    }
    // Update is called once per frame
    void Update()
    {

        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 2);
        foreach (Collider2D c in cols)
        {
            if (c.tag == "Player")
            {
                // Facing is judged from the sign of the player's x scale relative to which side
                // the object is on. When both x positions are equal, isFacing keeps its value from
                // the previous check.
                if (transform.position.x < taylor.transform.position.x)
                {
                    isFacing = taylor.transform.localScale.x < 0;
                }
                else if (transform.position.x > taylor.transform.position.x)
                {
                    isFacing = taylor.transform.localScale.x > 0;
                }


                if (isFacing)
                {
                    if (taylor.hit && !isAnimated)
                    {
                        isAnimated = true;
                        Debug.Log("kill fly");
                        Invoke("DoFlyKill", .5f);
                    }
                }
            }
        }

    }

    void DoFlyKill()
    {
        Instantiate(poofFX, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    void DoFly()
    {
        transform.localScale = new Vector3(1, 1, 1);
        // Both tweens start together, and the second is delayed by flyDuration so it begins
        // exactly when the first ends. With flyDuration 2, the trip to B runs 0–2 s and the trip
        // back runs 2–4 s. The second tween's OnComplete restarts DoFly, which forms the loop.
        transform.DOMove(point_B.position, flyDuration).SetEase(Ease.Linear).OnComplete(() => transform.localScale = new Vector3(-1, 1, 1));
        transform.DOMove(point_A.position, flyDuration).SetDelay(flyDuration).SetEase(Ease.Linear).OnComplete(DoFly);
    }

    void OnDestroy()
    {
        // Kills the looping tweens so their callbacks do not keep acting on the destroyed
        // transform.
        transform.DOKill();
    }
}
