/*
 * Drives a bird on a NavMesh that flees from the player tagged "Doggo". Touching that player marks
 * it caught and starts a step counter. While caught, each physics step sends the agent to the
 * "LZone" point farthest from the player and plays one flutter sound. After a random 650 to 849
 * steps the bird stops and lands; entering an LZone trigger also halts the count. A ground raycast
 * sets the bird animator's Flying flag separately.
 */
using UnityEngine;
using UnityEngine.AI;

public class FlyAway : MonoBehaviour
{
    public Animator animator;
    public Animator birdAnimator;
    public Collider birdCollider;

    // Start is called before the first frame update
    void Start()
    {

        // Uses this object's NavMeshAgent when none is assigned in the Inspector.
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }

        //sets random agent speed
        agent.speed = UnityEngine.Random.Range(16, 22);
        // The int overload of Random.Range excludes its maximum, so acceleration is 8 to 11 and
        // speed 16 to 21.
        agent.acceleration = UnityEngine.Random.Range(8, 12);
        

        // Half the collider height, so IsGrounded's ray reaches 0.1 below the bottom.
        distToGround = birdCollider.GetComponent<Collider>().bounds.extents.y;

        //picks a random time for the the birds to land
        randomLandNumber = UnityEngine.Random.Range(650, 850);

        //makes the flutter sound
        flyAwaySound = GetComponent<AudioSource>();

        player = GameObject.FindGameObjectWithTag("Doggo").transform;

        navPoints = GameObject.FindGameObjectsWithTag("LZone");
    }

    public AudioClip[] flutters;

    public bool IsGrounded()
    {
        return Physics.Raycast(transform.position, Vector3.down, distToGround + 0.1f);
    }
    

    int steps = 0;

    private float distToGround;
    [HideInInspector] public bool flying;
    bool count;
    bool caught;
    bool hiding;
    bool soundplayed;
    /// <summary>
    /// Counted in physics steps; at a 0.02 s step, 650 to 849 steps is about 13 to 17 seconds.
    /// </summary>
    float randomLandNumber;

    [SerializeField] GameObject[] navPoints;
    Transform player;

    // The nav mesh agent component.
    [SerializeField] NavMeshAgent agent;

    AudioSource flyAwaySound;


    // Update is called once per frame
    void FixedUpdate()
    {
        if (caught)
        {
            RunAwayFromPlayer();
            agent.isStopped = false;

            // soundplayed is never cleared, so each bird plays its flutter only once.
            if (!soundplayed)
            {
                flyAwaySound.PlayOneShot(flutters[UnityEngine.Random.Range(0, flutters.Length)]);
                soundplayed = true;
            }
        }
        if (count)
        {
            steps += 1;
        }
        // When counting stops, steps resets to 0, so each flight starts its landing count afresh.
        if (!count)
        {
            steps = 0;
        }
        if (steps > randomLandNumber)
        {
            animator.SetBool("Flying", false);
            count = false;
            agent.isStopped = true;
            // Clearing caught ends the fleeing branch, so the agent stays stopped until touched
            // again.
            caught = false;

        }

        if (!IsGrounded())
        {
            birdAnimator.SetBool("Flying", true);
        }
        if (IsGrounded())
        {
            birdAnimator.SetBool("Flying", false);
        }



    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Doggo")
        {
            caught = true;
            animator.SetBool("Flying", true);
            count = true;
            // The agent stops on contact, but the caught branch in the next physics step restarts
            // it.
            agent.isStopped = true;

        }

        if (other.gameObject.tag == "LZone")
        {
            animator.SetBool("Flying", false);
            count = false;
        }
    }

    void RunAwayFromPlayer()
    {
        // longestDist starts at 0, so any point farther than zero wins; with no LZone objects,
        // goToPos stays at the origin. With points 5 and 12 away, the 12 one is chosen.
        float longestDist = 0;
        Vector3 goToPos = Vector3.zero;

        foreach (GameObject navPoint in navPoints)
        {
            float dist = Vector3.Distance(player.position, navPoint.transform.position);
            if (dist > longestDist)
            {
                longestDist = dist;
                goToPos = navPoint.transform.position;

            }
        }
        agent.SetDestination(goToPos);
    }
}
