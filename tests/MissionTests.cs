using System.Text.RegularExpressions;
using Xunit;

// The missions (jobs 9 to 16), reached from the menu and driven through the host's commands.
public class MissionTests
{
    // Mission n opened from the menu with these prefs (';' separated), then the commands.
    static string Mission(int n, string commands, string prefs = "LevelsUnlocked=9;GunSelected=3")
    {
        return HostRun.Mission(n, "frames 2;" + commands, prefs);
    }

    // The screen lines each `show` listed, one '|'-joined string per show.
    static List<string> Screens(string o) { return HostRun.Screens(o).Select(s => "|" + string.Join("|", s) + "|").ToList(); }

    // Each `inspect NAME` block that found NAME, in order.
    static List<string> Blocks(string o, string name) { return HostRun.Seen(o, name).Where(b => b != "-").Select(b => b + "\n").ToList(); }

    static string Pos(string block) { return Regex.Match(block, @"position=(\(.*?\))").Groups[1].Value; }
    static int Health(string block) { return int.Parse(Regex.Match(block, @"SoldierBehaviour.*? Health=(-?\d+)").Groups[1].Value); }
    static bool Detected(string block) { return Regex.Match(block, @"AISoldierTargetAquiring.*? EnemyDetected=(\w+)").Groups[1].Value == "True"; }

    [Fact]
    public void Job9_HudShowsCountsHealthAndFireButtonsWhileAiming()
    {
        string o = Mission(3, "show;click AimButton;frames 1;show;frames 200;show;key H;show;prefs", "LevelsUnlocked=9;GrenadeAmount=2;MedicAmount=1");
        var s = Screens(o);
        foreach (string e in new[] { "GrenadeAmount text=\"2\"|", "MedicAmount text=\"1\"|", "MagazineAmount text=\"30/30\"|", "CrouchButton sprite=Standing|", "Health sprite=HealthBar|" })
            Assert.Contains(e, s[0]);
        Assert.DoesNotContain("|FireButton|", s[0]);
        Assert.DoesNotContain("|GrenadeButton|", s[0]);
        Assert.Contains("|FireButton|", s[1]);
        Assert.Contains("|GrenadeButton|", s[1]);
        Assert.Contains("Health sprite=HealthBar fill=0.86|", s[2]); // E1's hits: 7 x -2
        Assert.Contains("GrenadeAmount text=\"4\"|MedicAmount text=\"4\"|", s[3]);
        Assert.Contains("GrenadeAmount=4\n", o);
        Assert.Contains("MedicAmount=4\n", o);
    }

    [Fact]
    public void Job10_AimAndFireShootTheCurrentGunAndReload()
    {
        string o = Mission(2, "click AimButton;frames 2;inspect GunAim;down FireButton;frames 31;up FireButton;frames 1;show;inspect Player;key R;frames 60;show", "LevelsUnlocked=9;GunSelected=1");
        Assert.Contains("color=RGBA(1.000, 0.000, 0.000, 1.000)", Blocks(o, "GunAim")[0]);
        Assert.Equal(5, Regex.Matches(o, "sound: SMGShot on Player").Count);
        var s = Screens(o);
        Assert.Contains("MagazineAmount text=\"25/30\"|", s[0]);
        Assert.Contains("TotalShotsFired=5 OnTargetShots=5", o);
        Assert.Contains("sound: ClipOut on Player", o);
        Assert.Contains("MagazineAmount text=\"30/30\"|", s[1]);
    }

    [Fact]
    public void Job11_TouchDragTurnsPlayerAndCameraScaledBySettings()
    {
        // Aim 25: 2 * 25 / 100 = 0.5 degree a pixel: 20 px right gives 10 degrees of yaw, 40 px down 20 degrees of pitch.
        string o = Mission(8, "click AimButton;frames 2;inspect MainCamera;down AimArea 1;touch 1 640 360;touch 1 660 360;frames 240;inspect MainCamera;"
            + "touch 1 660 320;frames 240;inspect Player", "LevelsUnlocked=9;AimXSensitivity=25;AimYSensitivity=25");
        var cam = Blocks(o, "MainCamera");
        Assert.Equal("(2.0, 1.8, -3.0)", Pos(cam[0]));
        Assert.Equal("(1.4, 1.8, -3.3)", Pos(cam[1]));
        Assert.Contains("parameters=\"player=1,Aim=1,up=0.323", o);
    }

