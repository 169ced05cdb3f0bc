/*
 * Plays water effects while the player tagged "Doggo" is inside this trigger. Entry plays a splash
 * sound unless water2 is already playing. Each physics step inside, when playerMove.inWater is
 * true, it spawns particles under the player and plays a random splash clip if water is idle.
 */
using UnityEngine;

public class WaterSplash : MonoBehaviour
{
    public ParticleSystem waterParticles;
    Vector3 splashPoint;

    public AudioSource water;
    public AudioSource water2;

    public AudioClip[] splashes;
    public AudioClip splash;

    public PlayerMove playerMove;


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider other)
    {

        if (other.gameObject.tag == "Doggo" && !water2.isPlaying)
        {
            
            water2.PlayOneShot(splash);
        }
    }

    void OnTriggerStay(Collider other)
    {

        if (other.gameObject.tag == "Doggo")
        {
            if (playerMove.inWater)
            {
                splashPoint = other.transform.position;
                // Flattens the spawn point to world height 0, below the player's current position.
                splashPoint.y = 0;
                // A new particle instance is created on every physics step that passes the check.
                Instantiate(waterParticles, splashPoint, waterParticles.transform.rotation);

                if(!water.isPlaying){
                    water.PlayOneShot(splashes[UnityEngine.Random.Range(0, splashes.Length)]);
                }
            }

        }
    }
}
