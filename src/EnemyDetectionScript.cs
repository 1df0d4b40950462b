using UnityEngine;

/// <summary>
/// Attach this script with enemy Entity.
/// </summary>
public class EnemyDetectionScript : MonoBehaviour
{
    public bool AreaReachedBasedTrigger; //this trigger is for activing the enemy detection behaviour.
    //for reaching level areas as for some missions, based on reaching certain levels comemnce the death of enemy based on triggers.
    public bool SoldiersDeathBasedTrigger;
    public bool hitBasedTrigger;
    public bool distanceBasedTrigger;
    public bool EnemyDetected;
    public GameObject AreaForReachedBasedTrigger;
    public SoldierBehaviour[] SoldiersForDeathBasedTrigger;
    public GameObject Player;
    [Range(100, 200)]
    public float RangeOfDetection = 130f;
    AISoldierTargetAquiring soldier;
    bool once = false;
    WeaponsPlayer w;
    SoldierBehaviour b;
    // Use this for initialization
    void Start()
    {
        once = false;
        soldier = gameObject.GetComponent<AISoldierTargetAquiring>();
        Player = GameObject.FindWithTag("Player");
        b = GetComponent<SoldierBehaviour>();
        w = GetComponent<WeaponsPlayer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Fires the callout only once per soldier, and only after detection is set and the player
        // is in firing line of sight.
        if (EnemyDetected && b.FiringLineOfSight(Player) && !once)
        {
            w.HeyThere();
            once = true;
        }
        // The area trigger is polled every frame, so once the area reports reached, detection
        // stays forced on.
        if (AreaForReachedBasedTrigger)
        {
            AreaReachedScript area = AreaForReachedBasedTrigger.GetComponent<AreaReachedScript>();
            if (area.areaReached)
            {
                soldier.EnemyDetected = true;
            }
        }
        // An empty soldier list never triggers; detection starts only when every listed soldier
        // has health at or below zero.
        if (SoldiersDeathBasedTrigger && SoldiersForDeathBasedTrigger.Length > 0)
        {
            bool allDead = true;
            for (int i = 0; i < SoldiersForDeathBasedTrigger.Length; i++)
            {
                if (SoldiersForDeathBasedTrigger[i].Health > 0)
                {
                    allDead = false;
                    break;
                }
            }
            if (allDead)
            {
                EnemyDetected = true;
                soldier.EnemyDetected = true;
            }
        }
        // Any health below 100 counts as a hit, so a soldier that starts below 100 is detected at
        // once.
        if (hitBasedTrigger && GetComponent<SoldierBehaviour>().Health < 100)
        {
            soldier.EnemyDetected = true;
        }
        // Both the distance check and line of sight must pass; distance alone does not trigger
        // detection.
        if (distanceBasedTrigger && Vector3.Distance(transform.position, Player.transform.position) < RangeOfDetection)
        {
            SoldierBehaviour p = GetComponent<SoldierBehaviour>();
            if (p.FiringLineOfSight(Player))
                soldier.EnemyDetected = true;
        }
    }
}
