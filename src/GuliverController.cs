/*
 * Drives the player character: arrow keys or A/D and on-screen arrow buttons accelerate its
 * horizontal velocity, while physics keeps its vertical motion. Start wires keyboard, collider,
 * trigger and mouse event components to handlers that share the canMove, moving, moveAxis and
 * pushBox state, with canMove gating all input. Trigger contacts kill the player on a live laser,
 * arm teleport doors or finish the level at the exit, and these outcomes are reported through
 * LevelDone, ReloadLevel and DisableEvent. Falling below minY also requests a reload that costs a
 * life.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

public class GuliverController : MonoBehaviour
{
    private Rigidbody2D rb;

    public float accelaration = 0.1f;
    public float moveSpeed = 10f;

    public Transform LeftArrow;
    public Transform RightArrow;

    private float moveAxis = 0f;

    [ReadOnly]
    public bool moving;
    [ReadOnly]
    public bool canMove;

    public float awakeDelay = 0f;

    public float minY;

    public ParticleSystemCleaner electrocutionFX;
    public event UnityAction LevelDone;

    public event UnityAction<bool> ReloadLevel;

    public event UnityAction DisableEvent;

    private KeyboardEventSystem kBoard;

    Dictionary<KeyCode, bool> pressed = new Dictionary<KeyCode, bool>();

    Collider2D Box;

    bool pushBox = false;
    Animator thisAnim;

    private void Start()
    {

        thisAnim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();

        // Keyboard events arrive through an added component, with A and D mapped onto the arrow
        // keys; pressed is seeded only with the two arrow codes.
        kBoard = gameObject.AddComponent<KeyboardEventSystem>();

        //add keys
        kBoard.addKey(KeyCode.LeftArrow);
        kBoard.addKey(KeyCode.RightArrow);

        kBoard.addMap(KeyCode.A, KeyCode.LeftArrow);
        kBoard.addMap(KeyCode.D, KeyCode.RightArrow);

        pressed.Add(KeyCode.LeftArrow, false);
        pressed.Add(KeyCode.RightArrow, false);

        kBoard.KeyBoardEvent += KBoard_KeyBoardEvent;

        // Each line adds its own ColliderEventSystem for one event: triggers handle lasers,
        // teleports and the exit, solid collisions handle boxes.
        gameObject.AddComponent<ColliderEventSystem>().TriggerEntered += OtherTriggerEnter;
        gameObject.AddComponent<ColliderEventSystem>().TriggerExited += GuliverController_TriggerExited;

        gameObject.AddComponent<ColliderEventSystem>().ColliderEntered += BoxEnterEvent;
        gameObject.AddComponent<ColliderEventSystem>().ColliderExited += BoxExitEvent;

        if (LeftArrow != null)
            LeftArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnArrowClickEvent;

        if (RightArrow != null)
            RightArrow.gameObject.GetOrAddComponent<MouseEventSystem>().MouseEvent += OnArrowClickEvent;
    }

    private void GuliverController_TriggerExited(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Leaving a teleport hides its button, deactivates it and detaches the teleport handler,
        // so clicking the button no longer moves the player.
        if(other.tag == "teleport")
        {
            TeleportDoor teleport = other.GetComponent<TeleportDoor>();
            teleport.tpButton.GetComponent<SpriteRenderer>().DOFade(0,0.2f).SetEase(Ease.Linear);
            teleport.isActive = false;
            teleport.TeleportDelegate -= Teleport_TeleportDelegate;
        }
    }

    private void BoxExitEvent(ColliderEventSystem eventTarget, Collider2D other)
    {
        // Box stays referenced after exit; only pushBox changes, which selects the pushing
        // animation.
        if(other.tag == "box")
        {
            
            Box = other;
            pushBox = false;
        }
    }

    private void BoxEnterEvent(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "box")
        {
            Box = other;
            pushBox = true;
        }
    }

    private void OtherTriggerEnter(ColliderEventSystem eventTarget, Collider2D other)
    {
        if (other.tag == "laser")
        {
            LaserActivity laser = other.GetComponentInChildren<LaserActivity>();

            // A laser kills only while its sequence is not on child 0; LaserActivity toggles
            // between children 0 and 1.
            if (laser.CurrentChildIndex != 0)
            {
                // Death sequence: raise DisableEvent, freeze input and physics, blink every 0.2 s,
                // and spawn the electrocution effect, whose completion then requests a reload.
                if (DisableEvent != null)
                {
                    DisableEvent();
                }

                canMove = false;
                moving = false;
                rb.bodyType = RigidbodyType2D.Kinematic;
                DoAnim("gulliver_idle");
                InvokeRepeating("doBlink",0f,0.2f);
                Instantiate(electrocutionFX, transform.position, Quaternion.identity).ParticleSystemDone += EffectDone;
                Debug.Log("You die...take life!");
                // Returning here skips the teleport and exit checks for this contact.
                return;
            }
        }

        if (other.tag == "teleport")
        {
            TeleportDoor teleport = other.GetComponent<TeleportDoor>();
            teleport.tpButton.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f).SetEase(Ease.Linear);
            teleport.isActive = true;
            // The handler is added on every entry and removed again on exit.
            teleport.TeleportDelegate += Teleport_TeleportDelegate;
            moving = false;
            moveAxis = 0;
            DoAnim("gulliver_idle");
            return;
        }

        if(other.tag == "exit")
        {
            canMove = false;
            if (LevelDone != null)
            {
                LevelDone();
            }
            // The exit disables input, raises LevelDone, then deactivates the whole object.
            gameObject.SetActive(false);
        }

    }

    private void Teleport_TeleportDelegate(TeleportDoor teleport,Transform secondTeleport)
    {
        teleport.tpButton.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetEase(Ease.Linear);
        teleport.isActive = false;
        // The player fades out over 0.3 s; FadeDone then moves it to the second door's position,
        // re-enables movement and fades it back in.
        GetComponent<SpriteRenderer>().DOFade(0,0.3f).OnComplete(()=>FadeDone(secondTeleport.transform));
    }

    private void FadeDone(Transform secondTeleportPosition)
    {
        transform.position = secondTeleportPosition.position;
        canMove = true;
        GetComponent<SpriteRenderer>().DOFade(1, 0.3f);
    }

    void doBlink()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Color newColor = sr.color;

        // Alternates alpha: exactly 0.5 becomes 1, any other value becomes 0.5, e.g. 1 to 0.5 to
        // 1.
        newColor.a = newColor.a == 0.5f ? 1 : 0.5f;
        sr.color = newColor;
    }

    private void EffectDone(ParticleSystemEvent target)
    {
        // Blinking stops when the effect finishes, and ReloadLevel(false) asks for a reload
        // without a life cost, since the laser death already raised DisableEvent.
        CancelInvoke("doBlink");
        if (ReloadLevel != null)
        {
            ReloadLevel(false);
        }
    }

    private void KBoard_KeyBoardEvent(KeyboardEventType keyboardEventType, KeyCode keyCode)
    {
        // Key events are ignored while movement is disabled; releasing a key zeroes velocity at
        // once instead of waiting for the next physics step.
        if (!canMove)
            return;

        if (keyboardEventType == KeyboardEventType.DOWN)
        {
            pressed[keyCode] = true;
        }

        if (keyboardEventType == KeyboardEventType.UP)
        {
            pressed[keyCode] = false;
            rb.angularVelocity = 0;
            rb.velocity = Vector3.zero;
        }
    }

    void FixedUpdate()
    {

        // canMove is cleared before ReloadLevel(true) is raised, so the fall is reported once;
        // later steps fail the canMove check.
        if (transform.position.y <= minY && canMove)
        {
            canMove = false;
            if (ReloadLevel != null)
            {
                ReloadLevel(true);
            }
        }

        // While frozen, every step zeroes velocity and the acceleration axis, so movement always
        // restarts from rest.
        if (!canMove)
        {
            moveAxis = 0f;
            rb.angularVelocity = 0;
            rb.velocity = Vector3.zero;
            return;
        }

        // A disabled box collider ends pushing even without an exit event.
        if (Box != null && !Box.enabled)
        {
            pushBox = false;
        }

        moving = Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.LeftArrow);

        if (moving)
        {
            awakeDelay = 0f;
            // Right or D wins when both directions are held. With accelaration 0.1 and moveSpeed
            // 10, moveAxis rises 0.1 per physics step and hits the clamp of 1 after ten steps,
            // giving 10 units per second; vertical velocity is kept so gravity still applies.
            moveAxis += Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D) ? accelaration : accelaration * -1f;
            moveAxis = Mathf.Clamp(moveAxis, -1f, 1f);
            rb.velocity = new Vector2(moveAxis * moveSpeed, rb.velocity.y);
            
        }
        else
        {
            // With no key held, moveAxis drops straight to 0 and pushing ends.
            moveAxis = 0f;
            pushBox = false;
        }

        if (canMove)
        {
            DoMoveAnim();
        }
    }

    private void OnDestroy()
    {
        if (LeftArrow != null)
            LeftArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnArrowClickEvent;

        if (RightArrow != null)
            RightArrow.gameObject.GetComponent<MouseEventSystem>().MouseEvent -= OnArrowClickEvent;
    }

    /// <summary>
    /// Handler for on-screen arrows, added in Start and removed in OnDestroy.
    /// </summary>
    private void OnArrowClickEvent(GameObject target, MouseEventType type)
    {
        // Release or pointer exit stops the player the same way a key release does.
        if (type == MouseEventType.UP || type == MouseEventType.EXIT)
        {
            if (!canMove)
                return;

            moving = false;
            moveAxis = 0f;
            rb.angularVelocity = 0;
            rb.velocity = Vector3.zero;
            DoMoveAnim();
        }

        if (type == MouseEventType.DOWN || type == MouseEventType.PRESSED)
        {
            if (!canMove)
                return;

            moving = true;

            if (moving)
            {
                awakeDelay = 0f;

                // Each DOWN or PRESSED event adds one acceleration step, in the direction given by
                // the arrow object's name prefix, left or right.
                if (target.name.StartsWith("left"))
                {
                    moveAxis += accelaration * -1f;
                    moveAxis = Mathf.Clamp(moveAxis, -1f, 1f);
                    rb.velocity = new Vector2(moveAxis * moveSpeed, rb.velocity.y);
                }

                if (target.name.StartsWith("right"))
                {
                    moveAxis += accelaration;
                    moveAxis = Mathf.Clamp(moveAxis, -1f, 1f);
                    rb.velocity = new Vector2(moveAxis * moveSpeed, rb.velocity.y);
                }

            }

            DoMoveAnim();

        }


    }

    void DoMoveAnim()
    {
        if (moving)
        {
            var s = transform.localScale;
            // The sprite faces by velocity sign; zero velocity faces right.
            s.x = rb.velocity.x >= 0 ? 1 : -1;
            transform.localScale = s;
           

            if (!pushBox)
            {
                DoAnim("gulliver_running");
            }
            else
            {
                DoAnim("gulliver_impinge");
            }

        }
        else
        {
            DoAnim("gulliver_idle");
        }
    }

    void DoAnim(string animString)
    {
        thisAnim.Play(animString);
    }


}
