/*
 * Keeps a world-space health bar turned toward the player and filled from the parent soldier's
 * Health, which is read on a 0 to 100 scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacingPlayer : MonoBehaviour {
    public GameObject player;
    public SoldierBehaviour behavior;
    public Image health;
    // Use this for initialization
    void Start () {
        behavior = GetComponentInParent<SoldierBehaviour>();
        if (!health)
        {
            health = transform.GetChild(0).GetComponent<Image>();
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!player)
        {
            player = GameObject.FindWithTag("Player");
        }
        else
        {
            health.fillAmount = Mathf.Clamp(behavior.Health/100f,0,100);
            Vector3 dir = player.transform.position - transform.position;
            // Y is zeroed so the bar turns only about the vertical axis. For example, dir (3, 5,
            // 4) gives forward (3, 0, 4), so the bar never tilts toward a player above it.
            transform.forward = new Vector3(dir.x, 0, dir.z);
        }
	}
}
