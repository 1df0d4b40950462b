using Xunit;

// Missions: deaths, pause, results, objectives, doors, convoy and helpers (jobs 17 to 23), driven through
// the host's commands from the menu, and the rules of the results and of the objectives' order.
public class ObjectiveTests
{
    const string Banner = "inspect ObjBanner;inspect ObjDisplayText";

    // Mission n reached from the menu, with the missions up to n open, the assault rifle and `more` prefs.
    static string Play(int n, string commands, string more = "")
    {
        return HostRun.Mission(n, commands, "LevelsUnlocked=" + n + ";GunSelected=3;" + more);
    }

    static List<string> Seen(string o, string name) { return HostRun.Seen(o, name); }
    static string Text(string inspected) { return inspected.Split("text=\"")[1].Split('"')[0]; }
    static List<List<string>> Screens(string o) { return HostRun.Screens(o); }
    static void Check(List<string> screen, string spec) { HostRun.Check(screen, spec); }

    [Fact]
    public void Job17_DeathsGiveXpOnceRemoveTheBodyAndEndTheMission()
    {
        // E1 dies to body hits; then, closer, E2 shoots the player down.
        string o = Play(2, "frames 2;click AimButton;frames 2;down FireButton;frames 64;up FireButton;inspect E1;inspect E2;inspect XPText;"
            + "axis Vertical 1;frames 230;axis Vertical 0;frames 100;inspect E1;frames 60;inspect E1;inspect MissionCanvas;frames 900;inspect Player;inspect ResultText");
        var e1 = Seen(o, "E1");
        Assert.Contains("tag=Dead", e1[0]);
        Assert.Contains("tag=Enemy", Seen(o, "E2")[0]);
        Assert.Equal("+5 XP", Text(Seen(o, "XPText")[0]));
        Assert.Contains("tag=Dead", e1[1]); // 5.5 s after its death
        Assert.Equal("-", e1[2]);           // 6.5 s after
        Assert.Equal("5", HostRun.Field(o, "TotalKillXp"));
        Assert.Equal("0", HostRun.Field(o, "totalHeadShots"));
        Assert.Equal("0", HostRun.Field(o, "Health"));
        Assert.Equal("GAME OVER", Text(Seen(o, "ResultText")[0]));
    }

    [Fact]
    public void Job18_PauseStopsTimeAndResumesRestartsOrQuits()
    {
        string o = Play(1, "frames 2;axis Vertical 1;click PauseButton;frames 1;show;frames 30;inspect Player;click ResumeButton;frames 29;inspect Player;"
            + "click PauseButton;click RestartButton;frames 28;inspect Player;click PauseButton;click QuitButton;frames 1;inspect MainCamera;frames 30;inspect MainCamera");
        string mission = o[o.IndexOf("scene loaded: scene1")..];
        Assert.Contains("ad: video shown", mission[..mission.IndexOf("scene scene1")]);
        Check(Screens(o)[0], "PauseMenu|ResumeButton|RestartButton|QuitButton|-HUD|-AimButton");
        var p = Seen(o, "Player");
        Assert.StartsWith("Player position=(0.0, 0.0, 0.0)", p[0]);
        Assert.StartsWith("Player position=(0.0, 0.0, 2.0)", p[1]);
        Assert.Equal(2, o.Split("scene loaded: scene1 (1)").Length - 1);
        Assert.StartsWith("Player position=(0.0, 0.0, 1.9)", p[2]); // restarted from the origin, time running
        Assert.Contains("scene loaded: MainMenu (0)", mission);
        var cam = Seen(o, "MainCamera");
        Assert.NotEqual(cam[0].Split(" tag")[0], cam[1].Split(" tag")[0]);
    }

