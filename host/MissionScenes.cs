// The nine mission scenes ("scene1".."scene9"), built in code as their scene files would be: the shared
// player, canvas, prefabs and ground (MissionParts.cs), then each scene's objective script and objects,
// laid out ahead of the player (+Z) so each mission plays from the host's commands.
using UnityEngine;
using static MissionParts;

public static class MissionScenes
{
    public static void Build(int n)
    {
        Random.InitState(n);
        Prefabs();
        Solid("Ground", null, new Vector3(0, -0.5f, 0), Vector3.zero, new Vector3(400, 1, 400));
        Common.SoundManager();
        SoldierBehaviour player = Player();
        Canvas(player);
        // Scene 2 makes its own, after its doors.
        GameObject o = n == 2 ? null : new GameObject("Objectives");
        switch (n)
        {
            case 1: Scene1(o, player); break;
            case 2: Scene2(); break;
            case 3: Scene3(o); break;
            case 4: Scene4(o); break;
            case 5: Scene5(o); break;
            case 6: Scene6(o); break;
            case 7: Scene7(o); break;
            case 8: Scene8(o); break;
            default: Scene9(o); break;
        }
    }

    // Enemies one behind the other on the crosshair line; each hides the next from the player.
    static void Column(string prefix, int count, float z, float step, Transform parent = null, Vector3 face = default)
    {
        for (int i = 0; i < count; i++) Enemy(prefix + (i + 1), new Vector3(2, 0, z + i * step), false, parent, face);
    }

    static AreaReachedScript AreaAhead(string name, float z) { return Area(name, new Vector3(0, 2, z), new Vector3(16, 4, 4)); }

    // Reach the gate, through a building (its lintel blocks the resting camera's view of the head) past an
    // oil drum on the crosshair line.
    static void Scene1(GameObject o, SoldierBehaviour player)
    {
        scene1Objectives s = o.AddComponent<scene1Objectives>();
        s.area = Area("GateArea", new Vector3(0, 2, 13), new Vector3(16, 4, 6));
        s.changed = true;
        Solid("Lintel", null, new Vector3(0, 4.25f, 3.25f), Vector3.zero, new Vector3(10, 3.5f, 0.5f));
        Trigger("BuildingEntrance", null, new Vector3(0, 2, 3.25f), new Vector3(10, 4, 0.5f)).AddComponent<InsideBuildingCamerPos>().enter = true;
        Trigger("BuildingExit", null, new Vector3(0, 2, 6.75f), new Vector3(10, 4, 0.5f)).AddComponent<InsideBuildingCamerPos>();
        player.transform.Find("MainCamera").gameObject.AddComponent<NearPlaneClipingCamera>().HeadPlayer = player.transform.Find("Head").gameObject;
        OilDrum("OilDrum", new Vector3(2, 0, 8));
    }

    static NormalDoorOpen Door(string name, Vector3 hinge, float width, bool inverse)
    {
        GameObject h = Common.Obj(name, null, hinge);
        h.AddComponent<AudioSource>();
        NormalDoorOpen d = Trigger(name + "Trigger", h.transform, new Vector3(width / 2, 2, 0), new Vector3(width, 4, 1)).AddComponent<NormalDoorOpen>();
        d.InverseDirection = inverse;
        return d;
    }

    // Kill E1 (body zone on the line, 0.5 up), E2 and E3 (heads on the line); DoorA then opens on the way
    // to the tunnels, and DoorB, off the path, stays shut. The doors are built before the objectives, so they
    // have started when scene2Objectives switches them off.
    static void Scene2()
    {
        NormalDoorOpen[] doors = { Door("DoorA", new Vector3(-3, 0, 6), 6, false), Door("DoorB", new Vector3(-14, 0, 6), 4, true) };
        doors[0].otherDoor = doors[1];
        doors[1].otherDoor = doors[0];
        scene2Objectives s = new GameObject("Objectives").AddComponent<scene2Objectives>();
        s.doors = doors;
        Enemy("E1", new Vector3(2, 0.5f, 20));
        Enemy("E2", new Vector3(2, 0, 24));
        Enemy("E3", new Vector3(2, 0, 28));
        s.area = AreaAhead("TunnelArea", 12);
    }

    // Nine enemies, then General Clyne (inactive until they are dead) on the same line.
    static void Scene3(GameObject o)
    {
        scene3Objectives s = o.AddComponent<scene3Objectives>();
        Column("E", 9, 20, 3);
        s.General = Enemy("GeneralClyne", new Vector3(2, 0, 50)).gameObject;
        s.General.SetActive(false);
        s.changed = true;
    }

    static void Scene4(GameObject o)
    {
        scene4Objectives s = o.AddComponent<scene4Objectives>();
        Column("E", 3, 20, 4);
        s.area = AreaAhead("ServerRoom", 12);
    }

