// What the nine mission scenes share, built in code as their scene files would hand it over: the player,
// the enemies, the mission canvas, the prefabs, areas and triggers. Layout: the player starts at the origin
// facing +Z; in the firing pose the crosshair ray runs straight ahead at x = 2, height 1.75, so it meets the
// head zone of an enemy standing at x = 2 and the body zone of one standing 0.5 higher.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;

// The Fire button's event trigger: pointer down and up reach the menu manager's handlers.
public class PointerRelay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Both delegates are called directly, so both must be set before the first press; Canvas sets
    /// them to the manager's FireBegin and FireEnd.
    /// </summary>
    public Action down, up;
    public void OnPointerDown(PointerEventData data) { down(); }
    public void OnPointerUp(PointerEventData data) { up(); }
}

// The soldiers' animator controller ends in the death state, which plays no other clip: entering it ends
// the firing, reloading and throwing clips' events.
public class DeathState : MonoBehaviour
{
    /// <summary>
    /// Soldier adds the Death clip event that calls this at 0.05 s, alongside ColliderSwitch at the
    /// same time.
    /// </summary>
    void DeathStateEntered() { GetComponent<Animator>().enabled = false; }
}

public static class MissionParts
{
    /// <summary>
    /// Shared by every soldier that Soldier builds. Prefabs has to run before Soldier, Player,
    /// Enemy and OilDrum, or those get null references.
    /// </summary>
    static GameObject bullet, flash, blood, grenade;
    /// <summary>
    /// Explosion is reused by grenades, oil drums and the bombs of the scenes. ActionButton is set
    /// by Canvas and read by the bomb zones, so Canvas must run before them.
    /// </summary>
    public static GameObject Explosion, ActionButton;

    public static void Prefabs()
    {
        bullet = Engine.NewPrefab("DummyBullet");
        // Layer 2 is Unity's Ignore Raycast layer, so raycasts pass through bullets.
        bullet.layer = 2;
        // With no gravity the bullet keeps a straight line. Its trigger sphere, radius 0.1,
        // reports overlaps to BulletCollisionScript without any physical bounce.
        bullet.AddComponent<Rigidbody>().useGravity = false;
        SphereCollider c = bullet.AddComponent<SphereCollider>();
        c.radius = 0.1f;
        c.isTrigger = true;
        bullet.AddComponent<BulletCollisionScript>();
        flash = Engine.NewPrefab("MuzzleFlash");
        blood = Engine.NewPrefab("Blood");
        // BloodDrops is a child of the blood prefab, and its emitter's particles last at most 1 s.
        Common.Obj("BloodDrops", blood.transform, Vector3.zero).AddComponent<EllipsoidParticleEmitter>().maxEnergy = 1f;
        Explosion = Engine.NewPrefab("Explosion");
        Explosion.AddComponent<AudioSource>();
        // Each explosion carries its own impact prefab.
        Explosion.AddComponent<BombImpactEffect>().impactPrefab = Engine.NewPrefab("Impact");
        grenade = Engine.NewPrefab("Grenade");
        GrenadeBehavior g = grenade.AddComponent<GrenadeBehavior>();
        g.ExplosionPrefab = Explosion;
        // The three radius lists start empty rather than null.
        g.soldiersInRadius1 = new List<SoldierBehaviour>();
        g.soldiersInRadius2 = new List<SoldierBehaviour>();
        g.soldiersInRadius3 = new List<SoldierBehaviour>();
    }

    public static BoxCollider Solid(string name, Transform parent, Vector3 pos, Vector3 center, Vector3 size)
    {
        // center and size are in the collider's local space, so the box is offset from pos by
        // center.
        BoxCollider b = Common.Obj(name, parent, pos).AddComponent<BoxCollider>();
        b.center = center;
        b.size = size;
        return b;
    }

