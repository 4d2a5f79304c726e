// Stand-in for the ad service (UnityEngine.Advertisements): no ad is fetched or shown. An ad is
// ready once the service is initialized; Show prints which placement would play.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static string gameId;
        public static bool isShowing;

        public static void Initialize(string id)
        {
            gameId = id;
        }

        public static bool IsReady()
        {
            return gameId != null && !isShowing;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Show()
        {
            Show("video");
        }

        public static void Show(string placementId)
        {
            Debug.Log("[ad service stand-in] the ad placement '" + placementId + "' would play now");
        }
    }
}
