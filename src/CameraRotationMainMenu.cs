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
        // Turns Speed degrees a second, whatever the frame rate.
        transform.RotateAround(pivot.transform.position, Vector3.up, Time.deltaTime * Speed * (ReverseDir ? -1 : 1));
	}
}
