/*
 * Sets the player soldier's insideBuilding flag when an object tagged Player enters this trigger:
 * to true where enter is ticked, and to false otherwise. Other colliders are ignored.
 */
using UnityEngine;

public class InsideBuildingCamerPos : MonoBehaviour {
    public bool enter;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            SoldierBehaviour s = col.GetComponent<SoldierBehaviour>();
            if (enter)
            {
                s.insideBuilding = true;
            }
            else
            {
                s.insideBuilding = false;
            }

        }
    }
}
