/*
 * Shows the end-of-mission results screen. Once the menu manager reports a level clear or shows
 * the game-over menu, Update saves the unlocked level, the XP and, after a clear only, the coins.
 * It then runs one coroutine per stage to count each figure up on screen. Each coroutine starts
 * the next call of itself instead of looping, and sets next when it is done so Update can start
 * the following stage. A key press sets end, which cuts the real-time waits short and jumps the XP
 * and coin counters to their totals.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/// <summary>
/// Runs the end-of-mission tally one step at a time. The step index goes 0 kills, 1 headshots, 2
/// accuracy, 3 total XP, 4 coins. Each coroutine sets next and advances step when it finishes, and
/// Update starts the next step.
/// </summary>
public class LevelClearGameOverScript : MonoBehaviour
{
    /// <summary>
    /// Set only when the game-over menu, not a level clear, triggers the tally; it blocks the coin
    /// stage, the coin save and the dollar multiplier animations.
    /// </summary>
    private bool gameOver;
    public GameObject killXp;
    public GameObject headShotXp;
    public GameObject accuracyXp;
    public Text TotalXP;
    InGameCanvasMenuManager manager;
    public Slider XP;
    public Text Rank;
    public Text Coins;
    public xpAssignment xpKill;
    public xpAssignment xpHeadShot;
    public xpAssignment xpAccuracy;
    bool once;
    int startXP, step;
    /// <summary>
    /// Update consumes this flag to start one stage, and the finishing coroutine sets it again, so
    /// only one stage runs at a time.
    /// </summary>
    bool next;
    private int totalCoins;
    SoundManager m;
    // Use this for initialization
    void Start()
    {
        totalCoins = 0;
        end = false;
        once = false;
        step = 0;

    
        if (!PlayerPrefs.HasKey("Coins"))
        {
            PlayerPrefs.SetInt("Coins", 0);
        }

        // These replace any xpAssignment set in the Inspector; incrementDisplayafterSeconds tells
        // the three rows apart by comparing their gameObject.
        xpKill = new xpAssignment(killXp);
        xpHeadShot = new xpAssignment(headShotXp);
        xpAccuracy = new xpAssignment(accuracyXp);
        manager = FindObjectOfType(typeof(InGameCanvasMenuManager)) as InGameCanvasMenuManager;
        
        // This is the XP from before this mission. Update adds the mission's XP to the saved value
        // later, so the bar animates up from this value.
        startXP = PlayerPrefs.GetInt("XPLevel");

        XP.minValue = RankXPLevel.prevMaxRankXP(startXP);
        XP.maxValue = RankXPLevel.currentMaxRankXP(startXP);
        XP.value = startXP;
        Rank.text = "" + RankXPLevel.RankLevel(startXP);
        m = FindObjectOfType(typeof(SoundManager)) as SoundManager;
        

    }
    public IEnumerator incrementDisplayafterSeconds(float time, int maxAmount, int value, xpAssignment xp, int total)
    {
        if (xp.gameObject == xpKill.gameObject)
        {
            xp.amount.text = "" + value + " / " + maxAmount;
        }
        else if (xp.gameObject == xpHeadShot.gameObject)
        {
            xp.amount.text = "" + value;
        }
        else if (xp.gameObject == xpAccuracy.gameObject)
        {
            xp.amount.text = "" + value + "%";
        }
        // Each recursive call starts before any yield, so the count from value to total runs
        // within one frame and only the final value is drawn, followed by the 0.2 s pause. A total
        // of 0 or less shows 0 and finishes at once.
        int v = value+1;

        if (v > total)
        {   

            yield return new WaitForSeconds(0.2f);
            next = true;
            m.buttonClick();
  
            // next and step change together before Update runs again, so the next frame starts the
            // following stage.
            step++;
            xp.XPmultiplier.GetComponent<Animator>().SetTrigger("on");
            if (!gameOver)
            {
                xp.DollarMultiplier.GetComponent<Animator>().SetTrigger("on");
            }

            yield break;
        }
        else
            StartCoroutine(incrementDisplayafterSeconds(time, maxAmount, v, xp, total));

    }

    public IEnumerator incrementValueText(float time, int value, Text xp, int total)
    {
        // The bar bounds are reset on each tick because the added XP can cross into a new rank;
        // the rank label and its animation change only when the rank number differs from the one
        // shown.
        XP.maxValue = RankXPLevel.currentMaxRankXP(startXP + value);
        XP.minValue = RankXPLevel.prevMaxRankXP(startXP + value);
        XP.value = startXP + value;
        if(RankXPLevel.RankLevel((int)XP.value).ToString() != Rank.text)
        {
            Rank.text = "" + RankXPLevel.RankLevel((int)XP.value);
            Rank.GetComponentInParent<Animator>().SetTrigger("changed");
        }
        
        if(!end)
            yield return StartCoroutine(waitForRealSeconds(Time.deltaTime / 5.0f));

        xp.text = "" + value + " XP";
        // Counts up by 3 and ends on the total. For example, total 10 shows 0, 3, 6, 9, 10.
        int v = Mathf.Min(value+3, total);
        // After a key press the label jumps to the total and v becomes total, so the next call
        // draws the full bar and ends.
        if(end)
        {
            xp.text = "" + total + " XP";
            v = total;
        }
            
        m.PlayOneShot(m.xpLevel);
        // A total of 0 ends on the first call.
        if (value >= total)
        {
            yield return new WaitForSeconds(0.2f);
            m.buttonClick();
            next = true;
        
            step++;
            yield break;
        }
        else
            StartCoroutine(incrementValueText(time, v, xp, total));
    }
    public IEnumerator incrementCoinsText(float time, int value, Text xp, int total)
    {
        yield return StartCoroutine(waitForRealSeconds(Time.deltaTime / 10.0f));
        xp.text = "" + value + " $";
        // totalCoins is always a multiple of 10, so a total of 30 shows 0, 10, 20, 30 and ends
        // exactly on the total; on a key press v is pushed to total + 10 to force the stop.
        int v = value + 10;
        if (end)
        {
            xp.text = "" + total + " $";
            v = total + 10;
        }
        if (v > total)
        {
            yield return new WaitForSeconds(1);
            next = true;
         
    
            step++;
            yield break;
        }
        else
            StartCoroutine(incrementCoinsText(time, v, xp, total));
    }
    /// <summary>
    /// Measures unscaled real time, so Time.timeScale does not stretch the wait; it returns as soon
    /// as end is set.
    /// </summary>
    private IEnumerator waitForRealSeconds(float WaitTime)
    {
        float time = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < time + WaitTime && !end)
        {
            yield return null;
        }
    }
    // Update is called once per frame
    bool end;
    void Update()
    {

        // The block below runs once, on the first frame either condition holds; if both hold, a
        // level clear takes precedence.
        if (!once)
        {
            if(manager.levelClear || manager.gameOverMenu.activeSelf)
            {
                Scene s = SceneManager.GetActiveScene();
         
                if (manager.levelClear)
                {
                    // Clearing the scene at build index 3 saves 4; the stored value never goes
                    // down, and MissionLockUnlock compares its button numbers with it.
                    if (PlayerPrefs.GetInt("LevelsUnlocked") < s.buildIndex + 1)
                        PlayerPrefs.SetInt("LevelsUnlocked", s.buildIndex + 1);

                    AdsCaller.showVideo = true;
                    GameObject.Find("SoundManager").GetComponent<AdsCaller>().destroybanner();

                }
                else
                {
                    gameOver = true;
                    AdsCaller.showInterstitial = true;
                    GameObject.Find("SoundManager").GetComponent<AdsCaller>().destroybanner();
                }
                if (manager.levelClear)
                {
                    m.PlayOneShot(m.LevelClearSound);
                }
                else
                {
                    m.PlayOneShot(m.GameOverSound);
                }
                once = true;
                // Setting next here lets the check below start stage 0 in this same frame.
                next = true;
                // Coins are ten times the summed row XP, e.g. 50 + 20 + 30 gives 1000.
                totalCoins = (manager.TotalKillXp + manager.TotalHeadShotXp + manager.TotalAccuracyXp) * 10;
                Camera.main.farClipPlane =  10;

                // The XP is saved before the count-up; the bar animates from startXP, which Start
                // read before this addition.
                PlayerPrefs.SetInt("XPLevel", PlayerPrefs.GetInt("XPLevel") + manager.totalXpAchieved);
                if (!gameOver)
                {
                    PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") + this.totalCoins);

                }
              }

        }

        if(Input.anyKeyDown)
        {
            // end is never reset, so a key press at any point in the scene, even before the tally,
            // makes the later counters jump to their totals.
            end = true;
        }
        if (next)
        {
            next = false;
            if (step == 0)
            {
                // The kill total is TotalKillXp / 5 in integer division, e.g. 52 gives 10.
                StartCoroutine(incrementDisplayafterSeconds(0.3f, manager.totalEnemies, 0, xpKill, manager.TotalKillXp/5));
            }
            else if (step == 1)
            {
                StartCoroutine(incrementDisplayafterSeconds(0.3f, manager.totalEnemies, 0, xpHeadShot, manager.totalHeadShots));
            }
            else if (step == 2)
            {
                StartCoroutine(incrementDisplayafterSeconds(0.1f, 100, 0, xpAccuracy, manager.AccuracyPercentage));
            }
            else if (step == 3)
            {
                StartCoroutine(incrementValueText(3.0f/manager.totalXpAchieved, 0, TotalXP, manager.totalXpAchieved));

            }
            else if(step==4 && !gameOver)
            {
                StartCoroutine(incrementCoinsText(Time.deltaTime, 0, Coins, totalCoins));


            }

        }
    }
}
