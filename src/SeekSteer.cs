/*
 * Steers a NavMeshAgent through the transforms under Ways, from startPoint up to EndPoint, while
 * driving is set, then switches the agent off.
 */
using UnityEngine;

public class SeekSteer : MonoBehaviour {
	[Range(5,30)]
	public float Range = 5f;

	[Range(0,100)]
	public float speed = 1f;

	public Transform Ways;
	Transform[] wayPoints;
	public int startPoint;
	public int NextWayPoint;
	public int NumberFromEndPoint;
	public int EndPoint;

	Transform TargetWayPoint;
	Rigidbody body;
	Transform myTransform;
	NavMeshAgent agent;

	public bool driving;

	public void Start () {
		agent = this.gameObject.GetComponent<NavMeshAgent> ();
		// Targeting its own position holds the agent still until FixedUpdate gives it a waypoint.
		agent.SetDestination(this.transform.position);
		agent.stoppingDistance = Range;
		agent.speed = speed;
		if (Ways != null){
		// The array includes Ways' own transform, at index 0.
		wayPoints = Ways.gameObject.GetComponentsInChildren<Transform> ();
		// E.g. 6 transforms with NumberFromEndPoint 1 give EndPoint 4, clamped below to
		// startPoint.
		EndPoint = wayPoints.Length - 1 - NumberFromEndPoint;
		TargetWayPoint = wayPoints[startPoint];
		NextWayPoint = startPoint+1;
		NextWayPoint = Mathf.Clamp(NextWayPoint, 0, wayPoints.Length-1);
		EndPoint = Mathf.Clamp (EndPoint, startPoint, wayPoints.Length-1);
		}
		body = this.gameObject.GetComponent<Rigidbody>();
		myTransform = transform;
	}

	public void FixedUpdate(){
		if (Ways != null) {
			if (NextWayPoint <= EndPoint) {

				// Range is also the agent's stopping distance, so the waypoint advances as the
				// agent settles near it.
				if (Vector3.Distance (myTransform.position, wayPoints [NextWayPoint].position) <= Range) {
					NextWayPoint++;
				}


				if (driving == true && NextWayPoint <= EndPoint) {
					NextWayPoint = Mathf.Clamp (NextWayPoint, 0, EndPoint);
					agent.SetDestination (wayPoints [NextWayPoint].position);
				} 
				else {
					{
						driving = false;
						agent.enabled = false;
					}
				}
			}
		}
	}
}
