using UnityEngine;

/// <summary>
/// Gate trigger that sets the parent Animator's Animation1 float to value, then disables itself and
/// its paired trigger.
/// </summary>
public class MainGateBehavior : MonoBehaviour
{
    public float value;
    Animator anim;
    public MainGateBehavior otherColl;
    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponentInParent<Animator>();

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnTriggerEnter(Collider coll)
    {
        // Does nothing if no Animator was found on this object or a parent, or once disabled: trigger
        // messages still reach a disabled script.
        if (anim != null && this.enabled)
        {
            if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "Vehicle")
            {
                anim.SetFloat("Animation1", value);
                this.enabled = false;
                // otherColl must be assigned, or this line throws.
                otherColl.enabled = false;
            }
        }
    }
}
