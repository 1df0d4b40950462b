/*
 * Runs the main menu scene. At start it creates any missing saved settings, coins and XP, fills
 * the rank bar and decides whether to show the rate panel; after that the UI buttons call its
 * methods to switch panels. FromMissionPanel records whether settings or the store were opened
 * from the mission menu, so their back buttons return to the right panel. Store purchases read and
 * write coins and item counts in PlayerPrefs directly. While the grenade and medic count labels
 * are visible, Update reloads them from those keys every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuCanvasManager : MonoBehaviour
{
    public GameObject MainMenu;
    public GameObject MissionMenu;
    public GameObject LoadingScreen;
    public GameObject SettingMenu;
    public GameObject StorePanel;
    public GameObject MoreAppsPannel;
    public GameObject itemTypePanel;
    public GameObject GunsPanel;
    public GameObject[] guns;
    public GameObject[] gunsDescription;
    public GameObject gunStorePanel;
    public GameObject grenade;
    public GameObject grenadeStorePanel;
    public GameObject MedicKit;
    public GameObject medicStorePanel;
    public GameObject RateUsPanel;
    public Text cashText;
    public Slider VolumeSlider;
    public Slider AimXSlider;
    public Slider AimYSlider;
    public Slider XP;
    public Text Rank;
    public SoundManager m;
    public int cash;
    public Text Medic;
    public Text Grenade;
    public int[] pricesGrenades;
    public int[] pricesMedics;
    public Text[] priceTagsGrenades;
    public Text[] priceTagsMedics;
    /// <summary>
    /// Set by MainMenuMissionButton and cleared by MissionMenuBackButton; SettingMenuBackButton and
    /// StorePanelBackButton read it to choose which menu to reopen.
    /// </summary>
    bool FromMissionPanel;
	/// <summary>
	/// Set when settings open, so that Update loads the saved values into the sliders once, on the
	/// first frame the panel is active.
	/// </summary>
	bool onceSettingMenu;

    // Use this for initialization
    void Start()
    {
		// Keeps the device screen from dimming while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        AdsCaller.showInterstitial = true;
        // The loop count comes from the medic tags but indexes all four price arrays, so the
        // grenade arrays must be at least as long.
        for(int i=0; i < priceTagsMedics.Length;i++)
        {
            priceTagsGrenades[i].text ="" + pricesGrenades[i] + "$";
            priceTagsMedics[i].text ="" + pricesMedics[i] + "$";
        }

        // number counts the runs of this Start; notRated is set to 1 only on the first run and
        // cleared by RateUs.
        if(!PlayerPrefs.HasKey("number"))
        {
            PlayerPrefs.SetInt("number", 1);
            PlayerPrefs.SetInt("notRated", 1);
        }
        else
        {
            PlayerPrefs.SetInt("number", PlayerPrefs.GetInt("number")+1);
        }
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetInt("Coins", 0);
        }
        if(!PlayerPrefs.HasKey("XPLevel"))
        {
            PlayerPrefs.SetInt("XPLevel", 0);
        }
        cash = PlayerPrefs.GetInt("Coins");
        FromMissionPanel = false;
        MedicKit.SetActive(false);
        grenade.SetActive(false);
		onceSettingMenu = false;
        MainMenu.SetActive(true);
        MissionMenu.SetActive(false);
        LoadingScreen.SetActive(false);
        SettingMenu.SetActive(false);
        StorePanel.SetActive(false);
		

		
		
		// When a slider has no saved value yet, 75 is saved as its default.
		if (!PlayerPrefs.HasKey("Volume"))
            PlayerPrefs.SetInt("Volume", 75);
        if (!PlayerPrefs.HasKey("AimXSensitivity"))
            PlayerPrefs.SetInt("AimXSensitivity", 75);
        if (!PlayerPrefs.HasKey("AimYSensitivity"))
            PlayerPrefs.SetInt("AimYSensitivity", 75);
        cashText.text = "" + cash + " $";

        int xp = PlayerPrefs.GetInt("XPLevel");
        XP.maxValue = RankXPLevel.currentMaxRankXP(xp);
        XP.minValue = RankXPLevel.prevMaxRankXP(xp);
        XP.value = xp;
        Rank.text =  "" + RankXPLevel.RankLevel(xp);
        m = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        
        // The rate panel appears on every fourth run, e.g. runs 4, 8 and 12, until RateUs clears
        // notRated.
        if (PlayerPrefs.GetInt("number") % 4 == 0 && PlayerPrefs.GetInt("notRated")==1)
        {
            RateUsPanel.SetActive(true);
        }
        else
        {
            RateUsPanel.SetActive(false);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            PlayerPrefs.SetInt("Coins", 50000);
            cashText.text = "50000$";
        }
        // The sliders are filled here, after the settings panel is active, rather than in
        // MainMenuSettingButton; onceSettingMenu limits this to one read per opening.
        if (SettingMenu.activeSelf && onceSettingMenu)
        {
            onceSettingMenu = false;
            VolumeSlider.value = PlayerPrefs.GetInt("Volume");
            AimXSlider.value = PlayerPrefs.GetInt("AimXSensitivity");
            AimYSlider.value = PlayerPrefs.GetInt("AimYSensitivity");

        }
        // These labels reread the saved counts each frame while shown, so a purchase appears
        // without a separate refresh.
        if(Medic.gameObject.activeInHierarchy)
        {
            Medic.text = "" + PlayerPrefs.GetInt("MedicAmount");
        }
        if(Grenade.gameObject.activeInHierarchy)
        {
            Grenade.text = "" + PlayerPrefs.GetInt("GrenadeAmount");
        }
    }
    public void MainMenuMissionButton()
    {
        if(m!=null)
            m.buttonClick();

        MainMenu.SetActive(false);
        MissionMenu.SetActive(true);
        FromMissionPanel = true;
    }
    public void MissionMenuBackButton()
    {
        if (m != null)
            m.buttonClick();
        // When the extra apps panel is open, Back closes only that panel and leaves the mission
        // menu up.
        if(MoreAppsPannel.activeInHierarchy)
        {
            MoreAppsPannel.SetActive(false);
        }
        else
        {
            MainMenu.SetActive(true);
            FromMissionPanel = false;
            MissionMenu.SetActive(false);
        }
        
    }
    public void Exit()
    {
        if (m != null)
            m.buttonClick();

        Application.Quit();
    }
    public void MissionLoad(int i)
    {
        if (m != null)
            m.buttonClick();
        MissionMenu.SetActive(false);
        LoadingScreen.SetActive(true);
        // i is a build index; the loading screen stays up while the scene loads in the background.
        SceneManager.LoadSceneAsync(i);
    }
    public void SettingMenuBackButton()
    {
        if (m != null)
            m.buttonClick();
        SettingMenu.SetActive(false);
        if (FromMissionPanel)
        {
            MissionMenu.SetActive(true);
        }
        else
        {
            MainMenu.SetActive(true);
        }
    }
    public void MainMenuSettingButton()
    {
        if (m != null)
            m.buttonClick();

        onceSettingMenu = true;
        SettingMenu.SetActive(true);
        // Hides whichever of the main or mission menu the player came from, which is the one
        // SettingMenuBackButton will reopen.
        if(!FromMissionPanel)
        {
            MainMenu.SetActive(false);
        }
        else
            MissionMenu.SetActive(false);


    }
    public void VolumeChanged()
    {
        if (m != null)
            m.buttonClick();

        PlayerPrefs.SetInt("Volume", (int)VolumeSlider.value);
        // Applies the volume at once as a fraction of 100; the saved default 75 gives 0.75.
        AudioListener.volume = VolumeSlider.value/100.0f;
        
    }
    public void AimXChanged()
    {
        if (m != null)
            m.buttonClick();

        PlayerPrefs.SetInt("AimXSensitivity", (int)AimXSlider.value);
        
    }
    public void AimYChanged()
    {
        if (m != null)
            m.buttonClick();

        PlayerPrefs.SetInt("AimYSensitivity", (int)AimYSlider.value);
      
    }

    /// <summary>
    /// Returns to the menu the store was opened from, then hides the store.
    /// </summary>
    public void StorePanelBackButton()
    {
        if (m != null)
            m.buttonClick();
        if(FromMissionPanel)
        {
            MissionMenu.SetActive(true);
        }
        if (FromMissionPanel)
        {
            MissionMenu.SetActive(true);
        }
        else
        {
            MainMenu.SetActive(true);
        }
        StorePanel.SetActive(false);
        
    }
    public void MainMenuStoreButton()
    {
        if (m != null)
            m.buttonClick();


        if(!FromMissionPanel)
        {
            MainMenu.SetActive(false);
        }
        else
            MissionMenu.SetActive(false);
        StorePanel.SetActive(true);
      
    }
    /// <summary>
    /// Opens the chosen store panel; the grenade and medic panels have no list to choose from, so
    /// their item is selected right away.
    /// </summary>
    public void ItemTypeSelectingButtonStorePanel(Transform panel)
    {
        if (m != null)
            m.buttonClick();
        itemTypePanel.SetActive(false);
        panel.gameObject.SetActive(true);
        if(grenadeStorePanel.activeSelf)
        {
            WeaponSelection(grenade);
        }
        if (medicStorePanel.activeSelf)
        {
            WeaponSelection(MedicKit);
        }

    }
    /// <summary>
    /// When a gun's detail panel is open, Back closes only that panel; otherwise it returns to the
    /// item type list.
    /// </summary>
    public void ItemTypeSelectionBackButton(Transform panel)
    {
        if (m != null)
            m.buttonClick();
        if (!gunStorePanel.activeSelf)
        {
            itemTypePanel.SetActive(true);
            panel.gameObject.SetActive(false);
        }
        else
            gunStorePanel.SetActive(false);

    }
    public void StoreItemGunSelectionButton(GameObject gun)
    {
        if (m != null)
            m.buttonClick();

        WeaponSelection(gun);
        gunStorePanel.SetActive(true);


    }
    /// <summary>
    /// Shows only the entry of guns equal to gun, and the description at the same index when one
    /// exists, and hides all the others; grenade and MedicKit are shown this way only if they are
    /// elements of guns.
    /// </summary>
    public void WeaponSelection(GameObject gun)
    {
        if (m != null)
            m.buttonClick();

        for (int i = 0; i < guns.Length;i++)
        {
            if (guns[i] == gun)
            {
                guns[i].SetActive(true);
                if (i < gunsDescription.Length)
                    gunsDescription[i].SetActive(true);
            }
            else
            {
                guns[i].SetActive(false);
                if (i < gunsDescription.Length)
                    gunsDescription[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// amount is 1-based, e.g. 3 uses pricesGrenades[2]; with too few coins nothing changes.
    /// </summary>
    public void BuyGrenades(int amount)
    {
        if (PlayerPrefs.GetInt("Coins") >= pricesGrenades[amount-1])
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - pricesGrenades[amount - 1]);
            PlayerPrefs.SetInt("GrenadeAmount", PlayerPrefs.GetInt("GrenadeAmount") + amount);
            cashText.text = "" + PlayerPrefs.GetInt("Coins") + "$";
        }
    }
    /// <summary>
    /// Works the same way as BuyGrenades, for medic kits priced from pricesMedics.
    /// </summary>
    public void BuyMedics(int amount)
    {
        if (PlayerPrefs.GetInt("Coins") >= pricesMedics[amount-1])
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - pricesMedics[amount-1]);
            cashText.text = "" + PlayerPrefs.GetInt("Coins") + "$";
            PlayerPrefs.SetInt("MedicAmount", PlayerPrefs.GetInt("MedicAmount") + amount);
        }
    }
    /// <summary>
    /// Opens a store search for apps listed under this app's company name.
    /// </summary>
    public  void MoreButton()
    {
      
        m.buttonClick();
        Application.OpenURL("market://search?q=pub:" + Application.companyName);

    }

    /// <summary>
    /// Builds an Android send intent with the subject and the app's store page as plain text, wraps
    /// it in a chooser and starts it from the current Unity activity; AndroidJavaClass works only
    /// in the Android player.
    /// </summary>
    public void share()
    {
        m.buttonClick();
        string shareSubject = "Share App";
        string shareLink = "https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier;

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), shareSubject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareLink);

        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");

        currentActivity.Call("startActivity", jChooser);
    }
    /// <summary>
    /// Clearing notRated stops the rate panel from showing on later runs, whereas Later only hides
    /// it for now.
    /// </summary>
    public void RateUs()
    {
        m.buttonClick();
        RateUsPanel.SetActive(false);
        PlayerPrefs.SetInt("notRated", 0);
        Application.OpenURL("market://details?id=" + Application.bundleIdentifier);
    }
    public void Later()
    {
        m.buttonClick();
        RateUsPanel.SetActive(false);
    }
    public void MoreAppspannel()
    {
        m.buttonClick();
        MoreAppsPannel.SetActive(true);
    }
    /// <summary>
    /// Each of these link buttons plays the click sound and opens a fixed store page.
    /// </summary>
    public void CrimeBossLink()
    {
        m.buttonClick();
        Application.OpenURL("market://details?id=com.example.app1");
    }
    public void RaftSurvivalLink()
    {
        m.buttonClick();
        Application.OpenURL("market://details?id=com.example.app2");
    }
    public void CarStuntsLink()
    {
        m.buttonClick();
        Application.OpenURL("market://details?id=com.example.app3");
    }
    public void RussianSniperLink()
    {
        m.buttonClick();
        Application.OpenURL("market://details?id=com.example.app4");
    }
    public void ZombieTruckLink()
    {
        m.buttonClick();
        Application.OpenURL("market://details?id=com.example.app5");
    }
    public void ArmyCargoTrucklink()
    {
        m.buttonClick();
        Application.OpenURL("market://details?id=com.example.app6");
    }
}