    [Fact]
    public void Job19_ResultsTallySaveAndLeadOn()
    {
        // Fire held kills the ten in scene 3 (10 x 5 + 10 x 15 + 100% = 300, times rank 2 from 450 saved); it stops at
        // the clear. The count, skipped by a key, ends on the saved XP, past rank 1's limit of 500.
        string o = Play(3, "click AimButton;down FireButton;frames 100;show;key Space;frames 20;show;frames 300;show;prefs;click NextLevelButton", "XPLevel=450");
        Assert.Contains("banner: destroyed\nsound: LevelClearSound on SoundManager\n", o);
        Assert.DoesNotContain("Shot on Player", o[o.IndexOf("LevelClearSound")..]);
        Assert.Contains("ad: rewardedVideo shown", o);
        var s = Screens(o);
        Check(s[0], "ResultText text=\"LEVEL CLEAR\"|KillsAmount text=\"10 / 10\"|HeadShotsAmount text=\"10\"|AccuracyAmount text=\"100%\"|"
            + "XPSlider value=450 (0 to 500)|Rank text=\"1\"|-LevelClearMenu|-HUD");
        Check(s[1], "TotalXP text=\"600 XP\"|XPSlider value=1050 (500 to 1500)|Rank text=\"2\"");
        Check(s[2], "LevelClearMenu|NextLevelButton|Coins text=\"3000 $\"");
        Assert.Contains("Coins=3000\nGunSelected=3\nLevelsUnlocked=4\n", o);
        Assert.Contains("XPLevel=1050\n", o);
        Assert.Contains("scene loaded: scene4 (4)", o);
    }

    // Each scene's way through; "B:text" checks the banner is open with that text, "B:-" that it is closed.
    // After it, the banner must be closed 250 frames on, the level clear and the next mission unlocked.
    [Theory]
    [InlineData(1, "frames 2;B:Reach the Gate;frames 228;B:Reach the Gate;frames 20;B:-;axis Vertical 1;frames 130;B:Reach the Gate")]
    [InlineData(2, "frames 2;B:Eliminate All Enemies;click AimButton;frames 2;down FireButton;frames 130;up FireButton;B:Find the Path to UnderGround Tunnels;"
        + "axis Vertical 1;frames 140;B:Find the Path to UnderGround Tunnels")]
    [InlineData(3, "frames 2;B:Eliminate All Enemies;click AimButton;frames 2;down FireButton;frames 58;up FireButton;B:Find and Eliminate General Clyne;"
        + "down FireButton;frames 30;B:Find and Eliminate General Clyne")]
    [InlineData(4, "frames 2;B:Eliminate All Enemies;click AimButton;frames 2;down FireButton;frames 40;up FireButton;B:Find the Server Room;"
        + "axis Vertical 1;frames 140;B:Find the Server Room")]
    [InlineData(5, "frames 2;B:Infiltrate the Nuclear Reactor Zone;axis Vertical 1;frames 140;B:Infiltrate the Nuclear Reactor Zone")]
    // Scene 6's first press comes in a frame with no physics step.
    [InlineData(6, "frames 2;B:Plant 3 Bombs at Each Reactor;axis Vertical 1;frames 60;axis Vertical 0;frames 6;click ActionButton;frames 1;B:Plant Remaining 2 Bombs;"
        + "axis Vertical 1;frames 120;axis Vertical 0;frames 1;button Action;B:Plant Remaining 1 Bomb;"
        + "axis Vertical 1;frames 120;axis Vertical 0;frames 1;button Action;frames 5;B:Plant Remaining 1 Bomb")]
    [InlineData(7, "frames 2;B:Eliminate All Enemies;click AimButton;frames 2;down FireButton;frames 150;up FireButton;B:Reach the Gate;"
        + "axis Vertical 1;frames 130;B:Reach the Gate")]
    [InlineData(8, "frames 2;B:Find WarHeads;axis Vertical 1;frames 60;B:WarHeads are missing. Access Server room to find its location;"
        + "frames 120;B:WarHeads on its way to another location. Escape the Place;frames 120;B:WarHeads on its way to another location. Escape the Place")]
    [InlineData(9, "frames 2;B:Plant the Bomb at Designated Position;axis Vertical 1;frames 318;axis Vertical 0;frames 1;button Action;B:Detonate the Tank to Stop the Convoy from Reaching Destination;"
        + "axis Vertical 1;frames 100;axis Vertical 0;frames 150;button Action;frames 2;B:Kill all Enemies;"
        + "click AimButton;frames 2;down FireButton;frames 80;up FireButton;B:Retrieve WarHeads;axis Vertical 1;frames 20;B:Retrieve WarHeads")]
    public void Job20_ObjectivesShowInOrderAndTheLastClearsTheLevel(int scene, string way)
    {
        var expected = new List<string>();
        var cmds = new List<string>();
        foreach (string c in (way + ";frames 250;B:-").Split(';'))
            if (c.StartsWith("B:")) { expected.Add(c[2..]); cmds.Add(Banner); }
            else cmds.Add(c);
        string o = Play(scene, string.Join(";", cmds) + ";inspect ResultText;prefs");
        var banner = Seen(o, "ObjBanner");
        var text = Seen(o, "ObjDisplayText");
        Assert.Equal(expected.Count, banner.Count);
        for (int i = 0; i < expected.Count; i++)
            if (expected[i] == "-") Assert.DoesNotContain("open/close=1", banner[i]);
            else
            {
                Assert.Contains("open/close=1", banner[i]);
                Assert.Equal(expected[i], Text(text[i]));
            }
        Assert.Equal("LEVEL CLEAR", Text(Seen(o, "ResultText")[0]));
        Assert.Contains("LevelsUnlocked=" + (scene + 1) + "\n", o);
    }