    [Fact]
    public void Job12_CrouchSwitchesPostureAndIcon()
    {
        string o = Mission(7, "click CrouchButton;frames 2;inspect E4Crouching;inspect E4Standing;show;inspect Player;inspect PlayerGunHolder;key C;frames 1;show;inspect Player");
        var s = Screens(o);
        var p = Blocks(o, "Player");
        // Crouched E4 has switched to its crouching hit zones.
        Assert.Equal(new[] { "-" }, HostRun.Seen(o, "E4Standing"));
        Assert.Single(Blocks(o, "E4Crouching"));
        Assert.Contains("CrouchButton sprite=Crouching|", s[0]);
        Assert.Contains("parameters=\"player=1,Crouch=1\"", p[0]);
        Assert.Contains(" crouch=True ", p[0]);
        Assert.Equal("(1.0, 1.1, 0.9)", Pos(Blocks(o, "PlayerGunHolder")[0]));
        Assert.Contains("CrouchButton sprite=Standing|", s[1]);
        Assert.Contains("parameters=\"player=1\"", p[1]);
        Assert.Contains(" crouch=False ", p[1]);
    }

    [Fact]
    public void Job13_GrenadeAndOilDrumExplode()
    {
        string o = Mission(4, "key H;click AimButton;frames 2;click GrenadeButton;frames 150;show;inspect E1;inspect E2;inspect E3;inspect Impact(Clone);prefs");
        Assert.Contains("sound: grenadeExplosion on Explosion(Clone)", o);
        foreach (string e in new[] { "E1", "E2", "E3" }) Assert.Contains("tag=Dead", Blocks(o, e)[0]);
        Assert.Contains("GrenadeAmount text=\"3\"|", Screens(o)[0]);
        Assert.Contains("GrenadeAmount=3\n", o);
        Assert.Equal("(2.0, 0.0, 19.1)", Pos(Blocks(o, "Impact(Clone)")[0]));
        // The drum 8 ahead: cyan crosshair (not a hit zone), -40 a hit, the third sets it off and the blast kills the player.
        o = Mission(1, "click AimButton;frames 2;inspect GunAim;down FireButton;frames 7;inspect OilDrum;frames 13;inspect Player;frames 1;show");
        Assert.Contains("color=RGBA(0.000, 1.000, 1.000, 1.000)", Blocks(o, "GunAim")[0]);
        Assert.Contains("FlammableOilDrumBehaviour: Health=60 ", o);
        Assert.Contains("sound: oilTankExplosion on Explosion(Clone)", o);
        Assert.Equal(0, Health(Blocks(o, "Player")[0]));
        Assert.Contains("ResultText text=\"GAME OVER\"|", Screens(o)[0]);
    }

    [Fact]
    public void Job14_MedicKitHealsAndIsSaved()
    {
        string o = Mission(8, "key H;click MedicButton;frames 1;inspect Player;show;prefs");
        Assert.Equal(145, Health(Blocks(o, "Player")[0]));
        Assert.Contains("MedicAmount text=\"3\"|", Screens(o)[0]);
        Assert.Contains("MedicAmount=3\n", o);
    }

