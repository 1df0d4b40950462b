using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Explodes once health reaches zero and damages soldiers in three rings by distance.
/// </summary>
public class FlammableOilDrumBehaviour:MonoBehaviour
{

    

    public float Health = 100;
    public GameObject ExplosionPrefab; //the fire and explosion created by grenade
    public List<SoldierBehaviour> soldiersInRadius1; // list of soldiers inside a sphere around Grenade to give it damage.
    public List<SoldierBehaviour> soldiersInRadius2;
    public List<SoldierBehaviour> soldiersInRadius3;
    public AudioClip explosionSound;
    // Use this for initialization
    void Start()
    {
        //since the explosion can be made to be sound heard from far we created a soundmanager class for keeping audioclips.
        SoundManager s = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        explosionSound = s.oilTankExplosion;
    }

    void Update()
    {
        // Polled every frame; the drum is destroyed inside Blast, so it explodes only once.
        if (Health <= 0)
        {
            Blast();
        }
    }
    void Blast()
    {
        // Rings are filled inner first, so each soldier is damaged only by the closest ring: 100
        // within 15, 65 within 25, 25 within 35.
        Collider[] blastRadius1 = Physics.OverlapSphere(transform.position, 15f); //create an overlap sphere around the grenade object.
        foreach (Collider hit in blastRadius1)
        {
            // Only colliders on objects tagged Player or Enemy count; a tagged collider without a
            // SoldierBehaviour would add a null entry.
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
                // A soldier already in the inner ring is skipped here, so damage is never stacked
                // across rings.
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
                // Example: a soldier 20 units away is in rings two and three but only ring two
                // adds it, so it loses 65.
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
        // The explosion sound plays on the spawned effect, so it keeps playing after the drum
        // object is destroyed.
        p.GetComponent<AudioSource>().PlayOneShot(explosionSound);
        // The effect lives 5 seconds so the sound and particles can finish.
        Destroy(p, 5f);
       

        Destroy(gameObject);
    }
}