    [Fact]
    public void Job21_DoorsSwingOnceAndTheCameraFollowsTheBuilding()
    {
        string o = Play(2, "frames 2;inspect DoorATrigger;click AimButton;frames 2;down FireButton;frames 130;up FireButton;axis Vertical 1;frames 120;"
            + "inspect DoorATrigger;inspect DoorBTrigger");
        var a = Seen(o, "DoorATrigger");
        Assert.StartsWith("DoorATrigger position=(0.0, 2.0, 6.0)", a[0]);
        Assert.StartsWith("DoorATrigger position=(-3.0, 2.0, 3.0)", a[1]);
        Assert.Single(o.Split('\n'), l => l.StartsWith("sound: normalDoorOpen"));
        Assert.Contains("sound: normalDoorOpen on DoorA\n", o);
        string b = Seen(o, "DoorBTrigger")[0];
        Assert.StartsWith("DoorBTrigger position=(-12.0, 2.0, 6.0)", b);
        Assert.Contains("moved=True", b);
        // Entered before the kills, DoorA swings with its sound once they are dead, and DoorB stays shut.
        o = Play(2, "axis Vertical 1;frames 150;axis Vertical 0;click AimButton;frames 2;down FireButton;frames 130;up FireButton;frames 60;"
            + "inspect DoorATrigger;inspect DoorBTrigger");
        Assert.StartsWith("DoorATrigger position=(-3.0, 2.0, 3.0)", Seen(o, "DoorATrigger")[0]);
        Assert.Single(o.Split('\n'), l => l == "sound: normalDoorOpen on DoorA");
        Assert.Contains("moved=True", Seen(o, "DoorBTrigger")[0]);
        // Scene 1: inside the building the camera rests at the inside pose; out again, behind the lintel, the
        // near plane moves past it.
        o = Play(1, "frames 2;inspect MainCamera;axis Vertical 1;frames 40;inspect Player;inspect MainCamera;frames 50;inspect Player;inspect MainCamera");
        var cam = Seen(o, "MainCamera");
        var p = Seen(o, "Player");
        Assert.Contains("nearClipPlane=0.3", cam[0]);
        Assert.StartsWith("Player position=(0.0, 0.0, 2.7)", p[0]);
        Assert.StartsWith("MainCamera position=(0.0, 3.5, 0.7)", cam[1]);
        Assert.StartsWith("Player position=(0.0, 0.0, 6.0)", p[1]);
        Assert.StartsWith("MainCamera position=(0.0, 4.0, -0.0)", cam[2]);
        Assert.Contains("nearClipPlane=3.8", cam[2]);
    }

