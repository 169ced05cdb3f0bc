/*
 * Runs a bark attack for one of two players, chosen by the doggo1 and doggo2 flags. Update watches
 * that player's bark key (joystick button 12 for doggo1, P for doggo2). When no bark is active, it
 * freezes movement and starts Bork, which plays the bark animation, spawns particles, restores
 * movement after half a second and shows a countdown for borkTime seconds. While the bark key is
 * held, OnTriggerStay stuns the other player inside this trigger. A grab input on a "Grabbable"
 * object marks the controls as caught.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BorkCollider : MonoBehaviour
{

    /// <summary>
    /// Each flag uses both references: doggo1 barks through dogControls1 and hits or catches
    /// through dogControls, and doggo2 does the reverse.
    /// </summary>
    public birbControls dogControls;
    public birbControls1 dogControls1;
    public GameObject particles;
    public GameObject borkIcon;
    public Text borkTimerText;
    public bool doggo1, doggo2;
    public float borkTime = 3f;

    /// <summary>
    /// Shown rounded in borkTimerText; it only falls while borking and is set back to 3 when Bork
    /// ends, whatever borkTime is.
    /// </summary>
    float borkTimer = 3f;
    /// <summary>
    /// True from the particle spawn until the cooldown ends, so a second press cannot start another
    /// Bork.
    /// </summary>
    [HideInInspector] public bool borking;
    /// <summary>
    /// False from the key press until half a second into Bork; birbControls skips Move while it is
    /// false.
    /// </summary>
    [HideInInspector] public bool movement = true;
    /// <summary>
    /// T's release, seen in Update, held until the next physics step, whose trigger checks read it.
    /// </summary>
    bool grabReleased, grabReleasedThisStep;

    // Start is called before the first frame update
    void Start ()
    {
        borkTimerText.gameObject.SetActive (false);
    }

    // Update is called once per frame
    void Update ()
    {

        if (Input.GetKey (KeyCode.JoystickButton12))
        {
            Debug.Log ("fire");
        }

        // Uses |= so a release seen in any frame before the next physics step is kept, even if
        // several frames pass between steps.
        grabReleased |= Input.GetKeyUp (KeyCode.T);
        // Mathf.Round turns 2.4 into "2" and 2.6 into "3".
        borkTimerText.text = Mathf.Round (borkTimer) + "";
        //doggo2 scripts
        if (doggo2)
        {
            if (!borking && Input.GetKeyDown (KeyCode.P))
            {
                movement = false;
                StartCoroutine (Bork ());
            }
        }

        //doggo1 scripts
        if (doggo1)
        {
            if (!borking && Input.GetKeyDown (KeyCode.JoystickButton12))
            {
                movement = false;
                StartCoroutine (Bork ());
            }
        }
        borkCountDown ();
    }

    void FixedUpdate ()
    {
        // FixedUpdate runs before the physics step's trigger callbacks, so OnTriggerStay sees the
        // release in exactly one step, after which it is cleared.
        grabReleasedThisStep = grabReleased;
        grabReleased = false;
    }

    void borkCountDown ()
    {
        if (borking && borkTimer > 0)
        {
            borkTimer -= Time.deltaTime;
        }


    }

    /// <summary>
    /// Timeline: at 0 the bark animation, particles and borking flag start; at 0.5 s movement
    /// returns and the countdown shows; at 0.5 s plus borkTime the countdown hides, resets to 3 and
    /// the icon reappears.
    /// </summary>
    IEnumerator Bork ()
    {
        borkIcon.SetActive (false);
        if (doggo1)
        {
            dogControls1.Bork ();

        }
        if (doggo2)
        {
            dogControls.Bork ();
        }
        borkIcon.SetActive (false);
        Instantiate (particles, transform.position, transform.rotation);
        borking = true;
        yield return new WaitForSeconds (0.5f);
        movement = true;
        borkTimerText.gameObject.SetActive (true);
        yield return new WaitForSeconds (borkTime);
        borkTimerText.gameObject.SetActive (false);
        borkTimer = 3f;
        borking = false;
        borkIcon.SetActive (true);
    }

    /// <summary>
    /// Called every physics step for each overlapping collider; hits use GetKey, so holding the key
    /// calls PlayerHit again each step, which birbControls ignores while already stunned.
    /// </summary>
    void OnTriggerStay (Collider other)
    {
        //Doggo1 bork.
        if (doggo1)
        {

            if (Input.GetKey (KeyCode.JoystickButton12))
            {
                if (other.gameObject.tag == "Doggo1")
                {
                    dogControls.PlayerHit ();
                    Debug.Log ("borked");
                }
            }




            // Fires every step while button 14 is held and a "Grabbable" collider overlaps, unlike
            // the one-step T release used by doggo2.
            if (other.gameObject.tag == "Grabbable")
            {
                if (Input.GetKey (KeyCode.JoystickButton14))
                {
                    dogControls.caught = true;
                    dogControls.Caught ();
                    Debug.Log ("caught");
                }
            }
        }
        //Doggo2 bork.
        if (doggo2)
        {

            if (Input.GetKey (KeyCode.P))
            {
                if (other.gameObject.tag == "Doggo")
                {
                    dogControls1.PlayerHit ();
                    Debug.Log ("borked");
                }
            }

            if (other.gameObject.tag == "Grabbable")
            {
                // True in the one physics step after T is released.
                if (grabReleasedThisStep)
                {
                    dogControls1.caught = true;
                    dogControls1.Caught ();
                    Debug.Log ("caught");
                }
            }
        }
    }

}