    // The reactor zone, with the helpers: crates that swap in containers (CratePlain's material matches
    // neither crate), Position markers, gizmo markers and the log viewer.
    static void Scene5(GameObject o)
    {
        o.AddComponent<scene5Objectives>().area = AreaAhead("ReactorZone", 12);
        GameObject green = Engine.NewPrefab("GreenContainer"), red = Engine.NewPrefab("RedContainer");
        string[] crates = { "CrateReference", "CrateGreen", "CrateRed", "CratePlain" };
        for (int i = 0; i < 4; i++)
        {
            GameObject c = Common.Obj(crates[i], null, new Vector3(-8, 0, 4 + 4 * i));
            c.AddComponent<MeshRenderer>().sharedMaterial = new Material("crate UV " + i + " (Instance)");
            ContainerSwap cs = c.AddComponent<ContainerSwap>();
            cs.prefabGreenContainer = green;
            cs.prefabRedContainer = red;
            cs.notAssignthisObject = cs.noteTransform = cs.assign = i == 0;
        }
        GameObject.Find("CrateReference").transform.localScale = new Vector3(2, 2, 2);
        Common.Obj("NotedMarker", null, new Vector3(6, 0, 4)).AddComponent<Position>().positionNoted = true;
        Position moved = Common.Obj("MovedMarker", null, new Vector3(6, 0, 8)).AddComponent<Position>();
        moved.position = new Vector3(6, 0, 20);
        moved.rotation = Quaternion.Euler(0, 90, 0);
        moved.positionApplied = true;
        Common.Obj("GizmoMarker1", null, new Vector3(-4, 0, 20)).AddComponent<ShowGizmos>();
        Common.Obj("GizmoMarker2", null, new Vector3(4, 0, 20)).AddComponent<ShowGizmos>();
        GameObject log = new GameObject("Reporter");
        log.AddComponent<Reporter>();
        log.AddComponent<ReporterGUI>();
    }

    static BombPlanting BombZone(string name, Vector3 pos)
    {
        GameObject z = Trigger(name, null, pos, new Vector3(8, 4, 4));
        Common.Obj(name + "Bomb", z.transform, new Vector3(0, -1.5f, 0));
        Common.Obj(name + "Marker", z.transform, new Vector3(0, 1, 0));
        BombPlanting b = z.AddComponent<BombPlanting>();
        b.ActionButton = ActionButton;
        b.bombPlanting = Common.Sprite("PlantBomb");
        b.bombDetonating = Common.Sprite("DetonateBomb");
        return b;
    }

    // Three bomb zones along the way, 8 apart.
    static void Scene6(GameObject o)
    {
        scene6Objectives s = o.AddComponent<scene6Objectives>();
        s.b1 = BombZone("BombZone1", new Vector3(0, 2, 6));
        s.b2 = BombZone("BombZone2", new Vector3(0, 2, 14));
        s.b3 = BombZone("BombZone3", new Vector3(0, 2, 22));
    }

    // The enemies' ways: E1 sees the player; E2 waits for E1's death, then walks its attack point; E3
    // (body on the line) wakes when hit and toggles between two standing points; E4 crouches, its head zone
    // on the line, and wakes when the player reaches AlarmArea; E5 patrols up and down the line.
    static void Scene7(GameObject o)
    {
        scene7Objectives s = o.AddComponent<scene7Objectives>();
        SoldierBehaviour e1 = Enemy("E1", new Vector3(2, 0, 20));
        SoldierBehaviour e2 = Enemy("E2", new Vector3(2, 0, 23));
        SoldierBehaviour e3 = Enemy("E3", new Vector3(2, 0.5f, 34));
        SoldierBehaviour e4 = Enemy("E4", new Vector3(2, 0.5f, 42), true);
        SoldierBehaviour e5 = Enemy("E5", new Vector3(2, 0, 48));
        EnemyDetectionScript d2 = e2.GetComponent<EnemyDetectionScript>();
        d2.distanceBasedTrigger = false;
        d2.SoldiersDeathBasedTrigger = true;
        d2.SoldiersForDeathBasedTrigger = new[] { e1 };
        e2.GetComponent<AISoldierTargetAquiring>().wayPointsToAttackingPoint = new[] { Point("E2AttackPoint", new Vector3(2, 0, 30)) };
        e3.GetComponent<EnemyDetectionScript>().distanceBasedTrigger = false;
        e3.GetComponent<AISoldierTargetAquiring>().ToggleStandingPoints = new[] { Point("E3StandA", new Vector3(2, 0.5f, 34)), Point("E3StandB", new Vector3(2, 0.5f, 38)) };
        EnemyDetectionScript d4 = e4.GetComponent<EnemyDetectionScript>();
        d4.distanceBasedTrigger = false;
        d4.AreaReachedBasedTrigger = true;
        d4.AreaForReachedBasedTrigger = Area("AlarmArea", new Vector3(0, 2, 4), new Vector3(16, 4, 1)).gameObject;
        e5.GetComponent<AISoldierTargetAquiring>().wayPoints = new[] { Point("E5PatrolA", new Vector3(2, 0, 48)), Point("E5PatrolB", new Vector3(2, 0, 56)) };
        s.area = AreaAhead("GateArea", 12);
    }

