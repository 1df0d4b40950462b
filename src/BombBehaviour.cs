/*
 * Makes a bomb pulse in brightness and explode once the shared Blow flag is raised, either by the
 * B key here or by other scripts. On detonation it spawns an explosion with sound and hides a
 * child object. It then stops every vehicle body in range, freezes all SeekSteer objects in the
 * scene and swaps which enemy groups are active.
 */
using UnityEngine;

public class BombBehaviour : MonoBehaviour
{
    public Material mat;
    public Color color1;
    public Color color2;
    public Color color;
    public float h;
    public float s;
    public float v;
    public GameObject ExplosionPrefab;
    /// <summary>
    /// This static flag is shared by every bomb. Each bomb clears it when it starts, so a bomb in a
    /// newly loaded scene waits for its own detonation.
    /// </summary>
    public static bool Blow;
    public GameObject Enemies;
    public GameObject SittingDuck1;
    public GameObject Sittingduck2;
    public AudioClip explosionSound;

    // Use this for initialization
    void Start()
    {
        Blow = false;
        SoundManager soundManager = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        explosionSound = soundManager.bombExplosion;
        mat = transform.GetChild(0).GetComponent<MeshRenderer>().material;
        Color.RGBToHSV(color1, out h, out s, out v);
    }

    // Update is called once per frame
    void Update()
    {
        // Brightness is abs(sin(time)) doubled, then clamped to 0.2 to 1. At t=1 this gives 1.68,
        // clamped to 1, so the bomb glows fully most of the time and dims near multiples of pi.
        v = Mathf.Abs(Mathf.Sin(Time.time)) * 2.0f;
        v = Mathf.Clamp(v, 0.2f, 1.0f);
        color = Color.HSVToRGB(h, s, v);
        mat.color = color;
        if (Input.GetKeyDown(KeyCode.B))
        {
            Blow = true;
        }
        // Every enabled bomb reads the same flag, so one raise detonates all of them.
        if (Blow)
        {
            GameObject go = (GameObject)Instantiate(ExplosionPrefab, transform.position, transform.rotation);
            go.GetComponent<AudioSource>().PlayOneShot(explosionSound);
            Destroy(go, 5.0f);
            transform.GetChild(1).gameObject.SetActive(false);
            // Colliders within 15 units are checked, and only vehicle colliders named Main_Body
            // stop their parent object.
            Collider[] cldrs = Physics.OverlapSphere(transform.position, 15.0f);
            foreach (var item in cldrs)
            {
                if (item.gameObject.tag == "Vehicle" && item.name=="Main_Body")
                {
                    GameObject obj = item.transform.parent.gameObject;
                    obj.GetComponent<SeekSteer>().enabled = false;
                    obj.GetComponentInChildren<TargetPlayerTank>().dead = true;
                    item.attachedRigidbody.isKinematic = true;
                    obj.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
                    // Runs once for each matching vehicle found.
                    OffAllSeekSteer();
                }
            }
            // Disabling the component makes the detonation happen only once.
            enabled = false;

        }
    }
    /// <summary>
    /// Freezes every SeekSteer object, disables the one TankFiringScript found, shows Enemies and
    /// hides both sitting ducks.
    /// </summary>
    void OffAllSeekSteer()
    {
        Object[] objs = FindObjectsOfType(typeof(SeekSteer));
        TankFiringScript tankFiring = (TankFiringScript)FindObjectOfType(typeof(TankFiringScript));
        tankFiring.enabled = false;
        Enemies.SetActive(true);
        SittingDuck1.SetActive(false);
        Sittingduck2.SetActive(false);
        foreach (var item in objs)
        {
            SeekSteer seek = item as SeekSteer;
            seek.gameObject.GetComponent<Rigidbody>().isKinematic = true;
            seek.gameObject.GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
            seek.enabled = false;
        }
    }
}
