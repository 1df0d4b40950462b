using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// One shop panel per gun. An unowned gun shows Buy with its price; an owned one shows Use, greyed
/// out when it is already selected.
/// </summary>
public class BuyUseGun : MonoBehaviour
{
    public GameObject Buy;
    public GameObject Use;
    public GameObject priceTag;
    public Text cash;
    public GameObject[] guns;
    public int[] prices;                                //For each gun stored the price in this array
    public int selectedGun;                             //Stores the info of which gun should be current in use
    public int currentIndex;
    public bool buy;
    public GameObject currentGun;
    // Use this for initialization
    void OnEnable()
    {
        // Gun 3 is marked bought on every enable. It is the free default and matches the fallback
        // selection below.
        PlayerPrefs.SetInt("gun" + 3 + "Bought", 1);
        if (!PlayerPrefs.HasKey("GunSelected"))            //store the selected gun number in playerprefs so that only that gun is taken on scene load
        {
            PlayerPrefs.SetInt("GunSelected", 3);
            selectedGun = 3;                
        }
        else
        {
            selectedGun = PlayerPrefs.GetInt("GunSelected");
        }
        // The last active entry wins. If none is active, currentIndex keeps its old value, 0 at
        // first.
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i].activeSelf)
            {
                currentIndex = i;
            }
        }

        currentGun = guns[currentIndex];
        // Keys look like "gun2Bought". A missing key reads 0, meaning not bought.
        if (PlayerPrefs.GetInt("gun" + currentIndex + "Bought") == 1)
        {
            Use.SetActive(true);
            Buy.SetActive(false);
            priceTag.SetActive(false);
            if (selectedGun == currentIndex)
            {
                Use.GetComponent<Button>().interactable = false;
            }
            else
            {
                Use.GetComponent<Button>().interactable = true;
            }
            
        }
        else
        {
            Use.SetActive(false);
            Buy.SetActive(true);
            priceTag.SetActive(true);
            //display at the above item the price of that gun
            priceTag.GetComponentInChildren<Text>().text = "" + prices[currentIndex]+"$";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))   //When C is pressed set the coins to 40000
        {
            PlayerPrefs.SetInt("Coins", 40000);
            cash.text = "40000$";
        }
    }
    public void BuyGun()
    {
        // A missing "Coins" key reads 0. If coins fall short, nothing changes and nothing is
        // shown.
        if (PlayerPrefs.GetInt("Coins") >= prices[currentIndex])    //check if the coins are sufficient
        {
            PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins") - prices[currentIndex]);    //subtract the amount
            cash.text = "" + PlayerPrefs.GetInt("Coins") + "$";                                  //display the new value of coins on the screen
            PlayerPrefs.SetInt("gun" + currentIndex + "Bought", 1);   //one more thing is that when it is bought it is available to be used at any time
            // OnEnable runs again to refresh the Buy/Use buttons and the price.
            OnEnable();
        }
    }

    public void UseGun()       //when this gun is used store its index in the playerprefs
    {
        PlayerPrefs.SetInt("GunSelected", currentIndex);
        // Run again so this gun's Use button greys out at once.
        OnEnable();
    }
}
