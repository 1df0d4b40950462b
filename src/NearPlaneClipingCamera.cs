/*
 * Each physics step, casts rays toward HeadPlayer to move the near clip plane past whatever lies
 * in between, keeping it within 0 to 7.
 */
using UnityEngine;

public class NearPlaneClipingCamera : MonoBehaviour {
	public GameObject HeadPlayer;
	Vector3 startRay;
	Vector3 startPos;
	Camera cam;

	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
	}
	
	void FixedUpdate () {
		startPos = cam.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2));
		startRay = cam.ScreenToWorldPoint(new Vector3(Screen.width/2, Screen.height/2, cam.nearClipPlane));
		Ray distRay = new Ray(startRay, HeadPlayer.transform.position - startPos);
		Ray distPos = new Ray(startPos, HeadPlayer.transform.position - startPos);
		RaycastHit hit;
		// From the camera: any hit resets the view to 50, and a player hit also resets the near
		// plane to 0.3; the near-plane ray below can then push it out again in the same step.
		if (Physics.Raycast(distPos, out hit, Vector3.Distance(startPos, HeadPlayer.transform.position)))
		{
			if (hit.collider.tag == "Player"){
				cam.nearClipPlane = 0.3f;
			}
			cam.fieldOfView = 50f;
			cam.nearClipPlane = Mathf.Clamp(cam.nearClipPlane,0,7);
		}
		RaycastHit hit2;
		if (Physics.Raycast (distRay, out hit2, Vector3.Distance(startRay, HeadPlayer.transform.position) ))
		{
			if (hit2.collider.tag!="Player"){
				cam.nearClipPlane += 0.5f;
				cam.fieldOfView -= 2f;
			}
			cam.nearClipPlane = Mathf.Clamp(cam.nearClipPlane,0,7);
		} 
					
	}
}
