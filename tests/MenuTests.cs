/*
 * Drives the main menu scene through the host process: each test sends a script of commands
 * (frames, click, slide, key, show, inspect, prefs) to HostRun.Run, which launches the host on a
 * PlayerPrefs file and returns everything it printed. Screens splits that output into one element
 * list per show, and Check asserts which elements each list holds or lacks. Prefs dumps and
 * inspect lines are matched as plain text. A test that passes the same prefs path to two runs
 * checks what the first launch saved, because each run is a fresh process reading that file; tests
 * without a path get a new empty temporary file.
 */
using Xunit;

// Scene 0, the main menu (jobs 1 to 8), driven through the host's commands.
public class MenuTests
{
    /// <summary>
    /// These three wrappers only forward to HostRun, so the tests can call them unqualified.
    /// </summary>
    static string Prefs(string lines) { return HostRun.Prefs(lines); }
    static List<List<string>> Screens(string output) { return HostRun.Screens(output); }
    static void Check(List<string> screen, string spec) { HostRun.Check(screen, spec); }

    [Fact]
    public void Job1_NavigationOpensPanelsAndBackReturns()
    {
        // The script holds eight shows, one for each entry of expected; after MissionsBackButton
        // the store is opened and closed with no show in between, so the seventh show is taken
        // with MoreAppsPanel open.
        string o = HostRun.Run("frames 1;click MissionsButton;show;click MissionSettingsButton;show;click SettingsBackButton;show;"
            + "click MissionStoreButton;show;click StoreBackButton;show;click MissionsBackButton;click StoreButton;click StoreBackButton;show;"
            + "click MoreAppsButton;show;click MoreAppsBackButton;show;click ExitButton;show");
        var s = Screens(o);
        string[] expected = { "MissionMenu|-MainMenu", "SettingMenu|-MissionMenu", "MissionMenu|-SettingMenu|-MainMenu", "StorePanel|-MissionMenu",
            "MissionMenu|-StorePanel|-MainMenu", "MainMenu|-MissionMenu|-StorePanel", "MoreAppsPanel|MainMenu", "MainMenu|-MoreAppsPanel" };
        // The count is compared first, so a show that printed nothing fails here instead of
        // shifting every later check by one.
        Assert.Equal(expected.Length, s.Count);
        for (int i = 0; i < s.Count; i++) Check(s[i], expected[i]);
        // The quit line must be the last thing printed, which shows ExitButton ends the run.
        Assert.EndsWith("Application.Quit", o.Trim());
    }

    [Fact]
    public void Job2_SettingsShowAndSaveTheSliders()
    {
        string p = HostRun.NewPrefs();
        // The prefs dump and the MainCamera inspect come after the three slides, so they show the
        // saved values.
        string o = HostRun.Run("frames 1;click SettingsButton;frames 1;show;slide VolumeSlider 40;slide AimXSlider 20;slide AimYSlider 90;prefs;inspect MainCamera", p);
        Assert.Equal("0.4", HostRun.Field(o, "volume"));
        // On a fresh prefs file all three sliders start at 75 on a 0 to 100 scale.
        Check(Screens(o)[0], "VolumeSlider value=75 (0 to 100)|AimXSlider value=75 (0 to 100)|AimYSlider value=75 (0 to 100)");
        // These assertions need the dump to print the two aim keys on adjacent lines, in this
        // order.
        Assert.Contains("AimXSensitivity=20\nAimYSensitivity=90\n", o);
        Assert.Contains("Volume=40\n", o);
        // The second launch reads the file the first one wrote: volume 40 on the 0 to 100 slider
        // comes back as 0.4 on the camera.
        o = HostRun.Run("frames 1;inspect MainCamera;click SettingsButton;frames 1;show", p);
        Assert.Equal("0.4", HostRun.Field(o, "volume"));
        Check(Screens(o)[0], "VolumeSlider value=40 (0 to 100)|AimXSlider value=20 (0 to 100)|AimYSlider value=90 (0 to 100)");
    }