    static void Scene8(GameObject o)
    {
        scene8Objectives s = o.AddComponent<scene8Objectives>();
        s.area1 = AreaAhead("WarHeadStore", 6);
        s.area2 = AreaAhead("ServerRoom", 14);
        s.area3 = AreaAhead("Exit", 22);
    }

    static SeekSteer Tank(string name, float x, Transform ways, GameObject shell)
    {
        GameObject t = Common.Obj(name, null, new Vector3(x, 0, 30));
        t.transform.LookAt(new Vector3(0, 0, 30));
        t.AddComponent<Rigidbody>().useGravity = false;
        t.AddComponent<NavMeshAgent>();
        Solid("Main_Body", t.transform, Vector3.zero, new Vector3(0, 0.75f, 0), new Vector3(4, 1.5f, 4)).gameObject.tag = "Vehicle";
        GameObject turret = Common.Obj(name + "Turret", t.transform, new Vector3(0, 1.5f, 0));
        turret.AddComponent<TargetPlayerTank>();
        Transform muzzle = Common.Obj(name + "Muzzle", turret.transform, new Vector3(0, 0.5f, 3)).transform;
        if (shell != null)
        {
            TankFiringScript f = turret.AddComponent<TankFiringScript>();
            f.shellPrefab = shell;
            f.muzzle = muzzle;
        }
        SeekSteer s = t.AddComponent<SeekSteer>();
        s.Ways = ways;
        s.speed = 5;
        s.driving = true;
        return s;
    }

    // Plant the bomb at BombZone (z 22..26) on the convoy's road, walk on out of the zone, detonate it
    // with Action when the lead tank is near (the convoy turns at (0,0,30) toward the gate at z 50): the
    // tanks stop, the sitting ducks go and the Enemies group comes; kill them, reach WarHeads (z 30..34).
    // The convoy or the player reaching the gate first ends the mission.
    static void Scene9(GameObject o)
    {
        scene9Objectives s = o.AddComponent<scene9Objectives>();
        s.changed = true;
        GameObject zone = BombZone("BombZone", new Vector3(0, 2, 24)).gameObject;
        GameObject bomb = zone.transform.GetChild(0).gameObject;
        Common.Obj("BombLight", bomb.transform, Vector3.zero).AddComponent<MeshRenderer>().sharedMaterial = new Material("BombLight");
        Common.Obj("BombCase", bomb.transform, Vector3.zero);
        BombBehaviour b = bomb.AddComponent<BombBehaviour>();
        b.color1 = Color.red;
        b.ExplosionPrefab = Explosion;
        Transform group = Common.Obj("Enemies", null, Vector3.zero).transform;
        Column("E", 7, 36, 3, group, new Vector3(0, 0, 28));
        group.gameObject.SetActive(false);
        b.Enemies = group.gameObject;
        b.SittingDuck1 = Enemy("SittingDuck1", new Vector3(-12, 0, 40)).gameObject;
        b.Sittingduck2 = Enemy("SittingDuck2", new Vector3(-16, 0, 40)).gameObject;
        foreach (GameObject duck in new[] { b.SittingDuck1, b.Sittingduck2 })
        {
            EnemyDetectionScript d = duck.GetComponent<EnemyDetectionScript>();
            d.distanceBasedTrigger = d.hitBasedTrigger = false;
        }
        // The second duck patrols a single way point: it walks there and stays.
        b.Sittingduck2.GetComponent<AISoldierTargetAquiring>().wayPoints = new[] { Point("DuckPost", new Vector3(-16, 0, 44)) };
        Transform ways = Point("TankWays", new Vector3(60, 0, 30));
        float[,] w = { { 30, 30 }, { 0, 30 }, { 0, 50 }, { 0, 80 } };
        for (int i = 0; i < 4; i++) Common.Obj("TankWay" + (i + 1), ways, Vector3.zero).transform.position = new Vector3(w[i, 0], 0, w[i, 1]);
        GameObject shell = Engine.NewPrefab("TankShell");
        shell.AddComponent<Rigidbody>().useGravity = false;
        s.tank = Tank("Tank1", 60, ways, shell);
        Tank("Tank2", 70, ways, null);
        GameObject gate = Common.Obj("Gate", null, new Vector3(0, 0, 50));
        gate.AddComponent<Animator>();
        MainGateBehavior a = Trigger("GateTriggerA", gate.transform, new Vector3(0, 2, -1), new Vector3(20, 4, 1)).AddComponent<MainGateBehavior>();
        MainGateBehavior c = Trigger("GateTriggerB", gate.transform, new Vector3(0, 2, 1), new Vector3(20, 4, 1)).AddComponent<MainGateBehavior>();
        a.value = 1;
        c.value = -1;
        a.otherColl = c;
        c.otherColl = a;
        s.GateScript = a;
        s.destReach = Area("WarHeads", new Vector3(0, 2, 32), new Vector3(10, 4, 4)).gameObject;
    }
}
