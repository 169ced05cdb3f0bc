using UnityEngine;

public class NextLevel : MonoBehaviour
{

    public Animator UIAnim;
    public GameObject Doggo;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Fires once. Disabling this script stops later presses from retriggering the animation.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return) || Input.GetMouseButtonDown(0))
        {
            UIAnim.SetTrigger("NextLevel");
            Doggo.GetComponent<PlayerMove>().enabled = true;
            enabled = false;
        }
    }
}
