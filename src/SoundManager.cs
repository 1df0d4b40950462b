using UnityEngine;

// Keeps the game's sound clips and plays them; one in every scene, on the "SoundManager" object.
public class SoundManager : MonoBehaviour
{
    public AudioClip bombExplosion;
    public AudioClip oilTankExplosion;
    public AudioClip grenadeExplosion;
    public AudioClip normalDoorOpen;
    public AudioClip footstep;
    public AudioClip xpLevel;
    public AudioClip LevelClearSound;
    public AudioClip GameOverSound;
    public AudioClip click;
    AudioSource source;

    void Awake()
    {
        // taken here, since other scripts may click in their Start before ours.
        source = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start()
    {
        // the volume saved from the settings slider, 0 to 100.
        if (PlayerPrefs.HasKey("Volume"))
        {
            AudioListener.volume = PlayerPrefs.GetInt("Volume") / 100.0f;
        }
    }

    public void buttonClick()
    {
        source.PlayOneShot(click);
    }

    public void PlayOneShot(AudioClip clip)
    {
        source.PlayOneShot(clip);
    }
}
