/*
 * Drives a joystick-controlled player character with a kinematic rigidbody. Update latches the
 * dash and grab button presses. FixedUpdate then reads the movement axes, moves and animates the
 * body unless it is blocked, starts a dash or the Grab animation, clears the latches and ticks the
 * dash cooldown. The Dash coroutine runs a boosted phase and then a six-second cooldown, counted
 * in dashTimer and shown as text. Trigger contacts with objects tagged Doggo or Wall switch
 * rigidbodies between kinematic and physics-driven.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class birbControls1 : MonoBehaviour {
    public float moveSpeed = 10f;
    public float rotationSpeed = 10f;


    public float stunTime = 3f;
    public float dashTime = 3f;
    /// <summary>
    /// Seconds left of the six-second cooldown, shown in dashTimerText; it only decreases while
    /// cooldown is set and is reset to 6 when the cooldown ends.
    /// </summary>
    private float dashTimer = 6f;
    private float borkTimer = 3f;

    public ParticleSystem particles;
    public GameObject dashTrail;

    public Text dashTimerText;
    public GameObject dashIcon;

    public BorkCollider borkColliderScript;

    private Vector3 movement;
    private Rigidbody playerRigidbody;

    private Animator animator;
    [HideInInspector]
    public bool colliding;

    private bool isStun;

    /// <summary>
    /// While true, FixedUpdate skips Move and Animate; PlayerHit sets it and WaitForStunToEnd
    /// clears it.
    /// </summary>
    [HideInInspector]
    public bool bork;

    [HideInInspector]
    public bool caught;

    /// <summary>
    /// dashing blocks both a new dash and the Grab animation, while cooldown blocks only a new
    /// dash.
    /// </summary>
    private bool dashing;
    private bool cooldown;
    // Presses seen in Update, kept until the next physics step reads them.
    private bool dashPressed, grabPressed;

    Vector3 lastPos;

    private void Awake() {
        playerRigidbody = GetComponent<Rigidbody>();
        // Kinematic so that MovePosition moves the body; the Wall trigger handlers switch physics
        // on and off.
        playerRigidbody.isKinematic = true;
        animator = GetComponent<Animator>();
        dashTrail.SetActive(false);
        dashTimerText.gameObject.SetActive(false);
    }
    private void Update() {
        // GetKeyDown is true only in the rendered frame of the press, which may have no physics
        // step, so OR-ing keeps the press.
        dashPressed |= Input.GetKeyDown(KeyCode.JoystickButton10);
        grabPressed |= Input.GetKeyDown(KeyCode.JoystickButton14);
    }
    private void FixedUpdate() {
        float h = Input.GetAxis("Horizontal1");
        float v = Input.GetAxis("Vertical1");

        if (!bork && borkColliderScript.movement && !caught) {
            Move(h, v);
            Animate(h, v);
        }
        // Rounded to whole seconds, so 4.6 shows as "5"; the text updates even while it is hidden.
        dashTimerText.text = Mathf.Round(dashTimer) + "";

        if (dashPressed && !dashing && !cooldown) {
            StartCoroutine(Dash());
        }
        if (grabPressed && !dashing) {
            animator.Play("Grab");
        }
        // Cleared after both checks, so each press acts on one physics step only.
        dashPressed = grabPressed = false;
        dashCountDown();
    }

    public void PlayerHit() {
        // Hits during a stun are ignored, so only one WaitForStunToEnd runs at a time.
        if (isStun) {
            return;
        }
        isStun = true;
        bork = true;
        animator.SetBool("Stunned", true);
        StartCoroutine(WaitForStunToEnd());

    }
    IEnumerator WaitForStunToEnd() {
        Debug.Log("stunned");
        yield return new WaitForSeconds(stunTime);
        animator.SetBool("Stunned", false);
        isStun = false;
        bork = false;
    }

    /// <summary>
    /// With dashTime 3, the dash lasts 3 seconds and the next dash becomes possible 9 seconds after
    /// the start.
    /// </summary>
    IEnumerator Dash() {
        dashIcon.SetActive(false);
        dashTrail.SetActive(true);
        animator.speed = 2;
        moveSpeed *= 1.5f;
        dashing = true;
        yield return new WaitForSeconds(dashTime);
        animator.speed = 1;
        dashing = false;
        dashTimerText.gameObject.SetActive(true);
        cooldown = true;

        dashTrail.SetActive(false);
        moveSpeed = 20;
        yield return new WaitForSeconds(6);
        cooldown = false;
        dashTimerText.gameObject.SetActive(false);
        dashTimer = 6;
        dashIcon.SetActive(true);

    }

    private void dashCountDown() {
        // Inside FixedUpdate, Time.deltaTime is the fixed step; at 0.02 it takes 300 steps to
        // drain 6. The value may end slightly below zero.
        if (cooldown && dashTimer > 0) {
            dashTimer -= Time.deltaTime;
        }
    }
    private void Move(float h, float v) {
        transform.forward +=
            Vector3.Normalize(new Vector3(Input.GetAxis("Horizontal1"), 0, Input.GetAxis("Vertical1")));

        movement.Set(h, 0f, v);

        // Normalising keeps diagonal input from moving faster; at speed 10 and a 0.02 step, each
        // step moves 0.2 units.
        movement = movement.normalized * moveSpeed * Time.deltaTime;
        playerRigidbody.MovePosition(transform.position + movement);
    }

    public void Bork() {
        animator.Play("Bork");
    }

    public void Caught() {
        if (caught = true) {
            animator.SetTrigger("Caught");
        }
    }


    void Animate(float h, float v) {

        bool walking = h != 0f || v != 0f;
        animator.SetBool("IsWalking", walking);
        // Squared stick magnitude: about 1 at full push on one axis and up to 2 at a full
        // diagonal.
        animator.SetFloat("Forward", h * h + v * v);
        if (walking) {
            particles.Play();
        } else {
            particles.Stop();
        }
    }


    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Doggo") {
            animator.SetBool("Hit", true);
            // The dog's body takes part in physics only while the trigger overlaps; OnTriggerExit
            // sets it back.
            other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
        }
        if (other.gameObject.tag == "Wall") {
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            //  player isn't kinematic so it can bump into the wall

        }
    }
    void OnTriggerExit(Collider other) {
        if (other.gameObject.tag == "Doggo") {
            animator.SetBool("Hit", false);
            other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            //  stop hitting dog, so make him kinematic again
        }
        if (other.gameObject.tag == "Wall") {
            gameObject.GetComponent<Rigidbody>().isKinematic = true;
            //  no longer bumping into wall, so player needs to be kinematic again
        }
    }
}
