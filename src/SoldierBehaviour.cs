/*
 * Drives one soldier, which is either the player or an AI enemy; the GameObject's tag decides
 * which branch runs each frame. Update reads keyboard input or the AI crouch flag. It then snaps
 * the gun holder to one of several pose transforms and writes the state into Animator parameters.
 * Shooting is split into steps: SingleShotComplete calls Fire, and Fire spawns a bullet and
 * raycasts through HurtOpponent to damage whichever SoldierBehaviour owns the hit collider. When
 * Health reaches zero, Death runs once: it picks death-blend values from damageBodyPart and adds
 * XP on the shared InGameCanvasMenuManager. Reloading and grenade throws are also split between
 * Update flags and separate methods, such as ClipDetaching, reloadingComplete, GrenadeInstantiate
 * and AnimThrowGrenade.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using System.Collections;
using UnityEngine.SceneManagement;

public class SoldierBehaviour : MonoBehaviour {
    
    /// <summary>
    /// Other soldiers' HurtOpponent lowers this value. The first frame it is at or below zero
    /// starts the death sequence, and the onceDeath latch keeps it from starting twice.
    /// </summary>
    public int Health = 100;
    /// <summary>
    /// This is the shooter's multiplier, not the victim's. Body hits deal (int)(15 *
    /// damageMultiplier), so 0.7 gives 10.5, which truncates to 10 damage.
    /// </summary>
    public float damageMultiplier = 0.7f;
    [Range(0f, 30f)]
    public int FiringOpponentRange = 5;
    public GameObject StandingTriggers;
    public GameObject CrouchingTriggers;
    public Transform InsideBuildingCamTransform;

    /// <summary>
    /// HurtOpponent sets this on the victim, and Death reads it to choose between head and body and
    /// between front and back. Death has no branch for Crouching, so a crouching body hit leaves
    /// headShot and frontDeath at their earlier values.
    /// </summary>
    public enum Hit{
        none,
        frontHit,
        backHit,
        Headshotfront,
        HeadshotBack,
        Crouching,
    };
    public GameObject BloodPrefab;
    public GameObject Colliders;
    /// <summary>
    /// This is the normalized direction of the last shot. Fire recomputes it before each bullet.
    /// </summary>
    private Vector3 dir = Vector3.right;
    public Animator m_Anim;
    public Hit damageBodyPart;
    public bool insideBuilding;

    public Transform FiringPosition;
    public Transform restingPosition;
    public Transform crouchingPosition;
    public Transform ThrowingGrenadeStandingPosition;
    public Transform ThrowingGrenadeCrouchingPosition;
    public Transform GrenadeHandHoldingPosition;
    public Transform SingleShotFirePosition;
    public bool ThrowGrenade;
    public Transform Gun;
    public Transform GunClip;
    public Transform ReloadingClipPosition;
    /// <summary>
    /// This holds the clip's local pose under the gun. It is captured whenever the gun changes, and
    /// ClipAttaching puts it back after a reload.
    /// </summary>
    public Vector3 originalLocalPosition;
    /// <summary>
    /// These are target rotations for the character, the camera and the gun. Init seeds them, and
    /// LookRotation accumulates input into them.
    /// </summary>
    private Quaternion m_CharacterTargetRot;
    private  Quaternion m_CameraTargetRot;
    private Quaternion GunRot;
    public Quaternion originalLocalRotation;



    /// <summary>
    /// In the player and AI branches, Update keeps stand and crouch opposite to each other.
    /// </summary>
    public bool crouch, firing, stand;
    /// <summary>
    /// This is a one-shot crouch request. The player branch clears it as soon as it flips the
    /// stance.
    /// </summary>
    public bool toggleCrouch;
    public bool frontDeath;
    public bool headShot;
    public bool TestDeath;
    public bool reloading;

    public GameObject bulletPrefab;
    public  Transform bulletInstantiatePosition;
    private ThirdPersonUserControl player;
     /// <summary>
     /// This counts SingleShotComplete calls since firing began and resets to 0 whenever firing
     /// stops. It also drives the crosshair blend: 15 gives 15/30*2 = 1, and 30 gives 2.
     /// </summary>
     int SkipBullets;
    public GameObject muzzleFlashPrefab;
    public  WeaponsPlayer weapons;
    public InGameCanvasMenuManager manager;
    public Vector3 target;
    /// <summary>
    /// The clip holds 30 after Start and after reloadingComplete. Fire decrements it and clamps at
    /// 0, and an empty clip sets reloading while not firing.
    /// </summary>
    public int bulletsInClip;
    public GameObject firingPositionCamera;
    public Vector3 origCameraPosition;
	public Quaternion origCameraRotation;
	CapsuleCollider capsule;
    BoxCollider box;
    public bool onceDeath;
    public GameObject GrenadePrefab;
    public GameObject grenade;
    public bool grenadeInHand;
    public bool singleShot;
    public bool singleShotAnimRunning;
    public bool singleFire;
    /// <summary>
    /// The count starts at 1 and HurtBegin increments it before testing for a multiple of 3. The
    /// hurt animation therefore first plays on the 2nd hit (count 3), then on the 5th (6), the 8th
    /// (9), and so on.
    /// </summary>
    public int hurtCount;
    public int TotalShotsFired;
    public int OnTargetShots;
    /// <summary>
    /// This remembers whether the JumpLeg curve was last above zero, so a footstep plays only when
    /// the sign changes.
    /// </summary>
    bool positive;
    /// <summary>
    /// This is the camera pose captured at Start. Update restores it as the resting pose whenever
    /// the player is not inside a building.
    /// </summary>
    private Vector3 outsideBuildingCamPos;
	private Quaternion outsideBuildingCamRot;


    SoundManager m;

	void Start()
    {
        TotalShotsFired = 0;
        insideBuilding = false;
        OnTargetShots = 0;
        onceDeath = false;
        hurtCount = 1;
        damageBodyPart = SoldierBehaviour.Hit.none;
        singleFire = false;
        singleShotAnimRunning = false;
        singleShot = false;
        ThrowGrenade = false;
        grenadeInHand = false;
        // Every soldier looks up the same manager, so XP, the crosshair and levelClear are shared
        // state. This lookup must come before the GunAim call on the next line.
        manager = (InGameCanvasMenuManager)FindObjectOfType(typeof(InGameCanvasMenuManager));
        manager.GunAim.gameObject.SetActive(false);
        SkipBullets = 0;
        weapons = GetComponent<WeaponsPlayer>();
        if (gameObject.tag == "Player")
        {
            player = GetComponent<ThirdPersonUserControl>();
            
        }
        capsule = GetComponent<CapsuleCollider>();
        m = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        bulletsInClip = 30;
        reloading = false;
        stand = true;
        firing = false;
        // m_Anim has to be set before any SetBool call; the one that follows marks whether the
        // Animator should play the player's variants.
        m_Anim = GetComponent<Animator>();
        bool isPlayer =  gameObject.tag == "Player";
        m_Anim.SetBool("player", isPlayer);
        // When a gun is already assigned, its clip's starting local pose is stored here. Otherwise
        // Update captures it on the first frame, when it fills in Gun.
        if (Gun != null)
        {
            originalLocalPosition = GunClip.localPosition;
            originalLocalRotation = GunClip.localRotation;
        }
        // Only the player records camera poses. The copies made here become the fixed
        // outside-building pose.
        if(gameObject.tag == "Player")
        {
            origCameraPosition = Camera.main.transform.localPosition;
            origCameraRotation = Camera.main.transform.localRotation;
            outsideBuildingCamPos = origCameraPosition;
            outsideBuildingCamRot = origCameraRotation;
        }
          
        
        // Init runs last so the look targets start from the camera and gun poses as they stand
        // after setup.
        Init(transform, Camera.main.transform);

    }
    void Update()
    {
        if( gameObject.tag == "Player")
        {
            // A footstep plays each time JumpLeg crosses zero in either direction, which gives one
            // sound per leg swing. A value of exactly zero changes nothing.
            float a = m_Anim.GetFloat("JumpLeg");
            if (!positive && a > 0f)
            {
                positive = true;
                m.PlayOneShot(m.footstep);
            }
            
            
            if (positive && a < 0f)
            {
                positive = false;
                m.PlayOneShot(m.footstep);
               
            }
            // Zeroing x and z leaves only the y and w parts, which describe a rotation about the
            // vertical axis. This removes pitch and roll and keeps the player upright.
            Quaternion newrotation = transform.rotation;
            newrotation.x = 0;
            newrotation.z = 0;
            transform.rotation = newrotation;
            manager.GunAim.gameObject.GetComponent<Animator>().SetFloat("Blend", (SkipBullets / 30f) * 2);
            // The resting camera pose is chosen each frame, so entering or leaving a building
            // takes effect the next time aiming is switched off.
            if (insideBuilding)
            {
                origCameraPosition = InsideBuildingCamTransform.localPosition;
                origCameraRotation = InsideBuildingCamTransform.localRotation;
            }
            else
            {
                origCameraPosition = outsideBuildingCamPos;
                origCameraRotation = outsideBuildingCamRot;
            }
        }
        
        // When a level is cleared, every non-player soldier removes itself.
        if (manager.levelClear && gameObject.tag != "Player")
        {
            
            Destroy(gameObject);
        }
        // onceDeath makes this run on a single frame. TestDeath is then handled at the end of this
        // same Update, and an enemy's NavMeshAgent is disabled first.
        if (Health <=0 && onceDeath == false)
        {
            onceDeath = true;
            TestDeath = true;
            if (gameObject.tag == "Enemy")
            {
                NavMeshAgent nav = gameObject.GetComponent<NavMeshAgent>();
				nav.enabled = false;
            }
           
            
        }
       



        // Gun switches are detected by comparing against WeaponsPlayer.CurrentGun. This runs
        // before any later step uses Gun.parent in the same frame.
        if (Gun == null || Gun.gameObject != weapons.CurrentGun)
        {
            
            Gun = weapons.CurrentGun.transform;
            GunClip = weapons.GunsClips[weapons.GunSelected].transform;
           
                originalLocalPosition = GunClip.localPosition;
                originalLocalRotation = GunClip.localRotation;
           
            
        }

    

        if (gameObject.tag == "Player" )
        {
            // The Aim parameter mirrors player.aim, which the F key toggles below.
            m_Anim.SetBool("Aim", player.aim);
            if( m_Anim.GetBool("Aim") )
            {
                CrossHairEffect();        
                // The camera jumps to the aiming pose only when it is not already there, so Init
                // reseeds the look targets once each time aiming starts. LookRotation then works
                // from the new camera pose.
                if (Camera.main.transform.localPosition != firingPositionCamera.transform.localPosition)
                {

                    
                    Camera.main.transform.localPosition = firingPositionCamera.transform.localPosition;
                    Camera.main.transform.localRotation = firingPositionCamera.transform.localRotation;
                    Camera.main.nearClipPlane = 0.3f;
                    Init(transform, Camera.main.transform);
                    manager.GunAim.gameObject.SetActive(true);
                }

            }
            else if (Camera.main.transform.localPosition != origCameraPosition)
            {
                
                // Leaving aim mode puts the camera back in the inside- or outside-building resting
                // pose and hides the crosshair.
                Camera.main.transform.localPosition = origCameraPosition;
                Camera.main.transform.localRotation = origCameraRotation;
                manager.GunAim.gameObject.SetActive(false);
                
            }
            if(Input.GetKeyDown(KeyCode.F))
            {
                player.aim = !player.aim;
            }
            if (Input.GetKeyDown(KeyCode.G))
            {
                ThrowGrenade = true;
            }
            
            if (Input.GetKeyUp(KeyCode.Return))
            {
                firing = false;
            }
            if(Input.GetKeyDown(KeyCode.R))
            {
                reloading = true;
            }
            // Pressing Return starts firing only if the clip has bullets. Releasing Return,
            // checked above, stops it.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                if (bulletsInClip > 0)
                {
                    firing = true;
                }
                else
                {
                    firing = false;
                }
            }
           
            
            if (stand)
            {
               
                // C or toggleCrouch switches to crouching and mirrors the change into
                // ThirdPersonUserControl. Later in the same frame, the idle block may reassign the
                // gun pose to match the new stance.
                if (Input.GetKeyDown(KeyCode.C) || toggleCrouch )
                {
                    stand = false;
                    toggleCrouch = false;
                    crouch = true;
                    player.crouch = true;
                    AssigningGunPosition(Gun.parent, restingPosition);
                }
                
            }
           else if(crouch)
            {
                if (Input.GetKeyDown(KeyCode.C) || toggleCrouch )
                {
                    AssigningGunPosition(Gun.parent, crouchingPosition);
                    stand = true;
                    toggleCrouch = false;
                    crouch = false;
                    player.crouch = false;
                    
                }
                
            }
            
        }
        else
        {
            // In the AI branch, crouch is set from outside this method. The trigger objects are
            // turned on or off to match the stance, and the activeSelf checks avoid calling
            // SetActive every frame.
            AICharacterControl p = (AICharacterControl)GetComponent(typeof(AICharacterControl));
            
            if (CrouchingTriggers.activeSelf != crouch)
            {
                CrouchingTriggers.SetActive(crouch);
            }
            if (StandingTriggers.activeSelf != stand)
            {
                StandingTriggers.SetActive(stand);
            }
            // stand is derived from crouch, and the result is pushed to AICharacterControl.Crouch.
            if ( crouch )
            {
                stand = false;
                crouch = true;
                p.Crouch = crouch; 
                AssigningGunPosition(Gun.parent, crouchingPosition);
                
            }
            else
            {
                stand = true;
                crouch = false; 
                p.Crouch = crouch;
            }
        }
        // Reloading takes priority unless a grenade throw is pending. The Reloading float stays at
        // 1 until reloadingComplete sets it back to 0.
        if (reloading && !ThrowGrenade)
        {
            m_Anim.SetFloat("Reloading", 1f);
        }
        else
        {
            // During a throw the gun holder moves to the throwing pose for the current stance. The
            // ThrowGrenade Animator flag is written only in this branch.
            if (ThrowGrenade)
            {
                if (stand)
                {
                    AssigningGunPosition(Gun.parent, ThrowingGrenadeStandingPosition);
                }
                else
                {
                    AssigningGunPosition(Gun.parent, ThrowingGrenadeCrouchingPosition);
                }
            }
            
           
            
            m_Anim.SetBool("ThrowGrenade", ThrowGrenade);
        }

        // Once the player's Health reaches zero, every enemy stops firing, and a dead player
        // leaves aim mode.
        if (GameObject.FindWithTag("Player").GetComponent<SoldierBehaviour>().Health <= 0 && gameObject.tag != "Player" )
        {
            firing = false;   
        }

        else if( gameObject.tag == "Player" && Health <= 0 )
        {
            m_Anim.SetBool("Aim", false);

        }
        // Firing needs the trigger held, a bullet in the clip and no hurt animation playing, so
        // HurtBegin can interrupt a burst until HurtDone runs.
        if (firing && bulletsInClip > 0 && m_Anim.GetBool("hurt") == false)
        {
            if (!singleShotAnimRunning)
            {
                singleShot = true;
            }
            if (stand)
            {
                m_Anim.SetBool("Firing", true);
            }
            singleFire = true;

            // Lerping with Time.deltaTime*10 closes about one sixth of the remaining gap per frame
            // at 60 fps. The blend therefore eases toward 1 instead of jumping.
            m_Anim.SetFloat("FireCrouchProne", Mathf.Lerp(m_Anim.GetFloat("FireCrouchProne"), 1, Time.deltaTime*10));
            // The gun holder moves to FiringPosition only after the first SingleShotComplete of a
            // burst has counted.
            if (SkipBullets > 0)
            {
                AssigningGunPosition(Gun.parent, FiringPosition);
            }
        }
        else if (!ThrowGrenade)
        {
            // While the player is not firing, the burst counter resets, and an empty clip starts a
            // reload automatically.
            firing = false;
            SkipBullets = 0;
            if (bulletsInClip == 0)
            {
                reloading = true;
            }
            // singleFire stays true until SingleShotEnd runs, which lets a single shot finish its
            // animation before the firing blend fades.
            if (!singleFire)
            {
                m_Anim.SetFloat("FireCrouchProne", Mathf.Lerp(m_Anim.GetFloat("FireCrouchProne"), 0, Time.deltaTime*10));
                m_Anim.SetBool("Firing", false);
            }
            // At rest, the gun holder follows the stance: the aiming pose or the resting pose when
            // standing, and the crouching pose otherwise.
            if (stand)
            {
                if (m_Anim.GetBool("Aim"))
                {
                    AssigningGunPosition(Gun.parent, FiringPosition);
                }
                else
                {
                    AssigningGunPosition(Gun.parent, restingPosition);
                }
            }
            else
            {

                AssigningGunPosition(Gun.parent, crouchingPosition);
            }
        }


        if (TestDeath)
        {
            if (gameObject.tag != "Player" )
            {
                // A dead enemy's capsule shrinks to 0.1 in height, centred at 0.05, and its AI and
                // hit-zone colliders are switched off. Retagging to "Dead" makes later "Enemy" tag
                // checks skip it, and the object is destroyed after 6 seconds.
                capsule.height = 0.1f;
                Vector3 a = capsule.center;
                a.y = 0.05f;
                capsule.center = a;
                gameObject.GetComponent<AICharacterControl>().enabled = false;
                Colliders.SetActive(false);
                Destroy(gameObject, 6f);
                gameObject.tag = "Dead";

            }
            // Clearing TestDeath after Death makes the death animation setup run only once.
            Death();
            TestDeath = false;

        }
        
    }

    /// <summary>
    /// Clearing hurt lets the firing condition in Update pass again.
    /// </summary>
    public void HurtDone()
    {
        m_Anim.SetBool("hurt", false);
    }
    public void HurtBegin()
    {
        hurtCount++;
        if (hurtCount % 3 == 0)
        {
            m_Anim.SetBool("hurt", true);

        }
    }
    public void GunAimDragRotation( float deltaX, float deltaY, float sensitivityX, float sensitivityY)
    {
        LookRotation(transform, Camera.main.transform, deltaX, deltaY, sensitivityX, sensitivityY);
    }
    /// <summary>
    /// This seeds the look targets from the current poses. It must run again whenever the camera is
    /// moved directly, or LookRotation would slerp back toward stale targets.
    /// </summary>
    public void Init(Transform character, Transform camera)
    {
        m_CharacterTargetRot = character.localRotation;
        m_CameraTargetRot = camera.localRotation;
        if (Gun != null)
        {
            GunRot = Gun.localRotation;
        }
       


    }
	public void LookRotation(Transform character, Transform camera, float valx, float valy, float sensitivityX, float sensitivityY)
	{

		// The horizontal delta turns the character about Y, and the vertical delta pitches the
		// camera about X.
		float yRot = valx * sensitivityY;
		float xRot = valy * sensitivityX;

		m_CharacterTargetRot *= Quaternion.Euler (0f, yRot, 0f);
		m_CameraTargetRot *= Quaternion.Euler (-xRot, 0f, 0f);

        

        // The pitch limit is applied to the target before smoothing, so the camera never slerps
        // beyond it.
        m_CameraTargetRot = ClampRotationAroundXAxis(m_CameraTargetRot);
                      
		
        
		// With a slerp factor of 2*deltaTime, about 3% of the remaining turn is covered per frame
		// at 60 fps, giving a smooth lag.
		character.localRotation = Quaternion.Slerp(character.localRotation, m_CharacterTargetRot, 2f * Time.deltaTime);

		camera.localRotation = Quaternion.Slerp (camera.localRotation, m_CameraTargetRot,2f * Time.deltaTime);

        // This overwrites the "up" value that ClampRotationAroundXAxis wrote, using the camera's
        // actual smoothed rotation instead of its target.
        float a = Mathf.Atan(camera.localRotation.x);
        float angle = Mathf.Rad2Deg * 2 * a;
        angle = Mathf.Clamp(angle, -20, 40f);
        float value = angle - 10f;
        if (value < 0)
        {
            value = value / 20;
        }
        else
        {
            value = value / 30;
        }
        
        m_Anim.SetFloat("up", value);

	}

	Quaternion ClampRotationAroundXAxis(Quaternion q)
	{
		// Dividing by w turns a pure X rotation (sin(a/2), 0, 0, cos(a/2)) into (tan(a/2), 0, 0,
		// 1), so 2*atan(x) recovers a. For example, a target of 60 degrees has x = tan 30 = 0.577
		// and gives 60.
		q.x /= q.w;
		q.y /= q.w;
		q.z /= q.w;
		q.w = 1.0f;

        float b = Mathf.Atan(q.x);
        float angle = Mathf.Rad2Deg * 2 * b;
        angle = Mathf.Clamp(angle, -20, 40f);
        // Shifting by 10 sends 10 degrees to 0, and dividing by 20 below zero or 30 above maps
        // -20..40 onto -1.5..1 for the "up" blend. For example, 40 gives 30/30 = 1 and -20 gives
        // -30/20 = -1.5.
        float value = angle - 10f;
        if (value < 0)
        {
            value = value / 20;
        }
        else
        {  
            value = value / 30;
        }
        m_Anim.SetFloat("up", value);

        // The quaternion is rebuilt from the clamped angle with y and z dropped. For example, 60
        // clamps to 40, giving x = tan 20 = 0.364 with w left at 1.
        q.x = Mathf.Tan(angle * Mathf.Deg2Rad / 2);
		q.y = 0.0f;
		q.z = 0.0f;

		return q;
	}

    public void GunAimRotation(int TouchX, int TouchY)
    {
        float x = 0f;
        float y = 0f;
        x = manager.GunAim.rectTransform.anchoredPosition.x;
        y = manager.GunAim.rectTransform.anchoredPosition.y;
        
        // The crosshair moves 3 units vertically and 1 unit horizontally per call, from keys or
        // touch deltas.
        if (Input.GetKey(KeyCode.U) || TouchY >0)
        {
            y += 3f;
        }
        if (Input.GetKey(KeyCode.J) || TouchY < 0)
        {
            y -= 3f;
        }
        if (Input.GetKey(KeyCode.H)|| TouchX < 0)
        {
            x -= 1f;
        }
        if (Input.GetKey(KeyCode.K) || TouchX >0)
        {
            x += 1f;
        }
        int xMin = 90;
        int xMax = 110;
        int yMin = -100;
        int yMax =  170;
        int rotate = 1;
        // The edge test runs before clamping, so pushing the crosshair past x = 90 or x = 110
        // turns the character 1 degree per call toward that side. For example, x = 89 rotates by
        // -1 and is then clamped back to 90.
        if (x< xMin)
        {
           rotate = -1;
        }
        else if (x > xMax)
        {
           rotate = 1;
        }
        else
        {
           rotate = 0;
        }
        transform.RotateAround(transform.position, Vector3.up, rotate);
        y = Mathf.Clamp(y, yMin, yMax);
        x = Mathf.Clamp(x, xMin, xMax);
        manager.GunAim.rectTransform.anchoredPosition =new Vector2(x, y);
        

    }
  
    public void GrenadeThrowEnd()
    {
        // After a throw, the gun holder returns to the resting or crouching pose for the current
        // stance.
        ThrowGrenade = false;
        if (stand)
        {
            AssigningGunPosition(Gun.parent, restingPosition);
        }
        else
        {

            AssigningGunPosition(Gun.parent, crouchingPosition);
        }
    }
    public void GrenadeInstantiate()
    {
        // The new grenade sits at the hand anchor with no offset and follows the hand until
        // AnimThrowGrenade releases it.
        grenade = Instantiate(GrenadePrefab);
        grenade.transform.SetParent(GrenadeHandHoldingPosition);
        grenade.transform.localPosition = Vector3.zero;
        grenade.transform.localRotation = Quaternion.identity;
        grenadeInHand = true;
    }
    public void AnimThrowGrenade()
    {
        if (grenadeInHand && grenade != null)
        {
            
            // The grenade is unparented for both player and AI, but only the player's grenade gets
            // a collider and a gravity rigidbody with a launch velocity.
            grenade.transform.SetParent(null);
            if (gameObject.tag == "Player")
            {
                grenade.AddComponent<CapsuleCollider>();
                Rigidbody r = grenade.AddComponent<Rigidbody>();
                r.useGravity = true;
                r.interpolation = RigidbodyInterpolation.Interpolate;
                if ( !manager.targetinAir)
                {
                    // The launch is at a fixed 30 degrees. Speed comes from v² = g·d² / (d·sin 2θ
                    // − 2h·cos² θ); for example, d = 20 and h = 0 give sqrt(400·9.81/17.32) ≈
                    // 15.05.
                    Vector3 targetPos = manager.Target;
                    Vector3 sourcePos = grenade.transform.position;
                    float h = targetPos.y - sourcePos.y;
                    float dist = Vector3.Distance(sourcePos, targetPos);
                    dist = Mathf.Clamp(dist, 0, 150);
                    float theta = 30 * Mathf.Deg2Rad;
                    float op = dist * Mathf.Sin(2 * theta);
                    float adj = 2 * h * Mathf.Cos(theta) * Mathf.Cos(theta);
                    float my = (op - adj);
                    float speed = Mathf.Abs(Mathf.Sqrt((dist * dist* Physics.gravity.magnitude )/ my));
                    Vector3 dist1 = targetPos - sourcePos;
                    // The aim point is raised by |Δ|·tan θ, so for a level target the velocity
                    // tilts 30 degrees above the straight line to it.
                    Vector3  resultantplane = sourcePos - Vector3.up * dist1.magnitude * Mathf.Tan(theta);
                    dist1 = targetPos - resultantplane;
                    dist1.Normalize();
                    Vector3 velocity = dist1 * speed;
                    r.velocity = velocity;
                }
                else
                {
                    // A target in the air uses a fixed range of 150, no height difference and 10
                    // in place of Physics.gravity. That gives op = 129.9 and a speed of
                    // sqrt(22500·10/129.9) ≈ 41.6.
                    Vector3 targetPos = manager.Target;
                    Vector3 sourcePos = grenade.transform.position;
                    float h = 0;
                    float dist = 150;
                    float theta = 30 * Mathf.Deg2Rad;
                    float op = dist * Mathf.Sin(2 * theta);
                    float adj = 2 * h * Mathf.Cos(theta) * Mathf.Cos(theta);
                    float my = (op - adj);
                    float speed = Mathf.Abs(Mathf.Sqrt((dist * dist * 10 ) / my));
                    Vector3 dist1 = targetPos - sourcePos;
                    Vector3 resultantplane = sourcePos - Vector3.up * dist1.magnitude * Mathf.Tan(theta);
                    dist1 = targetPos - resultantplane;
                    dist1.Normalize();
                    Vector3 velocity = dist1 * speed;
                    Debug.Log("Range "+dist +" velocity "+speed+" direction " + velocity);
                    r.velocity = velocity;
                }

            }
        }
    }
    
    public void SingleShotEnd()
    {
        // Clearing both flags lets Update fade the firing blend once the trigger is released.
        singleShotAnimRunning = false;
        singleFire = false;
    }

    void Fire()
    {
       
        TotalShotsFired++;
        weapons.GunFireSound();
        singleShotAnimRunning = false;
        singleShot = false;
        // The muzzle flash is parented to the muzzle so it follows the gun, and it is removed
        // after half a second.
        GameObject muzzle = (GameObject) Instantiate(muzzleFlashPrefab, bulletInstantiatePosition.position, bulletInstantiatePosition.rotation);
        muzzle.transform.SetParent(bulletInstantiatePosition);
        Destroy(muzzle, 0.5f);
        if (gameObject.tag == "Player")
        {
            
            // The player aims at the point under the crosshair. A zero result falls back to the
            // muzzle's local right axis.
            if (PlayerFiring() != Vector3.zero)
            {
                dir = PlayerFiring() - bulletInstantiatePosition.position;
                dir = dir.normalized;
            }
            else
            {
                dir = bulletInstantiatePosition.transform.TransformDirection(Vector3.right);
            }
        }
        else
        {
            // An enemy aims at the player's position plus a random offset raised by 4. With a
            // range of 5, the height offset therefore runs from -1 to 8.
            Vector3 pos = GameObject.FindWithTag("Player").transform.position;
            int x = Random.Range(-FiringOpponentRange, FiringOpponentRange);
            int y = Random.Range(-FiringOpponentRange, FiringOpponentRange);
            int z = Random.Range(-FiringOpponentRange, FiringOpponentRange);
            pos += new Vector3(x, y+4, z);
            dir = pos - bulletInstantiatePosition.position;
            dir.Normalize();

        }
        GameObject instantiatedBullet = (GameObject)Instantiate(bulletPrefab, bulletInstantiatePosition.position, bulletInstantiatePosition.rotation);
        // LookAt takes a world point, so the point is 200 units from the muzzle along dir.
        instantiatedBullet.transform.LookAt(bulletInstantiatePosition.position + dir*200);
        instantiatedBullet.transform.RotateAround(instantiatedBullet.transform.position, Vector3.left, -90);
        // Damage in this class comes from the instant raycast in HurtOpponent, not from the
        // bullet's flight. The bullet also gets a velocity of 500 along dir.
        HurtOpponent(instantiatedBullet, dir);
        instantiatedBullet.GetComponent<Rigidbody>().velocity =  500f * dir;
        Destroy(instantiatedBullet, 3f);
        bulletsInClip--;
        if (bulletsInClip < 0)
        {
            bulletsInClip = 0;
        }
    }
    public void SingleShotComplete()
    {
        // Each call fires one bullet while the trigger is held and counts toward the burst counter
        // either way.
        if (firing && SkipBullets > -1)
        {
            Fire();
            
        }
        
        SkipBullets++;

    }
    public  void HurtOpponent(GameObject bullet, Vector3 direction)
    {
        Ray bulletRay = new Ray(bullet.transform.position, direction);
        RaycastHit hit;
        // The ray starts at the spawned bullet and reaches 400 units. When it hits something, that
        // bullet is destroyed after 1 second instead of Fire's 3.
        if(Physics.Raycast(bulletRay, out hit, 400f))
        {
            if (hit.collider.gameObject.name != "DummyBullet(Clone)" )
            {
                if (hit.collider.gameObject.GetComponent<FlammableOilDrumBehaviour>() != null)
                {
                    // Any hit on an object carrying FlammableOilDrumBehaviour costs it 40 health,
                    // whatever tag it has.
                    hit.collider.gameObject.GetComponent<FlammableOilDrumBehaviour>().Health -= 40;
                }
                if (hit.collider.gameObject.tag == "Player")
                {
                    DamageDirectionPlayer d = hit.collider.gameObject.GetComponent<DamageDirectionPlayer>();
                    SoldierBehaviour s = hit.collider.gameObject.GetComponent<SoldierBehaviour>();

                    // Any shooter hitting the player deals a flat 2 damage and passes a scaled
                    // direction to DamageDirectionPlayer.
                    s.Health -= 2;
                    d.directionDamage = 500 * direction;
                    d.damageDone = true;
                    GameObject blood = Instantiate(BloodPrefab);
                    blood.transform.position = hit.point;
                    // The blood object has just been created, so its forward axis is still the
                    // prefab's, and the blood is removed when its emitter's maxEnergy runs out.
                    blood.transform.rotation = Quaternion.LookRotation(bulletRay.direction - blood.transform.TransformDirection(Vector3.forward));
                    EllipsoidParticleEmitter e = blood.GetComponentInChildren<EllipsoidParticleEmitter>();
                    Destroy(blood, e.maxEnergy);
                }
                else if(hit.collider.gameObject.tag == "BodyHitFront" && gameObject.tag != "Enemy")
                {
                    OnTargetShots++;
                    SoldierBehaviour s  = hit.collider.transform.GetComponentInParent<SoldierBehaviour>();
                    s.damageBodyPart = SoldierBehaviour.Hit.frontHit;
                    s.Health -= (int)(15 * damageMultiplier);
                    s.HurtBegin();
                    GameObject blood = Instantiate(BloodPrefab);
                    blood.transform.position = hit.point;
                    blood.transform.rotation = Quaternion.LookRotation(bulletRay.direction - blood.transform.TransformDirection(Vector3.forward));
                    EllipsoidParticleEmitter e = blood.GetComponentInChildren<EllipsoidParticleEmitter>();
                    Destroy(blood, e.maxEnergy);
                }
                else if(hit.collider.gameObject.tag == "BodyHitBack" && gameObject.tag != "Enemy")
                {
                    OnTargetShots++;
                    SoldierBehaviour s = hit.collider.transform.GetComponentInParent<SoldierBehaviour>();
                    s.damageBodyPart  = SoldierBehaviour.Hit.backHit;
                    s.Health -= (int)(15 * damageMultiplier);
                    s.HurtBegin();
                    GameObject blood = Instantiate(BloodPrefab);
                    blood.transform.position = hit.point;
                    blood.transform.rotation = Quaternion.LookRotation(bulletRay.direction - blood.transform.TransformDirection(Vector3.forward));
                    EllipsoidParticleEmitter e = blood.GetComponentInChildren<EllipsoidParticleEmitter>();
                    Destroy(blood, e.maxEnergy);
                }
                else if (hit.collider.gameObject.tag == "HeadShotFront"&& gameObject.tag != "Enemy")
                {
                    OnTargetShots++;
                    SoldierBehaviour s = hit.collider.transform.GetComponentInParent<SoldierBehaviour>();
                    s.damageBodyPart  = SoldierBehaviour.Hit.Headshotfront;
                    // A head zone takes 100 at once, which kills from full health without calling
                    // HurtBegin.
                    s.Health = s.Health - 100;
                    GameObject blood = Instantiate(BloodPrefab);
                    blood.transform.position = hit.point;
                    blood.transform.rotation = Quaternion.LookRotation(bulletRay.direction - blood.transform.TransformDirection(Vector3.forward));
                    EllipsoidParticleEmitter e = blood.GetComponentInChildren<EllipsoidParticleEmitter>();
                    Destroy(blood, e.maxEnergy);
                }
                else if (hit.collider.gameObject.tag == "HeadShotBack" && gameObject.tag != "Enemy")
                {
                    OnTargetShots++;
                    SoldierBehaviour s = hit.collider.transform.GetComponentInParent<SoldierBehaviour>();
                    s.damageBodyPart = SoldierBehaviour.Hit.HeadshotBack;
                    // A HeadShotBack hit spawns no blood, unlike the other head and body zones.
                    s.Health = s.Health - 100;
                }
                else if (hit.collider.gameObject.tag == "CrouchingBody" && gameObject.tag != "Enemy")
                {
                    OnTargetShots++;
                    SoldierBehaviour s = hit.collider.transform.GetComponentInParent<SoldierBehaviour>();
                    s.damageBodyPart = SoldierBehaviour.Hit.Crouching;
                    s.Health -= (int)(15 * damageMultiplier);
                    s.HurtBegin();
                    GameObject blood = Instantiate(BloodPrefab);
                    blood.transform.position = hit.point;
                    blood.transform.rotation = Quaternion.LookRotation(bulletRay.direction - blood.transform.TransformDirection(Vector3.forward));
                    EllipsoidParticleEmitter e = blood.GetComponentInChildren<EllipsoidParticleEmitter>();
                    Destroy(blood, e.maxEnergy);
                }
                else if (hit.collider.gameObject.tag == "CrouchingHead" && gameObject.tag != "Enemy")
                {
                    OnTargetShots++;
                    SoldierBehaviour s = hit.collider.transform.GetComponentInParent<SoldierBehaviour>();
                    s.damageBodyPart  = SoldierBehaviour.Hit.Headshotfront;
                    s.Health = s.Health - 100;
                    GameObject blood = Instantiate(BloodPrefab);
                    blood.transform.position = hit.point;
                    blood.transform.rotation = Quaternion.LookRotation(bulletRay.direction - blood.transform.TransformDirection(Vector3.forward));
                    EllipsoidParticleEmitter e = blood.GetComponentInChildren<EllipsoidParticleEmitter>();
                    Destroy(blood, e.maxEnergy);
                }
            }
            Destroy(bullet, 1);
        }
    }

    public bool FiringLineOfSight(GameObject TargetObj )
    {
        // Only non-player soldiers test line of sight; the player always gets false. Two rays
        // leave the muzzle, one aimed at the target raised by its Y scale and one 2 units lower.
        if (gameObject.tag != "Player")
        {
             Vector3 pos = TargetObj.transform.position;
            pos.y += TargetObj.transform.localScale.y;
            if (Health > 0)
            {
                Debug.DrawLine(bulletInstantiatePosition.position, pos);
            }
             Ray ray = new Ray(bulletInstantiatePosition.position, pos - bulletInstantiatePosition.position);
             RaycastHit rayHit;
             // The result is true only if the first collider hit belongs to the target object
             // itself, so a child collider blocks the check.
             if (Physics.Raycast(ray, out rayHit, 4000f))
                 if (rayHit.collider.gameObject == TargetObj)
                 {
                     return true;
                 }
            
            

             
             Vector3 pos2 = TargetObj.transform.position;
             pos2.y += TargetObj.transform.localScale.y - 2;
            if (Health > 0)
            {
                Debug.DrawLine(bulletInstantiatePosition.position, pos2);
            }
             Ray ray2 = new Ray(bulletInstantiatePosition.position, pos2 - bulletInstantiatePosition.position);
             RaycastHit rayHit2;
             if (Physics.Raycast(ray2, out rayHit2, 4000f))
                 if (rayHit2.collider.gameObject == TargetObj)
                 {
                     return true;
                 }
            
            

        }

        return false;
    }
    

    public void CrossHairEffect()
    {
        Ray ray = RectTransformUtility.ScreenPointToRay(Camera.main, manager.GunAim.transform.position);
        RaycastHit rayHit;
        // Six hit-zone tags turn the crosshair red and any other surface turns it cyan. If the ray
        // hits nothing, the colour stays as it was.
        if(Physics.Raycast(ray, out rayHit,2000f))
        {
          
            if(rayHit.collider.gameObject.tag == "BodyHitFront")
            {
                manager.GunAim.color = Color.red;
            }
            else if (rayHit.collider.gameObject.tag == "BodyHitBack")
            {
                manager.GunAim.color = Color.red;
            }
            else if ( rayHit.collider.gameObject.tag == "HeadShotFront")
            {
                manager.GunAim.color = Color.red;
            }
            else if (rayHit.collider.gameObject.tag == "HeadShotBack")
            {
                manager.GunAim.color = Color.red;
            }
            else if (rayHit.collider.gameObject.tag == "CrouchingBody")
            {
                manager.GunAim.color = Color.red;
            }
            else if (rayHit.collider.gameObject.tag == "CrouchingHead")
            {
                manager.GunAim.color = Color.red;
            }
            else
            {
                manager.GunAim.color = Color.cyan;
            }
        }
        
    }
    public Vector3 PlayerFiring()
    {
        // The ray runs through the crosshair's screen position. It returns the hit point within
        // 2000 units, also stored in target, or else a point 200 units along the ray.
        Ray ray = RectTransformUtility.ScreenPointToRay(Camera.main, manager.GunAim.transform.position);
        Vector3 endPoint = 200 * ray.direction + ray.origin;
        RaycastHit rayHit;
        if (Physics.Raycast(ray, out rayHit, 2000f))
        {
            target = rayHit.point;
            return target;
        }
        else return endPoint;
    }

    public void ClipDetaching()
    {
        // During a reload the clip moves to the reload anchor. The player also forwards each clip
        // step to WeaponsPlayer.
        GunClip.SetParent(ReloadingClipPosition);
        GunClip.localPosition = Vector3.zero;
        GunClip.localRotation = Quaternion.identity;
        if (gameObject.tag == "Player")
        {
            weapons.ClipDetaching();
            
        }
    }
    public void ClipAttaching()
    {
        GunClip.SetParent(Gun);
        // The restored pose is the one captured when this gun was last assigned.
        GunClip.localPosition = originalLocalPosition;
        GunClip.localRotation = originalLocalRotation;
        if (gameObject.tag == "Player")
        {
            weapons.ClipAttaching();
        }
        
    }
    public void LerpingGunPosition(Transform Weapon, Transform AssignedPosition)
    {
    }
    public IEnumerator lerping(Transform Weapon, Transform AssignedPosition)
    {

        // Each call moves the weapon the full distance at once and turns it by at most 2 degrees.
        // While singleShotAnimRunning stays true, it then starts a nested call and waits for it.
        Weapon.Translate( (AssignedPosition.position - Weapon.position), Space.World);
        Weapon.rotation = Quaternion.RotateTowards(Weapon.rotation, AssignedPosition.rotation, 2f);
        if (!singleShotAnimRunning)
        {
            yield break;
        }
        yield return StartCoroutine(lerping(Weapon, AssignedPosition));
    }
    public void AssigningGunPosition(Transform Weapon, Transform AssignedPosition)
    {
        // Callers pass Gun.parent, so this snaps the whole gun holder to the target's world pose
        // in a single frame.
        Weapon.position = AssignedPosition.position;
        Weapon.rotation = AssignedPosition.rotation;
    }

    public void Death()
    {
        
        if (gameObject.tag != "Player")
        {
            // For enemies, head zones set headShot and back zones clear frontDeath. Both head and
            // body kills give 5 XP, and head kills also count as headshots.
            if (damageBodyPart == Hit.HeadshotBack || damageBodyPart == Hit.Headshotfront)
            {
                headShot = true;
            }
            else if (damageBodyPart == Hit.backHit || damageBodyPart == Hit.frontHit)
            {
                headShot = false;
            }
            if (damageBodyPart == Hit.HeadshotBack || damageBodyPart == Hit.backHit)
            {
                frontDeath = false;
            }
            else if (damageBodyPart == Hit.Headshotfront || damageBodyPart == Hit.frontHit)
            {
                frontDeath = true;
            }
            if (headShot)
            {
                manager.XP.text = "+5 XP";
                manager.TotalKillXp = manager.TotalKillXp+5;
                manager.totalHeadShots++;
            }
            else
            {
                manager.XP.text = "+5 XP";
                manager.TotalKillXp = manager.TotalKillXp+5;
            }
            manager.XP.GetComponent<Animator>().SetTrigger("ON");
        }
        if (crouch)
        {
            m_Anim.SetFloat("Crouching", 1f);
        }
        else
        {
            m_Anim.SetFloat("Crouching", 0f);
        }
        
        if (headShot)
        {
            m_Anim.SetFloat("Head/Body", 1f);
        }
        else
        {
            m_Anim.SetFloat("Head/Body", 0f);
        }
        // The front blend is chosen when frontDeath is set, when the last hit was to the front or
        // when no hit was recorded.
        if (frontDeath || damageBodyPart == Hit.frontHit || damageBodyPart == Hit.none )
        {
            m_Anim.SetFloat("Front/Back", 1f);
        }
        else
        {
            m_Anim.SetFloat("Front/Back", 0f);
        }
        m_Anim.SetBool("Death", true);
        
    }
    void ColliderSwitch()
    {
        // Flattening the capsule and disabling this component stops all further Update work for
        // this soldier.
        capsule.height = 0f;
        capsule.radius = 0.1f;
        enabled = false;
    }

    public void reloadingComplete()
    {
        m_Anim.SetFloat("Reloading", 0f);
        reloading = false;
        // Reloading refills the clip to 30 and clears the flag that kept the Reloading blend at 1.
        bulletsInClip = 30;
    }
}
