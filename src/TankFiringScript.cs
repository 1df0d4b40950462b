using UnityEngine;

// Fires a shell at the player every fireInterval seconds while enabled.
public class TankFiringScript : MonoBehaviour
{
    public GameObject shellPrefab;
    public Transform muzzle;
    public float fireInterval = 3f;
    public float shellSpeed = 80f;
    public float shellLife = 4f;
    GameObject player;
    float timer;

    // Use this for initialization
    void Start()
    {
        timer = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        if (player == null)
        {
            player = GameObject.FindWithTag("Player");
            return;
        }
        // timed here, so disabling the script stops the fire.
        timer += Time.deltaTime;
        if (timer >= fireInterval)
        {
            timer = 0f;
            GameObject shell = (GameObject)Instantiate(shellPrefab, muzzle.position, muzzle.rotation);
            Vector3 dir = (player.transform.position - muzzle.position).normalized;
            shell.GetComponent<Rigidbody>().velocity = shellSpeed * dir;
            Destroy(shell, shellLife);
        }
    }
}
