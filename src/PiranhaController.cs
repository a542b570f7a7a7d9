/*
 * Loops a jump. The object shows child 0 and rises to local y 5 over moveTime with an expo ease.
 * At the top it switches to child 1 and falls linearly to y -7 in half that time, then starts
 * again. A trigger listener spawns a splash only while child 1 (the falling frame) is shown and a
 * "wather"-tagged collider is entered.
 */
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using DG.Tweening;

public class PiranhaController : MonoBehaviour
{
    public float moveTime;
    ObjectSequence Target;
    public ParticleSystemCleaner WatherFX;

    // Use this for initialization
    void Start()
    {
        Target = GetComponent<ObjectSequence>();
        DoAnim();
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += WaterSplashEvent;
    }

    void WaterSplashEvent(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "wather" && Target.CurrentChildIndex == 1)
        {
            // The splash sits 0.35 above the water collider's position. The two-argument Vector3
            // leaves z at 0.
            Vector3 pos = new Vector3(other.transform.position.x, other.transform.position.y + .35f);
            Instantiate(WatherFX, pos, Quaternion.identity);
        }
    }

    private void DoAnim()
    {
        Target.setCurrentChildIndex(0);
        transform.DOLocalMoveY(5, moveTime).SetEase(Ease.InOutExpo).OnComplete(() => Target.setCurrentChildIndex(1));
        // The delay equals moveTime, so the fall starts as the rise ends. With moveTime 2, the
        // rise takes 0–2 s and the fall 2–3 s, and then DoAnim repeats.
        transform.DOLocalMoveY(-7, moveTime / 2).SetEase(Ease.Linear).OnComplete(DoAnim).SetDelay(moveTime);
    }

    void OnDestroy()
    {
        transform.DOKill();
    }
}
