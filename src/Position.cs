/*
 * Runs in edit mode too: setting positionNoted stores the world position and rotation, setting
 * positionApplied restores them, and each flag clears itself after one Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Position : MonoBehaviour {
	public bool positionNoted;
	public bool positionApplied;
	public Vector3 position;
	public Quaternion rotation;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (positionNoted == true) {
			positionNoted = false;
			position = this.transform.position;
			rotation = this.transform.rotation;
		}

		if (positionApplied == true) {
			positionApplied = false;
			this.transform.position = position;
			this.transform.rotation = rotation;
		}
	}
}
