using UnityEngine;

// The guns a soldier carries; only the selected one is active.
public class WeaponsPlayer : MonoBehaviour
{
    public GameObject[] Guns;       // one per gun, in the order of the shop
    public GameObject[] GunsClips;  // the clip of each gun
    public AudioClip[] GunShots;    // the shot of each gun
    public AudioClip ClipOut;
    public AudioClip ClipIn;
    public AudioClip HeyThereSound;
    public int GunSelected;
    public GameObject CurrentGun;
    AudioSource source;

    // Done in Awake so the gun is ready before SoldierBehaviour's first Update.
    void Awake()
    {
        source = GetComponent<AudioSource>();
        // the player carries the gun chosen in the shop; an enemy keeps its own.
        if (gameObject.tag == "Player")
        {
            GunSelected = PlayerPrefs.GetInt("GunSelected");
        }
        for (int i = 0; i < Guns.Length; i++)
        {
            Guns[i].SetActive(i == GunSelected);
        }
        CurrentGun = Guns[GunSelected];
    }

    public void GunFireSound()
    {
        source.PlayOneShot(GunShots[GunSelected]);
    }

    public void ClipDetaching()
    {
        source.PlayOneShot(ClipOut);
    }

    public void ClipAttaching()
    {
        source.PlayOneShot(ClipIn);
    }

    // the enemy's call on first seeing the player.
    public void HeyThere()
    {
        source.PlayOneShot(HeyThereSound);
    }
}
