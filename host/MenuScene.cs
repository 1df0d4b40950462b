// Scene 0, the main menu, built in code as its scene file would be: MainMenuCanvasManager's panels, the
// gun shop, the mission buttons, the rate and more-apps panels, the menu soldier and the scenery.
using UnityEngine;
using UnityEngine.UI;

public static class MenuScene
{
    // The shop's guns, in the order the player's WeaponsPlayer.Guns uses in the missions; gun 3 is free.
    public static readonly string[] Guns = { "Pistol", "SMG", "Shotgun", "AssaultRifle", "SniperRifle" };
    /// <summary>
    /// Prices by index into Guns: Pistol 1500, SMG 3000, Shotgun 4500, AssaultRifle 0 (the free gun
    /// 3), SniperRifle 8000. BuyUseGun gets this array as its prices.
    /// </summary>
    static readonly int[] GunPrices = { 1500, 3000, 4500, 0, 8000 };

    /// <summary>
    /// Creates every object MainMenuCanvasManager reads. The panels are made inactive by Panel, so
    /// at start only TopBar and MainMenu show; the scenery and the SoundManager follow last.
    /// </summary>
    public static void Build()
    {
        Transform canvas = Common.Ui("Canvas", null).transform;
        var menu = canvas.gameObject.AddComponent<MainMenuCanvasManager>();

        // CashText is later handed to the gun shop's BuyUseGun as its cash field, so the top bar
        // and the shop hold the same Text.
        Transform top = Common.Ui("TopBar", canvas, 640, 690).transform;
        menu.cashText = Common.Label("CashText", top, "0 $", 500, 0);
        menu.XP = Common.Slider("XPBar", top, null);
        menu.Rank = Common.Label("RankText", top, "1", -560, 0);

        Transform main = Common.Ui("MainMenu", canvas, 640, 360).transform;
        menu.MainMenu = main.gameObject;
        Common.Button("MissionsButton", main, menu.MainMenuMissionButton, 0, 120);
        Common.Button("SettingsButton", main, menu.MainMenuSettingButton, 0, 40);
        Common.Button("StoreButton", main, menu.MainMenuStoreButton, 0, -40);
        Common.Button("MoreAppsButton", main, menu.MoreAppspannel, 0, -120);
        Common.Button("ShareButton", main, menu.share, 500, -300);
        Common.Button("ExitButton", main, menu.Exit, -500, -300);

        // From here each panel is stored in its manager field right after it is made, before the
        // buttons that refer to it.
        Transform missions = Panel("MissionMenu", canvas);
        menu.MissionMenu = missions.gameObject;
        Sprite locked = Common.Sprite("MissionLocked"), open = Common.Sprite("MissionOpen");
        for (int n = 1; n <= 9; n++)
        {
            // Copying n into a local made inside the loop gives each lambda its own mission
            // number; a lambda capturing n itself would see 10 after the loop.
            int scene = n;
            // The nine buttons form a 3 x 3 grid: (n - 1) % 3 gives x -200, 0 or 200 and (n - 1) /
            // 3 gives y 150, 0 or -150, so mission 5 sits at (0, 0) and mission 9 at (200, -150).
            Button b = Common.Button("Mission" + n, missions, () => menu.MissionLoad(scene), (n - 1) % 3 * 200 - 200, 150 - (n - 1) / 3 * 150);
            Common.Label("Mission" + n + "Number", b.transform, "" + n);
            // Each mission button gets its own MissionLockUnlock, and all of them share the two
            // sprites made once above.
            MissionLockUnlock lockUnlock = b.gameObject.AddComponent<MissionLockUnlock>();
            lockUnlock.Locked = locked;
            lockUnlock.unLocked = open;
        }
        Common.Button("MissionSettingsButton", missions, menu.MainMenuSettingButton, 500, 300);
        Common.Button("MissionStoreButton", missions, menu.MainMenuStoreButton, 400, 300);
        Common.Button("MissionsBackButton", missions, menu.MissionMenuBackButton, -560, 300);

        Transform loading = Panel("LoadingScreen", canvas);
        menu.LoadingScreen = loading.gameObject;
        Common.Label("LoadingText", loading, "Loading...");

        Transform settings = Panel("SettingMenu", canvas);
        menu.SettingMenu = settings.gameObject;
        // The slider's float is dropped; each handler is called without an argument.
        menu.VolumeSlider = Common.Slider("VolumeSlider", settings, v => menu.VolumeChanged());
        menu.AimXSlider = Common.Slider("AimXSlider", settings, v => menu.AimXChanged());
        menu.AimYSlider = Common.Slider("AimYSlider", settings, v => menu.AimYChanged());
        // AimXSlider keeps the default (0, 0), so the three sliders stack at y 100, 0 and -100.
        menu.VolumeSlider.transform.localPosition = new Vector3(0, 100, 0);
        menu.AimYSlider.transform.localPosition = new Vector3(0, -100, 0);
        Common.Button("SettingsBackButton", settings, menu.SettingMenuBackButton, -560, 300);

        BuildStore(menu, Panel("StorePanel", canvas));

        Transform rate = Panel("RateUsPanel", canvas);
        menu.RateUsPanel = rate.gameObject;
        Common.Label("RateUsText", rate, "Enjoying the game? Rate us!", 0, 100);
        Common.Button("RateUsButton", rate, menu.RateUs, -100, -100);
        Common.Button("LaterButton", rate, menu.Later, 100, -100);

        Transform more = Panel("MoreAppsPanel", canvas);
        menu.MoreAppsPannel = more.gameObject;
        Common.Button("MoreButton", more, menu.MoreButton, 0, -250);
        Common.Button("AppLink1", more, menu.CrimeBossLink, -300, 100);
        Common.Button("AppLink2", more, menu.RaftSurvivalLink, 0, 100);
        Common.Button("AppLink3", more, menu.CarStuntsLink, 300, 100);
        Common.Button("AppLink4", more, menu.RussianSniperLink, -300, -100);
        Common.Button("AppLink5", more, menu.ZombieTruckLink, 0, -100);
        Common.Button("AppLink6", more, menu.ArmyCargoTrucklink, 300, -100);
        Common.Button("MoreAppsBackButton", more, menu.MissionMenuBackButton, -560, 300);

        BuildScenery();
        Common.SoundManager();
    }

