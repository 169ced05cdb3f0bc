using UnityEngine;

public class Grabbed : MonoBehaviour
{
    int counter = 0;
    public ParticleSystem particles;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Counts only if K goes down in the same frame the dog's contact begins. A held K or an
    /// ongoing contact does not count.
    /// </summary>
    void OnCollisionEnter(Collision other)
    {
        if (Input.GetKeyDown(KeyCode.K))
        {
            if (other.gameObject.tag == "Doggo")
            {
                particles.Play();
                counter++;
                Debug.Log("Grabbed the leash "+ counter +" times");

            }
        }
    }
}
