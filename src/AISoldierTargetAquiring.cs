/*
 * Drives a soldier's movement and firing through its AICharacterControl and NavMeshAgent. Each
 * frame, Update either patrols slowly along wayPoints or, once EnemyDetected is true, runs faster
 * along wayPointsToAttackingPoint. After that it either hops between random ToggleStandingPoints
 * or holds its ground and fires at target. Waits are timed with Invoke, and the callbacks only set
 * or clear the flags that Update and its helpers read on later frames. When SoldierBehaviour
 * reports no health left, the component disables itself.
 */
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.UI;


public class AISoldierTargetAquiring : MonoBehaviour
{
    public GameObject target;                            // target to aim for
    private NavMeshAgent soldierNav;
    private AICharacterControl character;      // A reference to the character on the object
    SoldierBehaviour soldier;
    public bool onceRotation = false;
    public bool patrolling;
    public Transform[] wayPoints;
    public Transform[] ToggleStandingPoints;
    public Transform[] wayPointsToAttackingPoint;
    [Range(0, 10)]
    public int waitDuringAttackMovementTime;
    public bool waitDuringAttackMovement = false;
    /// <summary>
    /// Compared with currentWayPointToAttackingPoint, so the soldier pauses at the attack waypoint
    /// with this index.
    /// </summary>
    public float wayPointToWaitAt;
    public float maxSpeed;
    public float walkSpeed;
    [Range(1, 5)]
    public float RotationSpeed = 1;
    /// <summary>
    /// Index into wayPoints. The increasing flag gives the direction of travel along them.
    /// </summary>
    public int CurrentWayPoint = 0;
    public bool waitPatrol = false;
    [Range(0, 10)]
    public int waitPatrolTime;
    [Range(0, 10)]
    public int waitAttackPositionTime;
    public bool increasing = true;
    public bool EnemyDetected = false;
    public int currentAttackPosition = 0;
    public bool waitCurrentAttackPosition = false;
    /// <summary>
    /// Set on the first toggling frame, so only that frame picks the opening standing point.
    /// </summary>
    public bool onceDetected = false;
    public int currentWayPointToAttackingPoint = 0;
    public bool onceWait = false;
    public bool FiringStarted = false;
    private void Start()
    {
        FiringStarted = false;
        onceWait = false;
        onceDetected = false;
        currentWayPointToAttackingPoint = 0;
        currentAttackPosition = 0;
        onceRotation = false;
        increasing = true;
        
        // get the target reference
        if (target == null)
        {
            // Falls back to the object tagged Player when no target was assigned.
            target = GameObject.FindWithTag("Player");
        }
        // get the components on the object we need
        character = GetComponent<AICharacterControl>();
        soldierNav = GetComponent<NavMeshAgent>();
        soldier = GetComponent<SoldierBehaviour>();
    }


    // Update is called once per frame
    private void Update()
    {
        if (soldier.Health <= 0)
        {
            // Disabling stops later Updates, and the return ends this one.
            this.enabled = false;
            return;
        }
        // Patrolling and attacking are exclusive, because patrolling is recomputed from
        // EnemyDetected every frame.
        patrolling = !EnemyDetected;
        if (patrolling)
        {

            // Patrol walks at 0.5, and the attack branches run at 3.
            soldierNav.speed = 0.5f;
            PatrolFunction();

        }
        if (EnemyDetected)
        {
            soldierNav.speed = 3f;
            // Attack waypoints come first. Once the index has run past the last one (for example,
            // reaching 3 with three points), control falls to the standing points or to holding
            // ground.
            if (wayPointsToAttackingPoint.Length > 0  && currentWayPointToAttackingPoint<wayPointsToAttackingPoint.Length)
            {
                if (currentWayPointToAttackingPoint < wayPointsToAttackingPoint.Length)
                {
                    character.target = wayPointsToAttackingPoint[currentWayPointToAttackingPoint];
                }
                // Arrival counts within stoppingDistance plus 2, for example inside 3 units for a
                // stopping distance of 1.
                if (Vector3.Distance(transform.position, wayPointsToAttackingPoint[currentWayPointToAttackingPoint].position) < soldierNav.stoppingDistance + 2.0f)
                {

                    if (waitDuringAttackMovement && currentWayPointToAttackingPoint == wayPointToWaitAt)
                    {
                        // onceWait keeps Invoke from being scheduled again on each frame spent
                        // near the point. When the callback clears waitDuringAttackMovement, the
                        // else branch advances the index.
                        if (!onceWait)
                        {
                            onceWait = true;
                            Invoke("waitOverDuringAttackMovement", waitDuringAttackMovementTime);
                        }
                    }
                    else
                    {
                        currentWayPointToAttackingPoint++;
                    }
                }
            }
            else if (ToggleStandingPoints.Length >0)
            {
                AttackEnemyWithTogglingPositions();
            }
            else
            {
                character.target = null;


                // While the soldier is neither firing nor reloading, the agent is sent to its own
                // position so it holds still. The enabled check avoids calling SetDestination on a
                // disabled agent.
                if (!soldier.firing && !soldier.reloading)
                {
                    if (soldierNav.enabled)
                    {
                        soldierNav.SetDestination(transform.position);
                    }
                }

                LookAtTarget();
                // Firing starts only with line of sight and while not reloading, and stops as soon
                // as sight is lost.
                if (soldier.FiringLineOfSight(target))
                {
                    if (!soldier.reloading)
                    {
                        soldier.firing = true;
                    }
                }
                else
                {
                    soldier.firing = false;
                }
            }

        }
    }
    void waitOverDuringAttackMovement()
    {
        // Clearing the flag lets Update move past the wait point on its next frame in range.
        waitDuringAttackMovement = false;
    }
    /// <summary>
    /// Both directions are flattened onto the ground plane, and the soldier turns only when they
    /// differ by more than 5 degrees, to his left when the target is on his left.
    /// </summary>
    void LookAtTarget()
    {
        Vector3 dirFacing = transform.TransformDirection(Vector3.forward);
        Vector3 dirToTarget = (target.transform.position - transform.position);
        dirFacing.y = dirToTarget.y = 0;
        float angleBetween = Vector3.Angle(dirFacing, dirToTarget);
        if (angleBetween > 5)
        {
            // The whole angle is turned in one frame. A negative cross-product y marks the target
            // as being on the left, so the angle is negated.
            transform.RotateAround(transform.position, Vector3.up, Vector3.Cross(dirFacing, dirToTarget).y < 0 ? -angleBetween : angleBetween);
        }
    }