    // A full-screen panel, closed until its button opens it.
    static Transform Panel(string name, Transform canvas)
    {
        // Deactivating the panel also hides everything later parented to it until the panel is
        // switched on.
        GameObject g = Common.Ui(name, canvas, 640, 360);
        g.SetActive(false);
        return g.transform;
    }

    static void BuildStore(MainMenuCanvasManager menu, Transform store)
    {
        menu.StorePanel = store.gameObject;
        Common.Button("StoreBackButton", store, menu.StorePanelBackButton, -560, 300);
        // ItemTypePanel stays active inside the store, while the three item panels under it start
        // hidden.
        Transform types = Common.Ui("ItemTypePanel", store).transform;
        menu.itemTypePanel = types.gameObject;
        Transform guns = Panel("GunsPanel", store), grenades = Panel("GrenadeStorePanel", store), medics = Panel("MedicStorePanel", store);
        menu.GunsPanel = guns.gameObject;
        menu.grenadeStorePanel = grenades.gameObject;
        menu.medicStorePanel = medics.gameObject;
        // Each type button passes its own panel's transform, so a single manager method serves
        // guns, grenades and medics.
        Common.Button("GunsButton", types, () => menu.ItemTypeSelectingButtonStorePanel(guns), -300, 0);
        Common.Button("GrenadesButton", types, () => menu.ItemTypeSelectingButtonStorePanel(grenades), 0, 0);
        Common.Button("MedicsButton", types, () => menu.ItemTypeSelectingButtonStorePanel(medics), 300, 0);

        // The pictures WeaponSelection switches: the guns, then the grenade and the medic kit, which only
        // show because they are entries too; the descriptions cover the guns only.
        menu.guns = new GameObject[Guns.Length + 2];
        menu.gunsDescription = new GameObject[Guns.Length];
        for (int i = 0; i < Guns.Length; i++)
        {
            // picture is declared inside the loop body, so Gun button i passes picture i to
            // StoreItemGunSelectionButton.
            GameObject picture = Common.Picture("GunPicture" + i, guns, Guns[i], 0, 150).gameObject;
            picture.SetActive(false);
            menu.guns[i] = picture;
            menu.gunsDescription[i] = Common.Label("GunDescription" + i, guns, Guns[i], 0, 60).gameObject;
            menu.gunsDescription[i].SetActive(false);
            // The gun buttons are 200 px apart: i = 0..4 gives x -400, -200, 0, 200, 400.
            Common.Button("Gun" + i, guns, () => menu.StoreItemGunSelectionButton(picture), i * 200 - 400, -250);
        }
        // Each chained assignment sets two fields at once. The grenade picture fills index 5 of
        // menu.guns and the grenade field, and the medic kit fills index 6 and MedicKit. Both sit
        // under their own panels, not under GunsPanel.
        menu.grenade = menu.guns[Guns.Length] = Common.Picture("GrenadePicture", grenades, "Grenade", 0, 150).gameObject;
        menu.MedicKit = menu.guns[Guns.Length + 1] = Common.Picture("MedicKitPicture", medics, "MedicKit", 0, 150).gameObject;
        Common.Button("GunsBackButton", guns, () => menu.ItemTypeSelectionBackButton(guns), -560, 200);

        // The buy/use strip sits under GunsPanel, 100 px below its centre, and starts hidden.
        Transform shop = Common.Ui("GunStorePanel", guns, 0, -100).transform;
        shop.gameObject.SetActive(false);
        menu.gunStorePanel = shop.gameObject;
        BuyUseGun buyUse = shop.gameObject.AddComponent<BuyUseGun>();
        // The range makes a new array of the first five pictures, leaving out the grenade and the
        // medic kit, so BuyUseGun's indices line up with GunPrices.
        buyUse.guns = menu.guns[..Guns.Length];
        buyUse.prices = GunPrices;
        buyUse.cash = menu.cashText;
        // Buy and Use are placed on the same spot, (100, 0).
        buyUse.Buy = Common.Button("BuyButton", shop, buyUse.BuyGun, 100, 0).gameObject;
        buyUse.Use = Common.Button("UseButton", shop, buyUse.UseGun, 100, 0).gameObject;
        buyUse.priceTag = Common.Picture("PriceTag", shop, "PriceTag", -100, 0).gameObject;
        // The price text is a child of the price tag, at its centre.
        Common.Label("PriceText", buyUse.priceTag.transform);

        // Three prices and three price labels for each item, matching the three buy buttons made
        // below for amounts 1, 2 and 3.
        menu.pricesGrenades = new[] { 500, 900, 1200 };
        menu.pricesMedics = new[] { 400, 700, 1000 };
        menu.Grenade = Common.Label("GrenadeCount", grenades, "0", 0, 60);
        menu.Medic = Common.Label("MedicCount", medics, "0", 0, 60);
        menu.priceTagsGrenades = new Text[3];
        menu.priceTagsMedics = new Text[3];
        for (int n = 1; n <= 3; n++)
        {
            // amount copies n for the same reason as scene in the mission loop.
            int amount = n;
            // n * 250 - 500 places the buttons at x -250, 0 and 250, each with its price label 70
            // px below it.
            Common.Button("BuyGrenades" + n, grenades, () => menu.BuyGrenades(amount), n * 250 - 500, -150);
            menu.priceTagsGrenades[n - 1] = Common.Label("GrenadePrice" + n, grenades, "", n * 250 - 500, -220);
            Common.Button("BuyMedics" + n, medics, () => menu.BuyMedics(amount), n * 250 - 500, -150);
            menu.priceTagsMedics[n - 1] = Common.Label("MedicPrice" + n, medics, "", n * 250 - 500, -220);
        }
        Common.Button("GrenadesBackButton", grenades, () => menu.ItemTypeSelectionBackButton(grenades), -560, 200);
        Common.Button("MedicsBackButton", medics, () => menu.ItemTypeSelectionBackButton(medics), -560, 200);
    }