    [Fact]
    public void Job22_ConvoyDrivesAimsAndFiresUntilTheBombStopsIt()
    {
        string o = Play(9, "axis Vertical 1;frames 58;inspect Tank1;inspect Tank2;frames 110;inspect Tank1Muzzle;inspect TankShell(Clone);frames 20;"
            + "inspect TankShell(Clone);frames 130;axis Vertical 0;frames 1;button Action;axis Vertical 1;frames 100;axis Vertical 0;frames 150;button Action;"
            + "frames 1;inspect Tank1;inspect Tank1Muzzle;axis Vertical 1;frames 120;axis Vertical 0;frames 120;inspect Tank1;inspect Tank1Muzzle;inspect TankShell(Clone);"
            + "click PauseButton;click RestartButton;axis Vertical 1;frames 318;axis Vertical 0;frames 1;button Action;axis Vertical 1;frames 100;axis Vertical 0;frames 150;"
            + "inspect Tank1;button Action;frames 1;inspect Tank1;frames 60;inspect Tank1");
        var t1 = Seen(o, "Tank1");
        Assert.StartsWith("Tank1 position=(55.1, 0.0, 30.0)", t1[0]); // 5 units/s toward the first way point
        Assert.StartsWith("Tank2 position=(65.1, 0.0, 30.0)", Seen(o, "Tank2")[0]);
        var m = Seen(o, "Tank1Muzzle");
        Assert.StartsWith("Tank1Muzzle position=(43.1, 2.0, 28.9)", m[0]); // turned toward the player (z 30 unturned)
        var shell = Seen(o, "TankShell(Clone)");
        Assert.Equal("-", shell[0]);
        Assert.NotEqual("-", shell[1]);
        Assert.Contains("sound: bombExplosion", o);
        Assert.Equal(t1[1].Split(" tag")[0], t1[2].Split(" tag")[0]);
        Assert.Equal(m[1].Split(" tag")[0], m[2].Split(" tag")[0]); // the player walked on; the turret no longer follows
        Assert.Equal("-", shell[2]);
        // Restarted, the new bomb waits for its own detonation, and that stops the convoy again.
        string again = o[o.LastIndexOf("scene loaded: scene9")..];
        Assert.DoesNotContain("sound: bombExplosion", again[..again.IndexOf("Tank1 position")]);
        Assert.Contains("sound: bombExplosion", again);
        Assert.Equal(t1[4].Split(" tag")[0], t1[5].Split(" tag")[0]);
    }

    [Fact]
    public void Job23_HelpersSwapContainersPlaceMarkersShowTheLogAndDropBullets()
    {
        string o = Play(5, "frames 2;inspect GreenContainer(Clone);inspect RedContainer(Clone);inspect CrateGreen;inspect CratePlain;inspect NotedMarker;inspect MovedMarker;"
            + "axis Vertical 1;frames 140");
        // The containers sit under their crates at CrateReference's noted local place (-8,0,4).
        Assert.StartsWith("GreenContainer(Clone) position=(-16.0, 0.0, 12.0)", Seen(o, "GreenContainer(Clone)")[0]);
        Assert.StartsWith("RedContainer(Clone) position=(-16.0, 0.0, 16.0)", Seen(o, "RedContainer(Clone)")[0]);
        Assert.Contains("Container=GreenContainer(Clone) obj=GreenContainer(Clone) changed=True", Seen(o, "CrateGreen")[0]);
        Assert.Contains("Container=null obj=null changed=False", Seen(o, "CratePlain")[0]); // its material matches neither
        Assert.Contains("positionNoted=False positionApplied=False position=(6.0, 0.0, 4.0)", Seen(o, "NotedMarker")[0]);
        Assert.StartsWith("MovedMarker position=(6.0, 0.0, 20.0)", Seen(o, "MovedMarker")[0]);
        Assert.Contains("log: 0 0 0", o); // the results' Debug.Log lines, drawn by the log viewer
        o = Play(1, "frames 2;click AimButton;frames 2;down FireButton;frames 6;up FireButton;inspect DummyBullet(Clone);frames 3;inspect DummyBullet(Clone)");
        var bullet = Seen(o, "DummyBullet(Clone)");
        Assert.NotEqual("-", bullet[0]);
        Assert.Equal("-", bullet[1]); // gone long before its 3 s life
    }

