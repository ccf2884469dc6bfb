// Stand-in for Plugin.AdmobController (AdMob plugin script): an ad stand-in that counts the interstitials shown.
using UnityEngine;

namespace Plugin
{
    public class AdmobController
    {
        private static AdmobController s_Instance;

        // Stub-own: interstitials shown since the last EngineLoop.Reset.
        public static int interstitialsShown { get; private set; }

        public static AdmobController instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new AdmobController();
                }
                return s_Instance;
            }
        }

        static AdmobController()
        {
            EngineLoop.ResetState += () => interstitialsShown = 0;
        }

        public void showInterstitial()
        {
            interstitialsShown++;
            Debug.Log("AdMob: interstitial shown");
        }
    }
}