    // A trigger volume on the Ignore Raycast layer, so the crosshair and shots pass through it.
    public static GameObject Trigger(string name, Transform parent, Vector3 pos, Vector3 size)
    {
        // Triggers use a zero center, so the box is centred on pos.
        BoxCollider b = Solid(name, parent, pos, Vector3.zero, size);
        b.isTrigger = true;
        b.gameObject.layer = 2;
        return b.gameObject;
    }

    public static AreaReachedScript Area(string name, Vector3 pos, Vector3 size)
    {
        // Areas have no parent, so pos is a world position.
        return Trigger(name, null, pos, size).AddComponent<AreaReachedScript>();
    }

    public static void OilDrum(string name, Vector3 pos)
    {
        // The drum box is 1.2 x 2 x 1.2 with its centre raised by 1, so it covers y 0 to 2 above
        // pos. At (2, 0, 8) it spans x 1.4 to 2.6 and reaches the crosshair height of 1.75.
        FlammableOilDrumBehaviour d = Solid(name, null, pos, new Vector3(0, 1, 0), new Vector3(1.2f, 2, 1.2f)).gameObject.AddComponent<FlammableOilDrumBehaviour>();
        d.ExplosionPrefab = Explosion;
        d.soldiersInRadius1 = new List<SoldierBehaviour>();
        d.soldiersInRadius2 = new List<SoldierBehaviour>();
        d.soldiersInRadius3 = new List<SoldierBehaviour>();
    }

    // What player and enemy have alike: the animator with its clip events, the guns on a holder, the poses
    // the holder moves to, the muzzle and the grenade hand (m and hand are local positions).
    static SoldierBehaviour Soldier(string name, Vector3 pos, string tag, string[] guns, int gun, Vector3 m, Vector3 hand)
    {
        // The soldier is made at the scene root, so pos is a world position; Enemy may reparent it
        // afterwards.
        GameObject g = Common.Obj(name, null, pos);
        Transform t = g.transform;
        g.tag = tag;
        // Kinematic: code and the animator move the body, not the physics engine.
        g.AddComponent<Rigidbody>().isKinematic = true;
        g.AddComponent<AudioSource>();
        Animator a = g.AddComponent<Animator>();
        // Clip events by clip, time and handler name. Reloading fires ClipDetaching, ClipAttaching
        // and reloadingComplete at 0.3, 0.8 and 1 s, and ThrowGrenade fires GrenadeInstantiate,
        // AnimThrowGrenade and GrenadeThrowEnd at 0.2, 0.5 and 0.8 s.
        a.AddEvent("FireCrouchProne", 0.1f, "SingleShotComplete", true);
        a.AddEvent("FireCrouchProne", 0.1f, "SingleShotEnd", true);
        a.AddEvent("Reloading", 0.3f, "ClipDetaching");
        a.AddEvent("Reloading", 0.8f, "ClipAttaching");
        a.AddEvent("Reloading", 1f, "reloadingComplete");
        a.AddEvent("ThrowGrenade", 0.2f, "GrenadeInstantiate");
        a.AddEvent("ThrowGrenade", 0.5f, "AnimThrowGrenade");
        a.AddEvent("ThrowGrenade", 0.8f, "GrenadeThrowEnd");
        a.AddEvent("hurt", 0.5f, "HurtDone");
        a.AddEvent("Death", 0.05f, "ColliderSwitch");
        a.AddEvent("Death", 0.05f, "DeathStateEntered");
        g.AddComponent<DeathState>();
        WeaponsPlayer w = g.AddComponent<WeaponsPlayer>();
        // The holder sits at m, and every gun hangs under it, so moving the holder moves all the
        // guns.
        Transform holder = Common.Obj(name + "GunHolder", t, m).transform;
        w.Guns = new GameObject[guns.Length];
        w.GunsClips = new GameObject[guns.Length];
        w.GunShots = new AudioClip[guns.Length];
        // Guns, GunsClips and GunShots share index i, so gun i, its clip object and its shot sound
        // stay aligned. Each clip sits 0.2 below and 0.1 ahead of its gun.
        for (int i = 0; i < guns.Length; i++)
        {
            w.Guns[i] = Common.Obj(guns[i], holder, Vector3.zero);
            w.GunsClips[i] = Common.Obj(guns[i] + "Clip", w.Guns[i].transform, new Vector3(0, -0.2f, 0.1f));
            w.GunShots[i] = Common.Clip(guns[i] + "Shot");
        }
        // gun must be a valid index into guns, because Gun and GunClip are read from that entry
        // below.
        w.GunSelected = gun;
        w.ClipOut = Common.Clip("ClipOut");
        w.ClipIn = Common.Clip("ClipIn");
        w.HeyThereSound = Common.Clip("HeyThere");
        SoldierBehaviour s = g.AddComponent<SoldierBehaviour>();
        s.Gun = w.Guns[gun].transform;
        s.GunClip = w.GunsClips[gun].transform;
        // pose makes a child marker of the soldier at local position p, named after the soldier.
        Func<string, Vector3, Transform> pose = (n, p) => Common.Obj(name + n, t, p).transform;
        // Every pose is an offset from m. For the player, m = (1, 1.75, 0.9), so the crouch pose
        // is (1, 1.15, 0.9) and the muzzle is (1, 1.75, 1.0).
        s.FiringPosition = pose("FirePose", m);
        s.restingPosition = pose("RestPose", m + new Vector3(0, -0.3f, -0.2f));
        s.crouchingPosition = pose("CrouchPose", m + new Vector3(0, -0.6f, 0));
        s.ThrowingGrenadeStandingPosition = pose("ThrowPose", m + new Vector3(-0.2f, -0.3f, -0.4f));
        s.ThrowingGrenadeCrouchingPosition = pose("ThrowCrouchPose", m + new Vector3(-0.2f, -0.8f, -0.4f));
        s.ReloadingClipPosition = pose("ClipHand", m + new Vector3(-0.2f, -0.2f, 0));
        s.bulletInstantiatePosition = pose("Muzzle", m + new Vector3(0, 0, 0.1f));
        s.GrenadeHandHoldingPosition = pose("GrenadeHand", hand);
        // All soldiers get the same four prefabs that Prefabs stored.
        s.bulletPrefab = bullet;
        s.muzzleFlashPrefab = flash;
        s.BloodPrefab = blood;
        s.GrenadePrefab = grenade;
        return s;
    }

