/*
 * Controls the second character on the physics step from the axes. It moves and animates unless it
 * is stunned, BorkCollider has frozen movement, or it has been caught. Shift and T presses are
 * latched in Update and consumed in FixedUpdate to start a dash or play the grab animation.
 * PlayerHit stuns for stunTime seconds. Dash boosts speed for dashTime seconds, then runs a
 * six-second cooldown with a shown countdown. Trigger contact with "Doggo" toggles the Hit
 * animation and that object's kinematic flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class birbControls : MonoBehaviour {
	Vector3 movement;
	Rigidbody playerRigidbody;
	Animator animator;

	public ParticleSystem particles;
	public GameObject dashTrail;
	public Text dashTimerText;
	public GameObject dashIcon;

	public BorkCollider borkColliderScript;
	[HideInInspector]public bool colliding;
	[HideInInspector] public bool bork;
	/// <summary>
	/// Nothing in this class sets caught back to false, so once caught the character stops moving.
	/// </summary>
	[HideInInspector] public bool caught;

	bool isStun;

	public float moveSpeed = 10f;
	public float rotationSpeed = 10f;

	Vector3 lastPos;

	public float stunTime = 3f;

	public float dashTime = 3f;
	/// <summary>
	/// Starts at 6, falls only during cooldown, and is reset to 6 when cooldown ends.
	/// </summary>
	float dashTimer = 6;

	float borkTimer = 3f;

	bool dashing, cooldown;
	// Presses seen in Update, kept until the next physics step reads them.
	bool dashPressed, grabPressed;

	void Awake () {
		playerRigidbody = GetComponent<Rigidbody> ();
		animator = GetComponent <Animator>();
		dashTrail.SetActive (false);
		dashTimerText.gameObject.SetActive (false);
	}

	void Update () {
		// Latched with |= so a press in any frame between physics steps reaches FixedUpdate.
		dashPressed |= Input.GetKeyDown (KeyCode.LeftShift);
		grabPressed |= Input.GetKeyDown (KeyCode.T);
	}

	void FixedUpdate () {
		float h = Input.GetAxis ("Horizontal");
		float v = Input.GetAxis ("Vertical");
		
		if (!bork && borkColliderScript.movement && !caught) {
			
			Move (h, v);
			Animate (h, v);

		}


		dashTimerText.text = Mathf.Round(dashTimer) +"";
		if (dashPressed && !dashing && !cooldown) {
			StartCoroutine (Dash ());
		}
		if (grabPressed && !dashing) {
		 animator.Play("Grab");
		}
		// Cleared after use so each press acts in one step only.
		dashPressed = grabPressed = false;

		dashCountDown ();
	}

	
	public void PlayerHit () {
	
		
		// Returns early so hits during a stun do not start overlapping stun coroutines.
		if (isStun) {
			return;
		}
		isStun = true;
		bork = true;
		animator.SetBool("Stunned",true);
		StartCoroutine (WaitForStunToEnd ());
	}
	IEnumerator WaitForStunToEnd()
	{
		yield return new WaitForSeconds(stunTime);
		animator.SetBool("Stunned",false);
		isStun =false;
		bork = false;
	}

	IEnumerator Dash () {
		dashIcon.SetActive (false);
		dashTrail.SetActive (true);
		animator.speed = 2;
		// After the dash, moveSpeed becomes 20 rather than its old value: with the default 10 the
		// first dash runs at 15, later ones at 30.
		moveSpeed = moveSpeed * 1.5f;
		dashing = true;
		yield return new WaitForSeconds (dashTime);
		animator.speed = 1;
		dashing = false;
		dashTimerText.gameObject.SetActive (true);
		cooldown = true;
		dashTrail.SetActive (false);
		moveSpeed = 20;
		yield return new WaitForSeconds (6);
		cooldown = false;
		dashTimerText.gameObject.SetActive (false);
		dashTimer =6;
		dashIcon.SetActive (true);
	}

	void dashCountDown () {
		if (cooldown && dashTimer >0) {
			dashTimer -= Time.deltaTime;
		}
	}	

	void Move(float h, float v){

		// Adds the normalized input direction to forward, turning the heading toward the input
		// over several steps; with no input the added vector is zero.
		transform.forward += Vector3.Normalize(new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical")));

        movement.Set(h, 0f, v);
		movement = movement.normalized * moveSpeed * Time.deltaTime;

        playerRigidbody.MovePosition(transform.position + movement);

    }

	public void Bork () {
		animator.Play ("Bork");
	} 

	public void Caught(){
		caught = true;
		animator.SetTrigger ("Caught");
	}
	void Animate(float h, float v)
	{
		bool running = h != 0f || v != 0f;
        animator.SetBool("IsWalking", running);
		animator.SetFloat("Forward", (h * h) + (v * v));

		if (running) {
			particles.Play ();
		} else {
			particles.Stop ();
		}

    }

	void OnTriggerEnter(Collider other) {

		if (other.gameObject.tag == "Doggo") {
			animator.SetBool ("Hit", true);
			// The other player's Rigidbody is dynamic while touching and turns kinematic again in
			// OnTriggerExit.
			other.gameObject.GetComponent<Rigidbody>().isKinematic = false;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject.tag == "Doggo") {
			animator.SetBool ("Hit", false);
			other.gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	void OnCollisionEnter (Collision other) {
		// Any collision switches this character's own Rigidbody to dynamic.
		gameObject.GetComponent<Rigidbody> ().isKinematic = false;
	}
}
