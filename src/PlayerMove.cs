/*
 * Moves the dog player from the Horizontal and Vertical axes each frame, turning it to face its
 * travel direction. It also drives walk animation, footstep sounds, a bark on Space release and a
 * Shift sprint. Sprint sets speed to 24 and shows two trails; release sets 15, shrinks the trail
 * time frame by frame, and DashTrail hides the trails 0.2 seconds later. inWater is set both by
 * movement and by "Water" collisions and is read by WaterSplash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMove : MonoBehaviour
{

    Vector3 movement;
    Rigidbody playerRigidbody;
    private float distToGround;
    public Animator animator;
    public Animator tailAnimator;
    public ParticleSystem cloudparticles;

    public AudioSource bark;
    public AudioClip[] barksounds;

    public AudioSource dogSteps;
    public AudioClip[] dogWalking;

    public AudioSource dogRunning;
    public AudioClip[] dogWalkingSteps;
    public GameObject[] renderers;

    /// <summary>
    /// The Inspector value holds only until the first Shift press or release sets 24 or 15.
    /// </summary>
    public float moveSpeed;

    [HideInInspector] public bool jumping;
    [HideInInspector] public bool inWater;

    float trailTime;
    bool timerStarted;




    void Start()
    {
        playerRigidbody = GetComponent<Rigidbody>();
        distToGround = GetComponent<Collider>().bounds.extents.y;
    }
    public bool IsGrounded()
    {
        return Physics.Raycast(transform.position, Vector3.down, distToGround + 0.1f);
    }

    void Update()
    {
        //joystick movement
        float h = Input.GetAxis("Horizontal");//h stands for horizontal
        float v = Input.GetAxis("Vertical");//v stands for vertical

        Move(h, v);
        Animate(h, v);

        //plays bark anim
        if (Input.GetKeyUp(KeyCode.Space))
        {
            animator.Play("DogBark");

            // The int Range excludes its maximum, so every clip index can be picked.
            bark.clip = barksounds[UnityEngine.Random.Range(0, barksounds.Length)];
            bark.Play();

        }

        //PC Keyboard sprint
        if(Input.GetKeyDown(KeyCode.LeftShift) || Input.GetKeyDown(KeyCode.RightShift)){
            moveSpeed = 24;
            animator.speed = 1.2f;
            dogSteps.volume = 0.9f;
            // While timerStarted is false, trailTime is held at 0.18 each frame, so the sprint
            // trail stays full.
            timerStarted = false;
            // Drops a DashTrail still waiting from the last release, so it can't switch these trails off.
            StopAllCoroutines();
            renderers [0].GetComponent<TrailRenderer>().enabled = true;
            renderers [1].GetComponent<TrailRenderer>().enabled = true;
        }

        if(Input.GetKeyUp(KeyCode.LeftShift) || Input.GetKeyUp(KeyCode.RightShift)){
            moveSpeed = 15;
            animator.speed = 1f;
            dogSteps.volume = 0.7f;
            StartCoroutine(DashTrail ());
        }

        // Set before trailTime is updated below, so the renderers get the previous frame's value.
        renderers [0].GetComponent<TrailRenderer>().time = trailTime;
        renderers [1].GetComponent<TrailRenderer>().time = trailTime;
        if (timerStarted)
        {
            // Shrinks 0.01 per frame, not per second: from 0.18 it reaches 0 after 18 frames, then
            // the clamp below holds it there.
            trailTime = trailTime-0.01f;
        }

        if (!timerStarted)
        {
            trailTime = 0.18f;
        }
        if (trailTime <= 0)
        {
            trailTime = 0;
        }

    }

    IEnumerator DashTrail () {
       
        timerStarted = true;
        yield return new WaitForSeconds (0.2f);
        renderers [0].GetComponent<TrailRenderer>().enabled = false;
        renderers [1].GetComponent<TrailRenderer>().enabled = false;

    }

    void Move(float h, float v)
    {
        movement.Set(h, 0f, v);
        // Normalizing gives full speed for any stick tilt and stops diagonals from being faster.
        movement = movement.normalized * moveSpeed * Time.deltaTime;

        if (movement != Vector3.zero)
        {
            // Skipped for zero movement, where LookRotation has no direction and the dog keeps its
            // heading.
            transform.rotation = Quaternion.LookRotation(movement);
        }
        playerRigidbody.MovePosition(transform.position + movement);

    }
    void Animate(float h, float v)
    {
        bool running = h != 0f || v != 0f;
        if (running == true)
        {
            // Here inWater follows input, true while moving and false when still; the Water
            // collision handlers also write it.
            inWater = true;

            tailAnimator.SetBool("Running", true);


            // The isPlaying checks keep each source to one clip at a time.
            if (!dogSteps.isPlaying)
            {
                dogSteps.PlayOneShot(dogWalking[UnityEngine.Random.Range(0, dogWalking.Length)]);
            }


            if (!dogRunning.isPlaying)
            {
                dogRunning.PlayOneShot(dogWalkingSteps[UnityEngine.Random.Range(0, dogWalkingSteps.Length)]);
            }


            
        }
        else
        {
            inWater = false;
            tailAnimator.SetBool("Running", false);
        }
        animator.SetBool("IsWalking", running);
        // Squared input length: 1 for full forward, 2 for a full diagonal.
        animator.SetFloat("Forward", (h * h) + (v * v));
    }
    private void OnCollisionStay(Collision other)
    {

        if (other.gameObject.tag == "Water")
        {            
            inWater = true;
        }


    }

    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.tag == "Water")
        {
            inWater = false;
        }
    }
}
