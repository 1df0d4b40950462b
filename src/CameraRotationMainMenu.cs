using UnityEngine;

public class CameraRotationMainMenu : MonoBehaviour {
    public GameObject pivot;
    [Range(1,100)]
    public float Speed=2;
    public bool ReverseDir;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns fixedDeltaTime × Speed degrees each frame, e.g. 0.02 × 2 = 0.04 at the default
        // physics step.
        transform.RotateAround(pivot.transform.position, Vector3.up, Time.fixedDeltaTime * Speed * (ReverseDir ? -1 : 1));
	}
}