    /// <summary>
    /// Moves between randomly chosen standing points, stopping at each for waitAttackPositionTime
    /// seconds to fire before AttackPositionChange picks the next one.
    /// </summary>
    void AttackEnemyWithTogglingPositions()
    {
        if (!onceDetected)
        {
            
            // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can
            // come up.
            character.target = ToggleStandingPoints[Random.Range(0, ToggleStandingPoints.Length)];
            onceDetected = true;
            waitCurrentAttackPosition = true;
        }
        soldierNav.speed = 3f;
        if (ToggleStandingPoints.Length > 0 && onceDetected)
        {
            // Arrival is measured against the agent's current destination rather than against the
            // chosen standing point.
            if (Vector3.Distance(transform.position, soldierNav.destination) <= soldierNav.stoppingDistance )
            {
                // The flag lets AttackPositionChange be scheduled once per stop, and that callback
                // sets it again.
                if (waitCurrentAttackPosition)
                {
                    waitCurrentAttackPosition = false;
                    Invoke("AttackPositionChange", waitAttackPositionTime);
                }
                if (soldier.FiringLineOfSight(target))
                {
                    if (!soldier.reloading)
                    {
                        soldier.firing = true;
                    }
                }
                else
                {
                    soldier.firing = false;
                }
                // Halts the agent at the standing point until AttackPositionChange resumes it.
                soldierNav.Stop();

                LookAtTarget();
                if (!onceRotation)
                {
                    onceRotation = true;
                }
            }
            else
            {
                onceRotation = false;
            }
        }
    }
    /// <summary>
    /// Re-arms the wait, resumes the agent and stops firing while moving. The new point is random,
    /// so it may be the same one as before.
    /// </summary>
    void AttackPositionChange()
    {
        waitCurrentAttackPosition = true;
        if (soldierNav.enabled)
        {
            soldierNav.Resume();
        }
        soldier.firing = false;
        currentAttackPosition = Random.Range(0, ToggleStandingPoints.Length);
        character.target = ToggleStandingPoints[currentAttackPosition];
        
    }
    /// <summary>
    /// With two or more points the index bounces between the ends, e.g. 0,1,2,3,2,1,0 for four
    /// points. He waits waitPatrolTime seconds at both ends. With one point he stays at it.
    /// </summary>
    void PatrolFunction()
    {
        // With no waypoints the soldier gets no patrol target.
        if (wayPoints.Length > 0)
        {
            if (increasing)
            {
                if (Vector3.Distance(transform.position, wayPoints[CurrentWayPoint].position) < soldierNav.stoppingDistance + 2.0f)
                {
                    if (CurrentWayPoint == 0)
                    {
                        waitPatrol = true;
                        Invoke("PatrolWaitEnd", waitPatrolTime);
                    }
                    // Clamped so the index never passes the last point.
                    CurrentWayPoint = Mathf.Min(CurrentWayPoint + 1, wayPoints.Length - 1);
                    
                }

                if (CurrentWayPoint == wayPoints.Length-1)
                {
                    increasing = false;
                }
                // While waiting, the target is left unchanged, so he stays at the point he just
                // reached.
                if (!waitPatrol)
                {
                    character.target = wayPoints[CurrentWayPoint];
                }
            }
            else
            {
                if (Vector3.Distance(transform.position, wayPoints[CurrentWayPoint].position) < soldierNav.stoppingDistance + 2.0f)
                {
                    if (CurrentWayPoint == wayPoints.Length - 1)
                    {
                        waitPatrol = true;
                        Invoke("PatrolWaitEnd", waitPatrolTime);
                    }
                    // Clamped so the index never drops below 0.
                    CurrentWayPoint = Mathf.Max(CurrentWayPoint - 1, 0);

                }
                if (CurrentWayPoint == 0)
                {
                    increasing = true;
                }
                if (!waitPatrol)
                {
                    character.target = wayPoints[CurrentWayPoint];
                }
            }
        }
    }
    void PatrolWaitEnd()
    {
        // Lets the next patrol frame assign the following waypoint.
        waitPatrol = false;

    }
}
