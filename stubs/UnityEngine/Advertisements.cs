// Stand-in for the Unity Ads service (outside code, not rebuilt here): contacts nothing and prints what it would show.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId)
        {
            isInitialized = true;
        }

        public static void Show(string placementId)
        {
            Engine.Say(isInitialized ? "ad: " + placementId + " shown" : "ad: " + placementId + " not shown, ads not initialized");
        }

        public static class Banner
        {
            public static void Show(string placementId)
            {
                if (!isInitialized) return;
                Engine.Say("banner: shown");
            }

            public static void Hide(bool destroy = false)
            {
                Engine.Say(destroy ? "banner: destroyed" : "banner: hidden");
            }
        }
    }
}