    [Fact]
    public void Job15_EnemiesPatrolAttackAndCallOut()
    {
        string o = Mission(7, "frames 60;inspect E1;inspect E1HealthBar;inspect E5;click AimButton;frames 2;down FireButton;frames 7;up FireButton;frames 120;inspect E2;"
            + "down FireButton;frames 13;up FireButton;show;frames 100;inspect E3;frames 400;inspect E3;frames 200;inspect E5;frames 100;inspect E5");
        // E1 sees the player and fires from where it stands; E5 waits at its first patrol point.
        Assert.True(o.IndexOf("sound: RifleShot on E1") < o.IndexOf("sound: AssaultRifleShot on Player"));
        Assert.Equal("(2.0, 0.0, 20.0)", Pos(Blocks(o, "E1")[0]));
        Assert.Contains("rotation=(0.0, 185.7, 0.0)", Blocks(o, "E1HealthBar")[0]); // its bar turned level toward the player
        var e5 = Blocks(o, "E5");
        Assert.Equal("(2.0, 0.0, 48.0)", Pos(e5[0]));
        // E1 down: E2 calls out and walks to its attack point (30), stopping 2.4 short.
        Assert.Contains("sound: HeyThere on E2", o);
        Assert.Equal("(2.0, 0.0, 27.6)", Pos(Blocks(o, "E2")[0]));
        // E3, hit once, shows it on its bar and moves between its standing points (34, 38).
        Assert.Contains("E3Health sprite=EnemyHealth fill=0.9|", Screens(o)[0]);
        var e3 = Blocks(o, "E3");
        Assert.Equal("(2.0, 0.5, 37.5)", Pos(e3[0]));
        Assert.Equal("(2.0, 0.5, 34.5)", Pos(e3[1]));
        // E5 went on toward 56, turned at its far end and is walking back.
        Assert.Equal("(2.0, 0.0, 54.5)", Pos(e5[1]));
        Assert.Equal("(2.0, 0.0, 53.7)", Pos(e5[2]));
        // The player, turned right, walks off to E1's left: E1 turns left after him, never right.
        o = Mission(7, "click AimButton;frames 2;down AimArea 1;touch 1 640 360;touch 1 820 360;frames 120;axis Vertical 1;"
            + string.Concat(Enumerable.Repeat("frames 1;inspect E1;", 40)), "LevelsUnlocked=9;AimXSensitivity=25;AimYSensitivity=25");
        var yaw = Blocks(o, "E1").Select(b => float.Parse(Regex.Match(b, @"rotation=\(.*?, (.*?),").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToList();
        Assert.True(yaw[^1] < yaw[0]);
        for (int i = 1; i < yaw.Count; i++) Assert.True(yaw[i] <= yaw[i - 1], string.Join(" ", yaw));
        // Scene 9's second sitting duck, with one way point, walks to it and stays.
        o = Mission(9, "frames 480;inspect SittingDuck2", "LevelsUnlocked=9");
        Assert.Equal("(-16.0, 0.0, 43.5)", Pos(Blocks(o, "SittingDuck2")[0]));
        Assert.Contains(" CurrentWayPoint=0 ", o);
    }

    [Fact]
    public void Job16_EnemyHitsHurtThePlayerAndTheArrowFades()
    {
        string o = Mission(2, "inspect DamageDirection;frames 198;inspect Player;inspect DamageDirection;frames 10;inspect DamageDirection", "LevelsUnlocked=9");
        Assert.Equal(94, Health(Blocks(o, "Player")[0]));
        Assert.Contains("directionDamage=(-35.4, 64.3, -494.6)", o); // from E1, ahead
        var d = Blocks(o, "DamageDirection");
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.000)", d[0]);
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.446)", d[1]);
        Assert.Contains("rotation=(0.0, 0.0, 355.9)", d[1]); // pointing at E1, ahead
        Assert.Contains("color=RGBA(1.000, 1.000, 1.000, 0.377)", d[2]);
    }

