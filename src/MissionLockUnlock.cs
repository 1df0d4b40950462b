/*
 * Locks or unlocks one mission button at start. It compares the number in its first child's Text
 * with the saved LevelsUnlocked count, which defaults to 1. A button numbered above that count
 * becomes non-interactive, its label is hidden and it shows the Locked sprite.
 */
using UnityEngine;
using UnityEngine.UI;
public class MissionLockUnlock : MonoBehaviour
{
    Text text;
    int Unlocked;
    public Sprite Locked, unLocked;
    Button button;
    Image im;
    // Use this for initialization
    void Start()
    {
        im = GetComponent<Image>();
        button = GetComponent<Button>();
        text = transform.GetChild(0).GetComponent<Text>();
        Unlocked = 1;
        if (!PlayerPrefs.HasKey("LevelsUnlocked"))
        {
            PlayerPrefs.SetInt("LevelsUnlocked", 1);
        }
        else
        {
            Unlocked = PlayerPrefs.GetInt("LevelsUnlocked");
        }
        // The child text must parse as an integer, or int.Parse throws.
        if (int.Parse(text.text) > Unlocked)
        {
            button.interactable = false;
            text.gameObject.SetActive(false);
            im.sprite = Locked;
        }
        else
        {
            button.interactable = true;
            text.gameObject.SetActive(true);
            im.sprite = unLocked;
        }



    }
    void Update()
    {

    }
}
