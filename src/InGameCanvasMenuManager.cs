/*
 * Runs the in-level HUD and menus. Each frame it shows grenade, medkit and ammo counts, health,
 * and aim-dependent buttons. Button handlers set flags on the player's SoldierBehaviour, and
 * medkit and grenade counts are kept in PlayerPrefs. Update watches for player death, the static
 * gameOver flag or levelClear. On the first of these it hides the HUD, stops firing, shows a popup
 * and fires the Animator's change trigger. OnLevelClearGameOverMenu then picks which end menu to
 * open, and while either end state holds, the XP summary is recomputed every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InGameCanvasMenuManager : MonoBehaviour
{
    public Text GrenadeAmountText;
    public Text MedicAmountText;
    public Text MagazineAmountText;
    public Text XP;
	public Image GunAim;
    public Image Health;
    public SoldierBehaviour player;
    public GameObject FireButton;
    public GameObject GrenadeThrowButton;
    public Image DamageDirection; // the red arrow pointing to the attack direction.
    public Vector3 Target;
    public bool targetinAir;
    private int numberOfMedicKitAvailable;
    private int GrenadeAmountAvailable;
    public GameObject obj;
    public bool levelClear;
    public GameObject nextLevelLastScene;
    public GameObject hud;
    public GameObject pauseMenu;
    public GameObject gameOverMenu;
    public GameObject levelClearMenu;
    private SoundManager m;
    public SoldierBehaviour sold;
    /// <summary>
    /// Static, so it keeps its value across a scene reload, which is why Start resets it to false.
    /// </summary>
    public static bool gameOver;
    public int totalXpAchieved;
    public int totalHeadShots;
    public int AccuracyPercentage;
    public int totalEnemies;
    public int TotalKillXp;
    public int TotalHeadShotXp;
    public int TotalAccuracyXp;
    public static bool action;
    public Sprite Standing;
    public Sprite Crouching;
    public Image toggleCrouch;
    public GameObject levelClearPopUp;
    /// <summary>
    /// Guards the end-of-round popup so it runs a single time, whether death or level clear comes
    /// first.
    /// </summary>
    private bool once;
    /// <summary>
    /// XP saved before this level. It is added to this level's XP when the rank multiplier is
    /// chosen.
    /// </summary>
    private int startXP;



    // Use this for initialization
    void Start()
    {
        action = false;
        m = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        numberOfMedicKitAvailable = PlayerPrefs.GetInt("MedicAmount");
        GrenadeAmountAvailable = PlayerPrefs.GetInt("GrenadeAmount");
        AccuracyPercentage = 0;
        once = false;
        startXP = PlayerPrefs.GetInt("XPLevel");
        TotalKillXp = 0;
        TotalHeadShotXp = 0;
        TotalAccuracyXp = 0;
        totalHeadShots = 0;
        totalXpAchieved = 0;
        // Time scale carries over scene loads, and pausing leaves it at 0, so a restarted level
        // would otherwise stay frozen.
        Time.timeScale = 1;
        gameOver = false;
        FireButton.SetActive(false);
        Scene currentLevel = SceneManager.GetActiveScene();
        if(currentLevel.buildIndex == 9)
        {
            // Build index 9 is the highest that NextLevelButton loads, so the next-level object is
            // hidden there.
            nextLevelLastScene.SetActive(false);
        }
        GrenadeThrowButton.SetActive(false);

        Target = Vector3.zero;
        targetinAir = false;
        hud.SetActive(true);
        pauseMenu.SetActive(false);
        gameOverMenu.SetActive(false);
        levelClearMenu.SetActive(false);
        if (player == null)
        {
            player = GameObject.FindWithTag("Player").GetComponent<SoldierBehaviour>();
        }
        // Build indices 3 and 9 get fixed enemy counts. Other levels count objects tagged Enemy at
        // start, so enemies that appear later are not included.
        if (currentLevel.buildIndex == 3)
        {
            totalEnemies = 10;
        }
        else if (currentLevel.buildIndex == 9)
        {
            totalEnemies = 9;
        }
        else
        {
            totalEnemies = GameObject.FindGameObjectsWithTag("Enemy").Length;
        }
    }
    void Update()
    {

        //For debugging only, gives enough aid and grenades.
        if (Input.GetKeyDown(KeyCode.H))
        {
            PlayerPrefs.SetInt("GrenadeAmount", 4);
            GrenadeAmountAvailable = 4;
            PlayerPrefs.SetInt("MedicAmount", 4);
            numberOfMedicKitAvailable = 4;
        }
        GrenadeAmountText.text = "" + GrenadeAmountAvailable;
        MedicAmountText.text = "" + numberOfMedicKitAvailable;
        MagazineAmountText.text = "" + player.bulletsInClip + "/30";
        RankXPLevel.RankLevel(0);
        if (player == null)
        {
            player = GameObject.FindWithTag("Player").GetComponent<SoldierBehaviour>();
        }
        else
        {
            // Health is read on a 0 to 100 scale and clamped into the 0 to 1 fill range. For
            // example, 130 after a medkit shows a full bar.
            Health.fillAmount = Mathf.Clamp(player.Health / 100f, 0, 1);
            // The fire and grenade buttons follow the Aim animator flag, so they are visible only
            // while aiming.
            FireButton.SetActive(player.m_Anim.GetBool("Aim"));
            GrenadeThrowButton.SetActive(player.m_Anim.GetBool("Aim"));
            toggleCrouch.sprite = player.m_Anim.GetBool("Crouch") ? Crouching : Standing;
        }
        if (sold == null)
        {
            sold = GameObject.FindWithTag("Player").GetComponent<SoldierBehaviour>();
        }
        else if (sold.Health <= 0 || gameOver)
        {
            if (!once)
            {
                once = true;
                hud.SetActive(false);
                FireEnd();
                levelClearPopUp.SetActive(true);
                levelClearPopUp.GetComponentInChildren<Text>().text = "GAME OVER";
                this.GetComponent<Animator>().SetTrigger("change");
            }
        }
        if (levelClear || gameOverMenu.activeSelf)
        {
            // XP example: 3 head shots give 45. Hitting 40 of 50 shots gives accuracy 80 and 80
            // XP. With 200 kill XP, the sum of 325 is then multiplied by the rank returned for 325
            // plus startXP.
            TotalHeadShotXp = totalHeadShots * 15; //assigning 15 to be the xp obtained from ea. head shot.

            // The guard makes a level with no shots score 0 instead of dividing by zero, and the
            // float cast keeps the fraction that integer division would drop.
            float accuracy = player.TotalShotsFired > 0 ? ((float) player.OnTargetShots / player.TotalShotsFired) : 0f;
            AccuracyPercentage = (int)(accuracy * 100);

            Debug.Log("" + player.OnTargetShots + " " + player.TotalShotsFired + " " + accuracy);
            TotalAccuracyXp = AccuracyPercentage;

            totalXpAchieved = TotalKillXp + TotalHeadShotXp + TotalAccuracyXp;
            totalXpAchieved *= RankXPLevel.RankLevel(totalXpAchieved + startXP);
        }
        // Level clear runs the same one-time sequence as game over with a different caption. If
        // death already set once, this is skipped.
        if (levelClear && !once)
        {

            once = true;
            hud.SetActive(false);
            FireEnd();
            levelClearPopUp.SetActive(true);
            levelClearPopUp.GetComponentInChildren<Text>().text = "LEVEL CLEAR";
            this.GetComponent<Animator>().SetTrigger("change");
        }
    }
    public void timeScale()
    {
        Time.timeScale = 0;
    }
    public Vector3 GrenadeTarget()
    {
        // The ray goes through the aim image's screen position.
        Ray ray = RectTransformUtility.ScreenPointToRay(Camera.main,GunAim.transform.position);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2000)) //from screen center.. deflecting the sold thorw angle
        {
            Vector3 target = hit.point;
            targetinAir = false;
            return target;
        }
        else
        {
            // With no hit within 2000 units, the target is a point 40 units along the ray, and
            // targetinAir marks that case.
            Vector3 throwTo = ray.origin + 40 * ray.direction;
            targetinAir = true;
            return throwTo;
        }
    }
    public void MedicUse()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        // Each use adds 45 health with no cap here, and the new count is saved at once.
        if (numberOfMedicKitAvailable > 0)
        {
            player.Health += 45;
            numberOfMedicKitAvailable--;
            PlayerPrefs.SetInt("MedicAmount", numberOfMedicKitAvailable);
            numberOfMedicKitAvailable = Mathf.Clamp(numberOfMedicKitAvailable, 0, numberOfMedicKitAvailable);
        }
    }
    public void GrenadeUse()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        // A throw is refused while the animator still has ThrowGrenade set, so repeated presses
        // cannot start overlapping throws.
        if (GrenadeAmountAvailable > 0 && !player.m_Anim.GetBool("ThrowGrenade"))
        {
            // GrenadeThrow sets the player's ThrowGrenade flag and stores the aim target in
            // Target.
            GrenadeThrow();
            GrenadeAmountAvailable--;
            GrenadeAmountAvailable = Mathf.Clamp(GrenadeAmountAvailable, 0, GrenadeAmountAvailable);
            PlayerPrefs.SetInt("GrenadeAmount", GrenadeAmountAvailable);
        }
    }
    public void ActionButton()
    {
        action = true;
    }
    public void AimToggle()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        if (player != null)
        {
            var control = player.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>();
            // Flips aim on the third-person control component rather than on SoldierBehaviour.
            control.aim = !control.aim;
        }
    }
    public void FireBegin()
    {
        if (player != null)
        {
            player.firing = true;
        }
    }
    public void FireEnd()
    {
        if (player != null)
        {
            player.firing = false;
        }
    }
    public void Reloading()
    {
        if (player != null)
        {
            // A reload request is ignored while a grenade throw is playing.
            if (!player.m_Anim.GetBool("ThrowGrenade")) //if player is not throwing grenade
            {
                player.reloading = true;
            }

        }
    }
    public void GrenadeThrow()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        if (player != null)
        {
            player.ThrowGrenade = true;
            Target = GrenadeTarget();
        }
    }
    public void CrouchToggle()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        if (player != null)
        {
            player.toggleCrouch = true;
        }
    }

    public void ResumeButton()
    {
        if (m != null)
        {
            m.buttonClick();
        }

        pauseMenu.SetActive(false);
        hud.SetActive(true);
        Time.timeScale = 1;
    }
   
    public void RestartButton()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        // Reloads the current scene, and Start then restores time scale and the static flags.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        
    }
    public void NextLevelPanel(GameObject panel)
    {
        m.buttonClick();
        panel.SetActive(true);
    }
    /// <summary>
    /// When both end states hold, the level-clear menu wins over game over.
    /// </summary>
    public void OnLevelClearGameOverMenu()
    {
        if (levelClear)
        {
            levelClearMenu.SetActive(true);
        }
        else if (sold.Health <= 0 || gameOver)
        {
            gameOverMenu.SetActive(true);
        }
    }
    public void NextLevelButton()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        Scene currentLevel = SceneManager.GetActiveScene();
        // The next index is clamped to 9, so from the last level this reloads level 9.
        int val = Mathf.Clamp(currentLevel.buildIndex + 1,0,9);
        SceneManager.LoadScene(val); // loading next level
    }
    public void QuitButton()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        Time.timeScale = 1;
        SceneManager.LoadScene(0);



    }
    public void PauseButton()
    {
        if (m != null)
        {
            m.buttonClick();
        }
        // Freezes time and raises AdsCaller's static interstitial flag. ResumeButton and
        // QuitButton set time scale back to 1.
        Time.timeScale = 0f;
        AdsCaller.showInterstitial = true;
        hud.SetActive(false);
        pauseMenu.SetActive(true);
    }
}
