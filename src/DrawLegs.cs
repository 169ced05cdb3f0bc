/*
 * Draws a leg as a three-point line from origin through knee to destination, refreshing every
 * frame so the line follows the moving transforms.
 */
using UnityEngine;

public class DrawLegs : MonoBehaviour {
    public LineRenderer lineRenderer;
    float dist;
    public Transform origin;
    public Transform knee;
    public Transform destination;

	public Vector3[] LineArray;

	// Use this for initialization
	void Start () {
		// Replaces any Inspector-assigned renderer with the one on this object and sets three
		// vertices.
		lineRenderer = gameObject.GetComponent<LineRenderer> ();
		lineRenderer.SetPosition (0, origin.position);
		lineRenderer.SetVertexCount (3);
	}
	
	// Update is called once per frame
	void Update () {

		// A new three-element array each frame, filled in order origin, knee, destination.
		LineArray = new Vector3[3];

		LineArray [0] = origin.position;
		LineArray [1] = knee.position;
		LineArray [2] = destination.position;

		for (int i = 0; i < LineArray.Length; i++) {
			lineRenderer.SetPosition (i, LineArray[i]);
		}
		//keeps at first point
		lineRenderer.SetPosition (0, origin.position);

    }
}
