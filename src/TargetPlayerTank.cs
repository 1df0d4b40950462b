using UnityEngine;

// Turns a tank's turret toward the player until the tank is dead.
public class TargetPlayerTank : MonoBehaviour
{
    public bool dead;
    GameObject player;

    // Update is called once per frame
    void Update()
    {
        if (dead)
        {
            return;
        }
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
        }
        else
        {
            // yaw only, the turret stays level.
            Vector3 dir = player.transform.position - transform.position;
            dir.y = 0;
            if (dir != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(dir);
            }
        }
    }
}
