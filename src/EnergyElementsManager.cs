/*
 * Keeps life and energy bars and a row of magnet slots in step with a flying character's hit and
 * shoot events. A shot spends energy and raises Shoot(true) while energy remains. At zero energy
 * it raises Shoot(false) and stops firing until Update sees energy again. A laser hit lowers life,
 * an energy pickup flies to the bar and refills it, and a magnet pickup flies into a free slot.
 * Clicking a filled slot raises MagnetClickDelegate and empties one slot. When life reaches zero,
 * movement stops, all tweens are killed and GameBad is raised.
 */
using UnityEngine;
using System.Collections.Generic;
using EduUtils.Events;
using DG.Tweening;

public class EnergyElementsManager : MonoBehaviour {

    public PatrocleFlyController Patrocle;
    public Transform[] Magnets;
    public ScalingBar LifeBar;
    public ScalingBar EnergyBar;

    public float lifeDecreaseIndex;
    public float energyDecreaseIndex;
    public float energyIncreaseIndex;

    private float startLifeBarIndex;
    private float startEnergyBarIndex;
    public bool canClick = true;
    /// <summary>
    /// Slots reserved by a magnet still flying toward them, so two quick pickups never target the
    /// same empty slot.
    /// </summary>
    private List<Transform> fillingMagnets = new List<Transform>();

    void Start()
    {

        Patrocle.HitDone += HitActionEvent;
        Patrocle.ShootDone += Patrocle_ShootDone;

        // The starting values are captured so that Init can restore both bars.
        startEnergyBarIndex = EnergyBar.precentage;
        startLifeBarIndex = LifeBar.precentage;

        foreach (Transform magnet in Magnets)
        {
            magnet.gameObject.AddComponent<MouseEventSystem>().MouseEvent += OnMagnetClick;
        }

    }

    void Patrocle_ShootDone()
    {

        if (EnergyBar.precentage <= 0)
        {

            if (Shoot != null)
                Shoot(false);

            Patrocle.canTrow = false;
            Patrocle.stopFire = true;


        }
        else if (Patrocle.canTrow)
        {

            if (Shoot != null)
                Shoot(true);

            // Energy is spent only when the character is allowed to throw.
            EnergyBar.precentage -= energyDecreaseIndex;
        }

        
    }

    void Update()
    {
        
        // Checked every frame, so firing resumes as soon as an energy pickup lands after the bar
        // hit zero.
        if (EnergyBar.precentage > 0)
        {
            Patrocle.stopFire = false;
        }
    }

    public void Init()
    {
        LifeBar.precentage = startLifeBarIndex;
        EnergyBar.precentage = startEnergyBarIndex;
        Patrocle.Mover.canMove = true;
        Patrocle.isImune = false;
        Patrocle.stopFire = false;

        foreach (Transform magnet in Magnets)
        {
            magnet.gameObject.SetActive(false);

        }
        fillingMagnets.Clear();


    }

    void OnMagnetClick(GameObject target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK && canClick && Patrocle.Mover.canMove)
        {
            // Clicks on empty slots are ignored.
            if (!target.activeSelf)
                return;

            // The slot emptied is the highest-index filled one, not the clicked one. For example,
            // with slots 0 to 2 filled, clicking slot 0 empties slot 2.
            Transform magnet = GetLastMagnet();
            if (MagnetClickDelegate != null)
                MagnetClickDelegate();
            magnet.gameObject.SetActive(false);
           
        }
    }

    Transform GetLastMagnet()
    {
        Transform fullMagnet = null;
        // Scans from the end; the result is null only if no slot is active, which the check above
        // rules out for a click.
        for (int i = Magnets.Length - 1; i >= 0; i--)
        {
            if (Magnets[i].gameObject.activeSelf)
            {
                fullMagnet = Magnets[i];
                break;
            }
        }
        return fullMagnet;
    }


    void HitActionEvent(string tag, Transform target)
    {
        if (tag == "laser")
        {
            if (TakeLifeEvent != null)
                TakeLifeEvent();

            Debug.Log("bad!");
            LifeBar.precentage -= lifeDecreaseIndex;
        }
        if (tag == "energy")
        {
            target.DOMove(EnergyBar.transform.position, 0.5f).SetEase(Ease.Linear);
            // The energy bar rises only when the shrink finishes, at the same moment the pickup is
            // destroyed.
            target.transform.DOScale(0, 0.5f).SetEase(Ease.Linear).OnComplete(() => { EnergyBar.precentage += energyIncreaseIndex; Destroy(target.gameObject); });
            Patrocle.canTrow = true;
            Patrocle.stopFire = false;
        }

        if (tag == "magnet")
        {
            // With every slot full or claimed by a magnet in flight, a picked up magnet is just destroyed.
            if (!HasPlace())
            {
                Destroy(target.gameObject);
                return;
            }
            for (int i = 0; i < Magnets.Length; i++)
            {
                if (!Magnets[i].gameObject.activeSelf && !fillingMagnets.Contains(Magnets[i]))
                {

                    // The lambda runs after the tween ends, so it needs this per-iteration copy of
                    // the slot index.
                    int index = i;
                    fillingMagnets.Add(Magnets[index]);
                    target.DOMove(Magnets[i].position, 0.5f).SetEase(Ease.Linear).OnComplete(
                        () => { Magnets[index].gameObject.SetActive(true); fillingMagnets.Remove(Magnets[index]); Destroy(target.gameObject); }
                     );


                    break;
                }
            }
        }

        // Checked after every hit, whatever its tag.
        if (LifeBar.precentage <= 0)
        {
            Patrocle.Mover.canMove = false;
            Patrocle.CancelInvoke("doBlink");
            Patrocle.isImune = true;
            // Stops every running tween, so pickups still in flight halt where they are.
            DOTween.KillAll();
            if (GameBad != null)
                GameBad();
        }
    }

    /// <summary>
    /// Uses the same free-slot test as the filling loop, so a true result guarantees that loop
    /// finds a slot.
    /// </summary>
    bool HasPlace()
    {
        for (int i = 0; i < Magnets.Length; i++)
        {
            if (!Magnets[i].gameObject.activeSelf && !fillingMagnets.Contains(Magnets[i]))
            {
                return true;
            }
        }
        return false;
    }

    public event UnityEngine.Events.UnityAction MagnetClickDelegate;

    public event UnityEngine.Events.UnityAction GameBad;

    public event UnityEngine.Events.UnityAction<bool> Shoot;

    public event UnityEngine.Events.UnityAction TakeLifeEvent;
}