    // The player: a 3 x 5 x 3 body; its camera rests behind and above, and fires from over the right
    // shoulder (outside the body, so the crosshair ray misses it); the grenade hand is outside the body too.
    public static SoldierBehaviour Player()
    {
        // The player holds all five shop guns in MenuScene order and starts with gun 3,
        // AssaultRifle.
        SoldierBehaviour s = Soldier("Player", Vector3.zero, "Player", MenuScene.Guns, 3, new Vector3(1, 1.75f, 0.9f), new Vector3(2.5f, 3, 0.5f));
        GameObject g = s.gameObject;
        CapsuleCollider c = g.AddComponent<CapsuleCollider>();
        // With center 2.5 and height 5, the capsule stands on the ground from y 0 to 5.
        c.center = new Vector3(0, 2.5f, 0);
        c.radius = 1.5f;
        c.height = 5;
        g.AddComponent<ThirdPersonCharacter>();
        g.AddComponent<ThirdPersonUserControl>();
        g.AddComponent<DamageDirectionPlayer>();
        // The camera is a child of the player, so it follows it: 4 up, 6 back and tilted 10
        // degrees down.
        GameObject cam = Common.Obj("MainCamera", g.transform, new Vector3(0, 4, -6));
        cam.tag = "MainCamera";
        cam.transform.localRotation = Quaternion.Euler(10, 0, 0);
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        // This firing camera pose, at x = 2 and height 1.75, is where the crosshair line the
        // scenes place enemies on runs from.
        s.firingPositionCamera = Common.Obj("FiringCamPose", g.transform, new Vector3(2, 1.75f, -3));
        s.InsideBuildingCamTransform = Common.Obj("InsideCamPose", g.transform, new Vector3(0, 3.5f, -2)).transform;
        s.InsideBuildingCamTransform.localRotation = Quaternion.Euler(10, 0, 0);
        // A marker near the top of the body; scene 1 hands it to NearPlaneClipingCamera.
        Common.Obj("Head", g.transform, new Vector3(0, 4.5f, 0));
        return s;
    }

