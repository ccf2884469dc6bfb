// Stand-in for UnityEngine.Application (Unity engine): data path (settable by the host), platform, frame rate, OpenURL and Quit recorded.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityStandIn", "PersistentData");

        // Stand-in own: the last address passed to OpenURL, and whether Quit was called.
        public static string lastOpenedURL;
        public static bool isQuitting;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(s_PersistentDataPath); return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            isQuitting = true;
            Debug.Log("Application.Quit");
        }
    }
}
