/*
 * Destroys its own GameObject once lifetime seconds have passed after Start.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public float lifetime;

    void Start()
    {
        Destroy(gameObject, lifetime);
    }

}
