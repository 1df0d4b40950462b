/*
 * Places one impact effect when the object starts. Rays go out from its position plus offset along
 * the six axis directions in order. The first hit within Range on a surface not tagged as a
 * character, hit zone or dead body gets impactPrefab, turned so its up matches the surface normal.
 */
using UnityEngine;

public class BombImpactEffect : MonoBehaviour {

    public GameObject impactPrefab;
    GameObject impact;
    public float Range = 5.0f;
    public Vector3 offset = Vector3.zero;
    Vector3 myPos;
    Vector3[] directions = new Vector3[] { Vector3.up, Vector3.down,    //six directions surrounding the position:
        Vector3.left, Vector3.right,                                    //up, down, left, right, forward and back
        Vector3.forward, Vector3.back};


    // Use this for initialization
    void Start ()
    {
        myPos = transform.position;         //store the plasmas position

        foreach (Vector3 dir in directions)
        {
            Ray r = new Ray(myPos + offset, dir);
            RaycastHit hit;

            // A rejected hit does not block the rest, and the next direction is tried.
            if (Physics.Raycast(r, out hit, Range))
            {
                if (CreateEffect(hit))
                {
                    Instantiate(impactPrefab, hit.point,
                        Quaternion.FromToRotation(Vector3.up, hit.normal));
                    // Returning ends the loop, so at most one impact is created.
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Returns false for the tags of characters and their hit zones, so no effect appears on them.
    /// </summary>
    bool CreateEffect(RaycastHit hit)
    {
        if (hit.collider.tag == "Player")
        {
            return false;
        }
        if (hit.collider.tag == "Enemy")
        {
            return false;
        }
        if (hit.collider.tag == "BodyHitFront")
        {
            return false;
        }
        if (hit.collider.tag == "BodyHitBack")
        {
            return false;
        }
        if (hit.collider.tag == "HeadShotFront")
        {
            return false;
        }
        if (hit.collider.tag == "HeadShotBack")
        {
            return false;
        }
        if (hit.collider.tag == "CrouchingBody")
        {
            return false;
        }
        if (hit.collider.tag == "CrouchingHead")
        {
            return false;
        }
        if (hit.collider.tag == "Dead")
        {
            return false;
        }
        return true;
    }

        // Update is called once per frame
        void Update () {
	
	}
}