    static void Zone(string name, Transform parent, string tag, float y, float h, float z, float d)
    {
        // Every zone is a trigger 1.2 wide. y and h set its centre height and height, and z and d
        // set its centre depth and depth, all in the parent's space.
        BoxCollider b = Solid(name, parent, Vector3.zero, new Vector3(0, y, z), new Vector3(1.2f, h, d));
        b.isTrigger = true;
        b.gameObject.tag = tag;
    }

    // An enemy: a 1 x 2 x 1 body facing `face`, its hit zones sticking out of it (front ones toward its
    // forward), its health bar above; detected by distance with line of sight and by a hit unless changed.
    public static SoldierBehaviour Enemy(string name, Vector3 pos, bool crouch = false, Transform parent = null, Vector3 face = default)
    {
        // Each enemy carries one gun, Rifle, at index 0, and its poses are offset from m = (0.2,
        // 1.3, 0.3).
        SoldierBehaviour s = Soldier(name, pos, "Enemy", new[] { "Rifle" }, 0, new Vector3(0.2f, 1.3f, 0.3f), new Vector3(0.6f, 1.5f, 0));
        GameObject g = s.gameObject;
        Transform t = g.transform;
        // Passing true to SetParent keeps the world position pos under the new parent.
        if (parent != null) t.SetParent(parent, true);
        // The target is taken at the enemy's own height, so it only turns about the vertical axis.
        // With the default face it looks toward the world origin, where the player starts.
        t.LookAt(new Vector3(face.x, pos.y, face.z));
        s.crouch = crouch;
        CapsuleCollider c = g.AddComponent<CapsuleCollider>();
        c.center = new Vector3(0, 1, 0);
        g.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
        g.AddComponent<AICharacterControl>();
        AISoldierTargetAquiring ai = g.AddComponent<AISoldierTargetAquiring>();
        // The chained assignment makes all three fields one shared empty array. The scenes give a
        // field a new array rather than writing into this one.
        ai.wayPoints = ai.ToggleStandingPoints = ai.wayPointsToAttackingPoint = new Transform[0];
        ai.waitPatrolTime = 2;
        ai.waitAttackPositionTime = 3;
        EnemyDetectionScript d = g.AddComponent<EnemyDetectionScript>();
        d.distanceBasedTrigger = d.hitBasedTrigger = true;
        d.SoldiersForDeathBasedTrigger = new SoldierBehaviour[0];
        s.Colliders = Common.Obj(name + "Zones", t, Vector3.zero);
        s.StandingTriggers = Common.Obj(name + "Standing", s.Colliders.transform, Vector3.zero);
        Transform st = s.StandingTriggers.transform;
        // Standing zones: the body spans y 0 to 1.5 and the head 1.5 to 2. Front zones reach 0 to
        // 0.8 ahead and back zones 0.8 behind. On the ground at x = 2 the line at 1.75 hits the
        // head; raised 0.5 it meets local 1.25, the body.
        Zone(name + "BodyFront", st, "BodyHitFront", 0.75f, 1.5f, 0.4f, 0.8f);
        Zone(name + "BodyBack", st, "BodyHitBack", 0.75f, 1.5f, -0.4f, 0.8f);
        Zone(name + "HeadFront", st, "HeadShotFront", 1.75f, 0.5f, 0.4f, 0.8f);
        Zone(name + "HeadBack", st, "HeadShotBack", 1.75f, 0.5f, -0.4f, 0.8f);
        s.CrouchingTriggers = Common.Obj(name + "Crouching", s.Colliders.transform, Vector3.zero);
        // Crouching zones are centred front to back and are 1.6 deep: the body spans y 0 to 1 and
        // the head 1 to 1.5.
        Zone(name + "CrouchBody", s.CrouchingTriggers.transform, "CrouchingBody", 0.5f, 1, 0, 1.6f);
        Zone(name + "CrouchHead", s.CrouchingTriggers.transform, "CrouchingHead", 1.25f, 0.5f, 0, 1.6f);
        // The health bar is a UI element under the enemy, 2.4 up, turned by FacingPlayer.
        GameObject bar = Common.Ui(name + "HealthBar", t, 0, 2.4f);
        bar.AddComponent<FacingPlayer>();
        Common.Picture(name + "Health", bar.transform, "EnemyHealth");
        return s;
    }

