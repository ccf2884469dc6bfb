// Stand-in for UnityEngine.Advertisements.Advertisement (Unity Ads 3.x): an ad stand-in that records each ad shown.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static readonly List<string> s_Shown = new List<string>();

        // Stub-own: the result the next Show(placementId, options) reports (a test may change it; reset to Finished).
        public static ShowResult nextResult = ShowResult.Finished;

        // Stub-own: placements shown since the last EngineLoop.Reset ("video" for Show()).
        public static IReadOnlyList<string> shownAds
        {
            get { return s_Shown.AsReadOnly(); }
        }

        static Advertisement()
        {
            EngineLoop.ResetState += () =>
            {
                s_Shown.Clear();
                nextResult = ShowResult.Finished;
            };
        }

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show()
        {
            s_Shown.Add("video");
            Debug.Log("Advertisement: video shown");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            s_Shown.Add(placementId);
            ShowResult result = nextResult;
            Debug.Log("Advertisement: " + placementId + " shown, " + result);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(result);
            }
        }
    }
}
