using UnityEngine;

public class ShowGizmos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Draws a one-unit red cube in the Scene view only, so empty markers stay visible.
	/// </summary>
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawCube(this.transform.position, new Vector3(1,1,1));
	}
}
