using UnityEngine;

public class AreaReachedScript : MonoBehaviour {
    public bool areaReached = false;
	// Use this for initialization
	void Start () {
        areaReached = false;
        // Layer 2 is Unity's Ignore Raycast layer, so raycasts pass through this trigger.
        gameObject.layer = 2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Player")
        {
            areaReached = true;
        }
    }
}