    [Fact]
    public void Job3_StoreSellsGrenadesAndMedicKits()
    {
        string o = HostRun.Run("key C;click StoreButton;click GrenadesButton;click BuyGrenades2;frames 1;show;"
            + "click GrenadesBackButton;click MedicsButton;click BuyMedics3;frames 1;show;prefs");
        var s = Screens(o);
        // Two grenades at 900 take the cash down to 49100.
        Check(s[0], "GrenadePicture sprite=Grenade|GrenadePrice2 text=\"900$\"|GrenadeCount text=\"2\"|CashText text=\"49100$\"");
        // Three medic kits at 1000 then take 49100 down to 48100, and the grenade panel is closed
        // by now.
        Check(s[1], "MedicKitPicture sprite=MedicKit|MedicPrice3 text=\"1000$\"|MedicCount text=\"3\"|CashText text=\"48100$\"|-GrenadeStorePanel");
        Assert.Contains("Coins=48100\nGrenadeAmount=2\n", o);
        Assert.Contains("MedicAmount=3\n", o);
    }

    [Fact]
    public void Job4_GunShopBuysAndUsesAGunTheSoldierHolds()
    {
        string p = HostRun.NewPrefs();
        // The first show comes before key C and the purchase, so gun 1 is still for sale and
        // cannot be used.
        string o = HostRun.Run("frames 1;click StoreButton;click GunsButton;click Gun1;show;key C;click BuyButton;click UseButton;show;prefs", p);
        var s = Screens(o);
        Check(s[0], "GunPicture1 sprite=SMG|BuyButton|PriceText text=\"3000$\"|-UseButton|-GunPicture3");
        // After buying and using it, UseButton stays visible but disabled, since gun 1 is now the
        // one in use.
        Check(s[1], "UseButton (can't be pressed)|CashText text=\"37000$\"|-BuyButton|-PriceTag");
        Assert.Contains("Coins=37000\nGunSelected=1\n", o);
        Assert.Contains("gun1Bought=1\n", o);
        // A new launch on the same prefs arms the soldier with the saved gun 1; gun 3 is no longer
        // active.
        o = HostRun.Run("inspect SoldierGun1;inspect SoldierGun3", p);
        Assert.Contains("SoldierGun1 position=", o);
        Assert.Contains("no active object SoldierGun3", o);
    }

    [Fact]
    public void Job5_MissionSelectLoadsAnOpenMission()
    {
        // A first launch: the mission menu has started by the time a locked mission is clicked.
        string o = HostRun.Run("click MissionsButton;click Mission2;show;click Mission1;show");
        var s = Screens(o);
        // A locked mission shows the locked sprite, cannot be pressed and has no number text.
        Check(s[0], "Mission1 sprite=MissionOpen|Mission1Number text=\"1\"|Mission2 sprite=MissionLocked (can't be pressed)|-Mission2Number");
        Assert.Contains("Mission2 can't be pressed", o);
        Assert.DoesNotContain("scene loaded: scene2", o);
        // Clicking the open mission leaves the menu and shows the first mission's objective
        // banner.
        Check(s[1], "ObjDisplayText text=\"Reach the Gate\"|-MissionMenu");
    }

    [Fact]
    public void Job6_RankAndXpBarFollowTheSavedXp()
    {
        // 600 saved XP lies in rank 2's band, so the bar runs from 500 to 1500.
        Check(Screens(HostRun.Run("frames 1;show", Prefs("XPLevel=600")))[0], "RankText text=\"2\"|XPBar value=600 (500 to 1500)");
    }

    [Fact]
    public void Job7_RatePromptShareAndMoreApps()
    {
        // With notRated=1, a saved number of 3 makes this launch the fourth, so the prompt opens
        // on the first show.
        string o = HostRun.Run("frames 1;show;click LaterButton;show;click ShareButton;click MoreAppsButton;click MoreButton;"
            + "click AppLink1;click AppLink2;click AppLink3;click AppLink4;click AppLink5;click AppLink6", Prefs("notRated=1;number=3"));
        var s = Screens(o);
        Check(s[0], "RateUsPanel|RateUsButton|LaterButton");
        Check(s[1], "-RateUsPanel|MainMenu");
        Assert.Contains("startActivity from com.unity3d.player.UnityPlayer.currentActivity: chooser \"Share Via\" for intent action "
            + "android.content.Intent.ACTION_SEND, type text/plain, extras android.content.Intent.EXTRA_SUBJECT=Share App, "
            + "android.content.Intent.EXTRA_TEXT=https://play.google.com/store/apps/details?id=com.example.militaryshooter", o);
        Assert.Contains("open URL: market://search?q=pub:ExampleStudio", o);
        // Each of the six app links opens its own store page, app1 to app6.
        for (int i = 1; i <= 6; i++) Assert.Contains("open URL: market://details?id=com.example.app" + i, o);
    }