    [Fact]
    public void ResultsXpIsTheSumTimesTheRankAndCoinsComeOnlyWithAClear()
    {
        // Clear: 5 kills, 4 headshots (crouched E4's among them), 56% = 141 XP; with 400 saved the rank is 2.
        string o = Play(7, "frames 2;click AimButton;frames 2;down FireButton;frames 150;up FireButton;axis Vertical 1;frames 130;axis Vertical 0;frames 200;show;prefs",
            "XPLevel=400;Coins=5");
        Check(Screens(o)[0], "KillsAmount text=\"5 / 5\"|HeadShotsAmount text=\"4\"|AccuracyAmount text=\"56%\"|Rank text=\"2\"");
        int sum = 5 * 5 + 4 * 15 + 56;
        Assert.Contains("Coins=" + (5 + sum * 10) + "\n", o);
        Assert.Contains("XPLevel=" + (400 + sum * 2) + "\n", o);
        // Game over in scene 9 (the player through the gate after killing three): XP kept, no coins, no unlock.
        o = Play(9, "axis Vertical 1;frames 320;axis Vertical 0;frames 1;button Action;axis Vertical 1;frames 100;axis Vertical 0;frames 150;button Action;"
            + "click AimButton;frames 2;down FireButton;frames 20;up FireButton;click AimButton;axis Vertical 1;frames 250;inspect ResultText;frames 70;"
            + "inspect ResultText;inspect Player;frames 200;show;prefs", "XPLevel=400;Coins=500");
        var r = Seen(o, "ResultText");
        Assert.Equal("-", r[0]);
        Assert.Equal("GAME OVER", Text(r[1]));
        Assert.NotEqual("0", HostRun.Field(o, "Health")); // not killed: the gate ended it
        Assert.Contains("banner: destroyed\nsound: GameOverSound on SoundManager\nad: video shown\n", o);
        Check(Screens(o)[0], "GameOverMenu|KillsAmount text=\"3 / 9\"|HeadShotsAmount text=\"3\"|AccuracyAmount text=\"100%\"|-LevelClearMenu");
        sum = 3 * 5 + 3 * 15 + 100;
        Assert.Contains("Coins=500\nGunSelected=3\nLevelsUnlocked=9\n", o);
        Assert.Contains("XPLevel=" + (400 + sum * 2) + "\n", o);
    }

    [Fact]
    public void ObjectivesOpenInOrderAndTheConvoyThroughTheGateEndsScene9()
    {
        // Scene 2: walking through before the kills reaches nothing; the tunnels open once all are dead.
        string o = Play(2, "frames 2;axis Vertical 1;frames 150;axis Vertical 0;inspect TunnelArea;inspect ResultText;click AimButton;frames 2;"
            + "down FireButton;frames 130;inspect TunnelArea;inspect ResultText");
        var t = Seen(o, "TunnelArea");
        var r = Seen(o, "ResultText");
        Assert.Equal("-", t[0]);
        Assert.Equal("-", r[0]);
        Assert.NotEqual("-", t[1]);
        Assert.Equal("LEVEL CLEAR", Text(r[1]));
        // Scene 8: only the current area is there.
        o = Play(8, "frames 2;inspect WarHeadStore;inspect ServerRoom;inspect Exit;axis Vertical 1;frames 60;inspect WarHeadStore;inspect ServerRoom;inspect Exit");
        string[] names = { "WarHeadStore", "ServerRoom", "Exit" };
        string[] first = { "+", "-", "-" }, second = { "-", "+", "-" };
        for (int i = 0; i < 3; i++)
        {
            var a = Seen(o, names[i]);
            Assert.Equal(first[i] == "-", a[0] == "-");
            Assert.Equal(second[i] == "-", a[1] == "-");
        }
        // Scene 9: left alone, the convoy drives through the gate.
        o = Play(9, "frames 600;inspect ResultText;frames 350;inspect ResultText");
        r = Seen(o, "ResultText");
        Assert.Equal("-", r[0]);
        Assert.Equal("GAME OVER", Text(r[1]));
    }
}