    public static Transform Point(string name, Vector3 pos) { return Common.Obj(name, null, pos).transform; }

    static GameObject Panel(string name, Transform parent)
    {
        GameObject g = Common.Ui(name, parent);
        // Like the menu panels, every overlay built with this starts hidden.
        g.SetActive(false);
        return g;
    }

    // A results row: heading, amount, XP multiplier, a divider (unused) and the coin multiplier.
    static GameObject Row(string name, Transform parent, float y)
    {
        // The row's labels sit at x 0, 200, 300, 350 and 400 from the row, and only the two
        // multiplier labels get Animators.
        Transform r = Common.Ui(name, parent, 0, y).transform;
        Common.Label(name + "Heading", r, name);
        Common.Label(name + "Amount", r, "", 200);
        Common.Label(name + "XPx", r, "x XP", 300).gameObject.AddComponent<Animator>();
        Common.Ui(name + "Divider", r, 350);
        Common.Label(name + "Coinx", r, "x $", 400).gameObject.AddComponent<Animator>();
        return r.gameObject;
    }

    // The mission canvas: HUD, touch aim area, pause, game-over and level-clear menus, the result popup with
    // its tally (LevelClearGameOverScript on the canvas), the objective banner and the Action button, whose
    // button handler presses the virtual Action button.
    public static InGameCanvasMenuManager Canvas(SoldierBehaviour player)
    {
        // The canvas has no parent, so all HUD positions below are pixel offsets from its origin.
        Transform c = Common.Ui("MissionCanvas", null).transform;
        InGameCanvasMenuManager m = c.gameObject.AddComponent<InGameCanvasMenuManager>();
        // The canvas Animator calls OnLevelClearGameOverMenu 2 s into its change clip.
        c.gameObject.AddComponent<Animator>().AddEvent("change", 2f, "OnLevelClearGameOverMenu");
        m.player = player;
        Transform hud = Common.Ui("HUD", c).transform;
        m.hud = hud.gameObject;
        m.Health = Common.Picture("Health", hud, "HealthBar", 160, 680);
        m.GrenadeAmountText = Common.Label("GrenadeAmount", hud, "0", 1200, 420);
        m.MedicAmountText = Common.Label("MedicAmount", hud, "0", 1200, 320);
        m.MagazineAmountText = Common.Label("MagazineAmount", hud, "30/30", 1100, 60);
        GameObject area = Common.Picture("AimArea", hud, null, 640, 360).gameObject;
        area.AddComponent<TouchPad>();
        // TouchPad and the aim control share the one full-size picture at the canvas centre, under
        // the crosshair.
        area.AddComponent<GunAimRotationTouchControl>();
        m.GunAim = Common.Picture("GunAim", hud, "Crosshair", 640, 360);
        m.GunAim.gameObject.AddComponent<Animator>();
        m.DamageDirection = Common.Picture("DamageDirection", hud, "DamageArrow", 640, 360);
        m.XP = Common.Label("XPText", hud, "", 640, 480);
        m.XP.gameObject.AddComponent<Animator>();
        Common.Button("AimButton", hud, m.AimToggle, 1180, 160);
        // Fire gets no click listener; PointerRelay sends pointer down and pointer up separately
        // to FireBegin and FireEnd.
        m.FireButton = Common.Button("FireButton", hud, null, 1060, 160).gameObject;
        PointerRelay fire = m.FireButton.AddComponent<PointerRelay>();
        fire.down = m.FireBegin;
        fire.up = m.FireEnd;
        m.GrenadeThrowButton = Common.Button("GrenadeButton", hud, m.GrenadeUse, 1200, 460).gameObject;
        Common.Button("MedicButton", hud, m.MedicUse, 1200, 360);
        Common.Button("ReloadButton", hud, m.Reloading, 1100, 100);
        m.toggleCrouch = Common.Button("CrouchButton", hud, m.CrouchToggle, 1180, 260).GetComponent<Image>();
        m.Standing = Common.Sprite("Standing");
        m.Crouching = Common.Sprite("Crouching");
        // The crouch toggle starts on the Standing sprite.
        m.toggleCrouch.sprite = m.Standing;
        Common.Button("PauseButton", hud, m.PauseButton, 1240, 680);
        // The static field keeps this button for the bomb zones the scenes build later; it is
        // hidden until something shows it.
        ActionButton = Common.Button("ActionButton", hud, m.ActionButton, 960, 160).gameObject;
        ButtonHandler action = ActionButton.AddComponent<ButtonHandler>();
        action.Name = "Action";
        // Common.Button added m.ActionButton first, so one click runs it and then sets the down
        // state of the virtual button named Action.
        ActionButton.GetComponent<Button>().onClick.AddListener(action.SetDownState);
        ActionButton.SetActive(false);
        GameObject banner = Common.Ui("ObjBanner", c, 640, 620);
        banner.AddComponent<Animator>();
        Common.Label("ObjDisplayText", banner.transform).gameObject.tag = "ObjDisplayText";

        m.pauseMenu = Panel("PauseMenu", c);
        Common.Button("ResumeButton", m.pauseMenu.transform, m.ResumeButton, 640, 460);
        Common.Button("RestartButton", m.pauseMenu.transform, m.RestartButton, 640, 360);
        Common.Button("QuitButton", m.pauseMenu.transform, m.QuitButton, 640, 260);
        m.gameOverMenu = Panel("GameOverMenu", c);
        Common.Button("GameOverRestartButton", m.gameOverMenu.transform, m.RestartButton, 540, 100);
        Common.Button("GameOverQuitButton", m.gameOverMenu.transform, m.QuitButton, 740, 100);
        m.levelClearMenu = Panel("LevelClearMenu", c);
        // Only NextLevelButton is stored, as nextLevelLastScene; the quit button beside it is not
        // kept.
        m.nextLevelLastScene = Common.Button("NextLevelButton", m.levelClearMenu.transform, m.NextLevelButton, 740, 100).gameObject;
        Common.Button("LevelClearQuitButton", m.levelClearMenu.transform, m.QuitButton, 540, 100);

        m.levelClearPopUp = Panel("ResultPopUp", c);
        Transform p = m.levelClearPopUp.transform;
        Common.Label("ResultText", p, "", 640, 600);
        // LevelClearGameOverScript goes on the canvas, not on the popup, but every row and label
        // it gets lives inside the popup.
        LevelClearGameOverScript r = c.gameObject.AddComponent<LevelClearGameOverScript>();
        r.killXp = Row("Kills", p, 500);
        r.headShotXp = Row("HeadShots", p, 440);
        r.accuracyXp = Row("Accuracy", p, 380);
        r.TotalXP = Common.Label("TotalXP", p, "", 640, 320);
        // The XP slider uses Common's 0 to 100 range.
        r.XP = Common.Slider("XPSlider", p, null);
        // Rank is a child of the badge, so it moves with the badge's animation.
        GameObject badge = Common.Ui("RankBadge", p, 400, 260);
        badge.AddComponent<Animator>();
        r.Rank = Common.Label("Rank", badge.transform);
        r.Coins = Common.Label("Coins", p, "", 640, 200);
        return m;
    }
}
