// Stand-in for UnityEngine.Advertisements.ShowOptions (Unity Ads 3.x): the callback told how the ad ended.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
