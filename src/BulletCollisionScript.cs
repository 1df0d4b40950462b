using UnityEngine;

public class BulletCollisionScript : MonoBehaviour {
    private Rigidbody body;
    private Ray ray;
    private Ray ray2;
    private Vector3 prevPos;
    private Vector3 currPos;
    public float distance;
    public Vector3 dir;
    public GameObject shooter;
    public bool hits;
	public GameObject BloodPrefab;
	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
    }

    /// <summary>
    /// Any trigger contact destroys the bullet. Either this collider or the other must be a
    /// trigger.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {
        Destroy(gameObject);
    }

}