    [Fact]
    public void Job8_SceneryMoves()
    {
        // The first frame plus frames 89 makes 90 frames, the 1.5 s used below; the six frames
        // between the two Ocean inspects step its texture index once.
        string o = HostRun.Run("inspect MainCamera;inspect RadarDish;frames 89;inspect MainCamera;inspect RadarDish;inspect Ocean;frames 6;inspect Ocean;frames 204;inspect MenuSoldier");
        // By the time MenuSoldier is inspected, both idle and change are set on its animator.
        Assert.Contains("parameters=\"idle=1,change=1\"", o);
        Assert.Contains("MainCamera position=(-0.0, 2.0, -8.0)", o); // the launch's first frame has run
        Assert.Contains("RadarDish position=(6.1, 3.0, 8.0)", o);
        // 1.5 s: the camera 1.5 * 5 = 7.5 degrees round its pivot, the radar 150 degrees.
        Assert.Contains("MainCamera position=(-1.0, 2.0, -7.9)", o);
        Assert.Contains("RadarDish position=(7.0, 3.0, 4.3)", o);
        // Every sixth frame the next texture in order.
        Assert.Contains(" i=2 j=6\n", o);
        Assert.Contains(" i=3 j=6\n", o);
    }

    [Fact]
    public void StorePricesAreTakenOnlyWhenTheCoinsCoverThem()
    {
        string o = HostRun.Run("frames 1;click StoreButton;click GrenadesButton;click BuyGrenades3;click BuyGrenades1;click GrenadesBackButton;"
            + "click MedicsButton;click BuyMedics2;click BuyMedics1;click MedicsBackButton;click GunsButton;click Gun4;click BuyButton;show;"
            + "click GunsBackButton;click Gun3;show;prefs", Prefs("Coins=1000"));
        var s = Screens(o);
        // Coins=1000 affords only one grenade and one medic kit, leaving 100, so the 8000 gun is
        // refused and stays unbought.
        Check(s[0], "BuyButton|PriceText text=\"8000$\"|CashText text=\"100$\"|-UseButton");
        // Gun 3 is the selection on launch, so its UseButton is disabled without buying it.
        Check(s[1], "UseButton (can't be pressed)|-BuyButton");
        Assert.Contains("Coins=100\nGrenadeAmount=1\nGunSelected=3\nMedicAmount=1\n", o);
        // A gun that was never bought writes no key of its own.
        Assert.DoesNotContain("gun4Bought", o);
    }

    [Fact]
    public void RatePromptComesEveryFourthLaunchUntilRated()
    {
        string p = HostRun.NewPrefs();
        // Three launches on the same file show no prompt; the fourth one does.
        for (int i = 1; i <= 3; i++) Assert.DoesNotContain("RateUsPanel", HostRun.Run("frames 1;show", p));
        string o = HostRun.Run("frames 1;show;click RateUsButton;show", p);
        Check(Screens(o)[0], "RateUsPanel");
        Check(Screens(o)[1], "-RateUsPanel");
        Assert.Contains("open URL: market://details?id=com.example.militaryshooter", o);
        // After the rating click the file holds number=4; moving it to 7 makes the next launch the
        // eighth, which still shows no prompt once the game is rated.
        File.WriteAllText(p, File.ReadAllText(p).Replace("number=4", "number=7"));
        Assert.DoesNotContain("RateUsPanel", HostRun.Run("frames 1;show", p));
        // The same count with notRated=1 does open the prompt, so the rating alone suppresses it.
        Assert.Contains("RateUsPanel", HostRun.Run("frames 1;show", Prefs("notRated=1;number=7")));
    }

    [Fact]
    public void LevelsUnlockedOpensTheMissionsUpToIt()
    {
        // With LevelsUnlocked=3, missions 1 to 3 are open; the click on Mission4 is refused, and
        // Mission3 loads scene3.
        string o = HostRun.Run("frames 1;click MissionsButton;frames 1;show;click Mission4;click Mission3;frames 1", Prefs("LevelsUnlocked=3"));
        Check(Screens(o)[0], "Mission3 sprite=MissionOpen|Mission3Number text=\"3\"|Mission4 sprite=MissionLocked (can't be pressed)|-Mission4Number");
        Assert.Contains("Mission4 can't be pressed", o);
        Assert.Contains("scene loaded: scene3 (3)", o);
    }
}
