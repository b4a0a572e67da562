// Stand-in for the Chartboost ad service: no ad is shown here; it logs, and keeps whether its more-apps view is open.
using UnityEngine;

namespace Chartboost
{
    public static class CBBinding
    {
        static bool viewOpen;

        public static void init(string appId, string appSignature)
        {
            Debug.Log("Chartboost init " + appId + " " + appSignature);
        }

        public static void showMoreApps()
        {
            viewOpen = true;
            Debug.Log("Chartboost more apps shown");
        }

        // True when it closed its open view, so the caller's own back action is skipped.
        public static bool onBackPressed()
        {
            bool closed = viewOpen;
            viewOpen = false;
            return closed;
        }
    }
}
