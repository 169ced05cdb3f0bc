using System.Collections.Generic;
using UnityEngine;

public class RandomizeFlockPos : MonoBehaviour
{
    public List<GameObject> Flocks;
    Vector3 pos;


    float x, y, z;
    // Start is called before the first frame update
    void Start()
    {
        // Spawns one copy of each flock at a random point with x from -73 to 113, z from -57 to 72
        // and a fixed y. This object ends up at the last point.
        foreach (GameObject f in Flocks)
        {
            x = Random.Range(-73, 114);
            y = -0.24f;
            z = Random.Range(-57, 73);
            pos = new Vector3(x, y, z);
            transform.position = pos;
            Instantiate(f, pos, transform.rotation);
            Debug.Log(pos);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
