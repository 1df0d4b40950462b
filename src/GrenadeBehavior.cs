using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Explodes on its first collision and damages soldiers in three distance rings.
/// </summary>
public class GrenadeBehavior : MonoBehaviour
{

    private AudioClip explosionSound;
    public GameObject ExplosionPrefab; //the fire and explosion created by grenade
    public List<SoldierBehaviour> soldiersInRadius1; // list of soldiers inside a sphere around Grenade to give it damage.
    public List<SoldierBehaviour> soldiersInRadius2;
    public List<SoldierBehaviour> soldiersInRadius3;
    // Use this for initialization
    void Start()
    {
        //since the explosion can be made to be sound heard from far we created a soundmanager class for keeping audioclips.
        SoundManager s = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        explosionSound = s.grenadeExplosion;
    }

    void Update()
    {

    }
    /// <summary>
    /// Any collision sets it off, including with the ground or the thrower.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // Collision messages still reach a disabled script, and Destroy waits for the end of the
        // frame, so the first one disables it and any other in the same physics step ends here.
        if (!this.enabled)
        {
            return;
        }
        this.enabled = false;
        // Inner ring first; the later rings skip soldiers already listed, so each takes one damage
        // amount only.
        Collider[] blastRadius1 = Physics.OverlapSphere(transform.position, 15f); //create an overlap sphere around the grenade object.
        foreach (Collider hit in blastRadius1)
        {
            if (hit.gameObject.tag == "Player" || hit.gameObject.tag == "Enemy")
            {
                SoldierBehaviour soldier = hit.gameObject.GetComponent<SoldierBehaviour>();
                //two checks since the overlap may return same soldier object but with different child components.
                if (!soldiersInRadius1.Contains(soldier))
                {
                    soldiersInRadius1.Add(soldier);
                }

            }
        }
        Collider[] blastRadius2 = Physics.OverlapSphere(transform.position, 25f);
        foreach (Collider hit in blastRadius2)
        {
            if (hit.gameObject.tag == "Player" || hit.gameObject.tag == "Enemy")
            {
                SoldierBehaviour soldier = hit.gameObject.GetComponent<SoldierBehaviour>();
                // Prevents a soldier within 15 units from also being damaged by the 25 unit ring.
                if (!soldiersInRadius1.Contains(soldier) && !soldiersInRadius2.Contains(soldier))
                {
                    soldiersInRadius2.Add(soldier);
                }

            }
        }
        Collider[] blastRadius3 = Physics.OverlapSphere(transform.position, 35f);
        foreach (Collider hit in blastRadius3)
        {
            if (hit.gameObject.tag == "Player" || hit.gameObject.tag == "Enemy")
            {
                SoldierBehaviour soldier = hit.gameObject.GetComponent<SoldierBehaviour>();
                // Example: at 30 units a soldier is only in ring three and loses 25 health.
                if (!soldiersInRadius1.Contains(soldier) && !soldiersInRadius2.Contains(soldier) && !soldiersInRadius3.Contains(soldier))
                {
                    soldiersInRadius3.Add(soldier);
                }

            }
        }
        //get the effectors and inflict damages based on radius .
        foreach (SoldierBehaviour effectedSoldier in soldiersInRadius1)
        {
            effectedSoldier.Health -= 100;
        }
        foreach (SoldierBehaviour effectedSoldier in soldiersInRadius2)
        {
            effectedSoldier.Health -= 65;
        }
        foreach (SoldierBehaviour effectedSoldier in soldiersInRadius3)
        {
            effectedSoldier.Health -= 25;
        }
        //our blast might be hearable from far so let us create the sound manually on our partcle system itself.
        GameObject p = (GameObject)Instantiate(ExplosionPrefab, transform.position, transform.rotation);
        // Sound is played on the spawned effect, because the grenade object is destroyed in this
        // same call.
        p.GetComponent<AudioSource>().PlayOneShot(explosionSound);
        Destroy(p, 5f);
        // Destroying the grenade stops collisions in later physics steps.
        Destroy(gameObject);
    }
}