    static void BuildScenery()
    {
        // Neither object has a parent, so these are world positions: the camera at (0, 2, -8) is
        // turned toward the pivot at (0, 1, 0) before the orbit script gets it.
        GameObject pivot = Common.Obj("CameraPivot", null, new Vector3(0, 1, 0));
        GameObject cam = Common.Obj("MainCamera", null, new Vector3(0, 2, -8));
        // The MainCamera tag lets Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        cam.transform.LookAt(pivot.transform.position);
        CameraRotationMainMenu orbit = cam.AddComponent<CameraRotationMainMenu>();
        orbit.pivot = pivot;
        orbit.Speed = 5;

        // The soldier idles with the selected gun; its idle clip ends every 5 s with the EndAnim event.
        GameObject soldier = Common.Obj("MenuSoldier", null, new Vector3(0, 0, 0));
        Transform hand = Common.Obj("RightHand", soldier.transform, new Vector3(0.3f, 1.2f, 0.3f)).transform;
        PlayerMainMenuIdle idle = soldier.AddComponent<PlayerMainMenuIdle>();
        idle.guns = new GameObject[Guns.Length];
        // The five soldier guns are empty objects under RightHand, in the same order as Guns, so
        // one index names the same gun in the shop and on the soldier.
        for (int i = 0; i < Guns.Length; i++) idle.guns[i] = Common.Obj("SoldierGun" + i, hand, Vector3.zero);
        Animator anim = soldier.AddComponent<Animator>();
        anim.SetBool("idle", true);
        anim.AddEvent("idle", 5f, "EndAnim", true);

        // A radar mast turning its dish behind the soldier, and the sea.
        GameObject radar = Common.Obj("Radar", null, new Vector3(6, 0, 6));
        Common.Obj("RadarDish", radar.transform, new Vector3(0, 3, 2));
        // Rotate is on the mast, and the dish is its child, so the dish turns with it.
        radar.AddComponent<Rotate>();
        GameObject ocean = Common.Obj("Ocean", null, new Vector3(0, -0.5f, 40));
        ocean.AddComponent<MeshRenderer>().sharedMaterial = new Material("Ocean");
        OceanMovement waves = ocean.AddComponent<OceanMovement>();
        // OceanMovement gets four textures, named ocean0 to ocean3.
        waves.oceanAnim = new Texture[4];
        for (int i = 0; i < 4; i++) waves.oceanAnim[i] = new Texture { name = "ocean" + i };
    }
}
