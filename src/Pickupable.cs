using UnityEngine;

public class Pickupable : MonoBehaviour {
    public Animator anim;
 

   
    bool holding;
    bool colliding;
    public GameObject hand;
    public float objectDist = 1.2f;
    // Start is called before the first frame update
    void Start() {
		
    }
    /// <summary>
    /// GetKeyDown is true only in the frame of the press, so Pickup is polled every frame.
    /// </summary>
    void Update() {
        Pickup();
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Blep")
        {
            colliding = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Blep")
        {
            colliding = false;
        }
    }


	public void Pickup () 
	{
		if (Input.GetKeyDown(KeyCode.U))
		{
            if (!holding)
            {
                if (colliding)
                {
                    gameObject.transform.parent = hand.transform;
                    // Kinematic and collider off, so physics neither pulls the held object away
                    // from the hand nor lets it push things.
                    gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    gameObject.GetComponent<Collider>().enabled = false;
                    // Sits objectDist along the hand's local forward axis.
                    gameObject.transform.localPosition = new Vector3(0f, 0f, objectDist);
                    holding = true;
                }
            } 
		}
        if (Input.GetKeyDown(KeyCode.I))
        {
            if (holding)
            {
                gameObject.transform.parent = null;
                gameObject.GetComponent<Rigidbody>().isKinematic = false;
                // The object keeps its world rotation after unparenting, so the impulse of 80 goes
                // along the direction it faced in the hand.
                gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * 80, ForceMode.Impulse);
                gameObject.GetComponent<Collider>().enabled = true;
                holding = false;
            }
        }
    }
}
