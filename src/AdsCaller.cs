using UnityEngine;
using UnityEngine.Advertisements;

// Shows the banner while a scene runs and the ads asked for by the menus.
public class AdsCaller : MonoBehaviour
{
    public static bool showInterstitial;
    public static bool showVideo;
    public string gameId;
    public string bannerPlacement = "banner";
    public string interstitialPlacement = "video";
    public string videoPlacement = "rewardedVideo";
    bool bannerDone;

    // Use this for initialization
    void Start()
    {
        bannerDone = false;
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Update runs while paused too, so the pause ad shows.
        if (!Advertisement.isInitialized)
        {
            return;
        }
        if (!bannerDone)
        {
            bannerDone = true;
            Advertisement.Banner.Show(bannerPlacement);
        }
        if (showInterstitial)
        {
            showInterstitial = false;
            Advertisement.Show(interstitialPlacement);
        }
        if (showVideo)
        {
            showVideo = false;
            Advertisement.Show(videoPlacement);
        }
    }

    public void destroybanner()
    {
        bannerDone = true;  // not shown again in this scene
        Advertisement.Banner.Hide(true);
    }
}