    [Fact]
    public void HitZonesTakeTheirDamage()
    {
        // Straight ahead: E1, E2 die to one head hit each (front, then back as E2 walks off), raised E3 to ten body hits
        // of -10; then crouched E4: 1 px down puts its crouching body on the line (-10), 1 px up its crouching head (-100).
        string o = Mission(7, "click AimButton;frames 2;down FireButton;frames 74;up FireButton;inspect Player;inspect E1;inspect E2;inspect E3;inspect E4;"
            + "down AimArea 1;touch 1 640 360;touch 1 640 359;frames 120;down FireButton;frames 7;up FireButton;inspect E4;"
            + "touch 1 640 360;frames 120;down FireButton;frames 7;up FireButton;inspect E4");
        Assert.Contains("TotalShotsFired=12 OnTargetShots=12", Blocks(o, "Player")[0]);
        Assert.Contains("damageBodyPart=Headshotfront", Blocks(o, "E1")[0]);
        Assert.Contains("damageBodyPart=HeadshotBack", Blocks(o, "E2")[0]);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "E1", "E2", "E3" }.Select(e => Health(Blocks(o, e)[0])));
        Assert.Equal(new[] { 100, 90, -10 }, Blocks(o, "E4").Select(Health));
    }

    [Fact]
    public void BlastRingsHitEachSoldierOnce()
    {
        // The grenade lands at z 19.1: E1 (20), E2 (23), E3 (34) within 15, the player and E4 (42) within 25, E5 (48) within 35.
        string o = Mission(7, "key H;click AimButton;frames 2;click GrenadeButton;frames 150;inspect Player;inspect E1;inspect E2;inspect E3;inspect E4;inspect E5");
        Assert.Equal(new[] { 0, 0, 0, 35, 75 }, new[] { "E1", "E2", "E3", "E4", "E5" }.Select(e => Health(Blocks(o, e)[0])));
        Assert.Equal(33, Health(Blocks(o, "Player")[0])); // -65, and one -2 hit from E1 before
    }

    [Fact]
    public void ClipEmptiesAndReloadsItselfAndMedicNeedsAKit()
    {
        // No kits: the medic button does nothing. Fire held: 30 shots, then it stops and the empty clip reloads by itself.
        string o = Mission(8, "click MedicButton;frames 1;inspect Player;show;click AimButton;frames 2;down FireButton;frames 7;inspect MuzzleFlash(Clone);"
            + "frames 183;show;frames 70;show;inspect Player;up FireButton;down FireButton;frames 13;up FireButton;click ReloadButton;frames 70;show", "LevelsUnlocked=9");
        Assert.Equal(100, Health(Blocks(o, "Player")[0]));
        var s = Screens(o);
        Assert.Contains("MedicAmount text=\"0\"|", s[0]);
        Assert.Equal("(1.0, 1.8, 1.0)", Pos(Blocks(o, "MuzzleFlash(Clone)")[0])); // the flash at the player's muzzle
        Assert.Contains("MagazineAmount text=\"0/30\"|", s[1]);
        Assert.Contains("MagazineAmount text=\"30/30\"|", s[2]);
        Assert.Contains("TotalShotsFired=30 ", Blocks(o, "Player")[1]);
        Assert.Equal(32, Regex.Matches(o, "sound: PistolShot on Player").Count);
        Assert.Contains("MagazineAmount text=\"30/30\"|", s[3]);
    }

    [Fact]
    public void DetectionTriggers()
    {
        // E1: distance with line of sight; E4: AlarmArea (z 3.5-4.5); E2: E1's death; E3: a hit; E5 (nothing) patrols on.
        string o = Mission(7, "frames 2;inspect E1;inspect E2;inspect E3;inspect E4;inspect E5;axis Vertical 1;frames 35;axis Vertical 0;frames 1;inspect E2;inspect E4;"
            + "click AimButton;frames 2;down FireButton;frames 7;up FireButton;frames 1;inspect E2;inspect E3;down FireButton;frames 13;up FireButton;frames 1;inspect E3;inspect E5");
        Assert.Equal(new[] { true, false, false, false, false }, new[] { "E1", "E2", "E3", "E4", "E5" }.Select(e => Detected(Blocks(o, e)[0])));
        Assert.Equal(new[] { false, true }, new[] { "E2", "E4" }.Select(e => Detected(Blocks(o, e)[1])));
        Assert.True(Detected(Blocks(o, "E2")[2]));
        Assert.Equal(new[] { false, true }, Blocks(o, "E3").Skip(1).Select(Detected));
        var e5 = Blocks(o, "E5")[1];
        Assert.False(Detected(e5));
        Assert.Contains("patrolling=True", e5);
    }
}
