/*
 * Keeps the camera trailing the followers. Each physics step it measures their bounding box span
 * and maps it to a pull-back distance. It then moves part way toward a point that far behind the
 * followers' average position, along its own forward.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameCamera : MonoBehaviour {

	public List<GameObject> followers;
	public float maxDistance = 50f;
	public float minDistance = 20f;
	public float cameraDriftLerp = 0.05f;
	public float scaleRealDistanceMin = 3f;
	public float scaleRealDistanceMax = 20f;

	void FixedUpdate () 
	{
		// Component-wise minima and maxima give the corners of the followers' box; the diagonal
		// between them is realDistance.
		Vector3 minPos = new Vector3(followers.Min(p => p.transform.position.x), followers.Min(p => p.transform.position.y), followers.Min(p => p.transform.position.z));
		Vector3 maxPos = new Vector3(followers.Max(p => p.transform.position.x), followers.Max(p => p.transform.position.y), followers.Max(p => p.transform.position.z));
		float realDistance = (minPos - maxPos).magnitude;
		// With defaults, a span of 11.5 gives InverseLerp 0.5 and distance 35; InverseLerp clamps,
		// so spans under 3 give 20 and over 20 give 50.
		float distanceClamp = Mathf.InverseLerp(scaleRealDistanceMin, scaleRealDistanceMax, realDistance);
		float distance = Mathf.Lerp(minDistance, maxDistance, distanceClamp);

		// Aggregate with no seed and Min/Max throw on an empty list, so followers needs at least
		// one entry.
		Vector3 middlePoint = (followers.Select(p => p.transform.position).Aggregate((sum, position) => sum + position))/followers.Count;
		Vector3 goalPos = middlePoint - transform.forward * distance;

		// Moves 5% of the remaining gap each step, easing in rather than snapping.
		transform.position += (goalPos - transform.position) * cameraDriftLerp;
	}
}
