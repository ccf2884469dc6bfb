/*
 * Shows Unity Ads videos and rewards a finished rewarded video with 1000 gold. Awake keeps the
 * first instance across scenes and points the static onWatchVideoCompleted callback at it;
 * ShowRewardedVideo passes ShowRewardVideoCallback, which calls that delegate only when the result
 * is Finished and otherwise shows a not-complete message.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    public PanelQuestShop panelQuest;
    public static UnityAction<bool> onWatchVideoCompleted;

    public string rewardedVideo = "rewardedVideo";
    private VideoLocation m_VideoLocation;
    private static UnityAdsManager m_Instance;

    public static UnityAdsManager Instance
    {
        get
        {
            // The lazy lookup expects an instance in the scene; the found object is also kept
            // across scene loads.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<UnityAdsManager>();
                DontDestroyOnLoad(m_Instance.gameObject);
            }

            return m_Instance;
        }
    }

    private void Awake()
    {
        if (m_Instance == null)
        {
            m_Instance = this;
            onWatchVideoCompleted = OnWatchVideoCompleted;
            DontDestroyOnLoad(this);
        }
        else
        {
            if (this != m_Instance)
                GameObject.Destroy(gameObject);
        }
    }

    public void ShowVideo()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void ShowRewardVideo()
    {
        ShowRewardedVideo(VideoLocation.UnlockPlayer);
    }

    public void ShowRewardedVideo(VideoLocation location = VideoLocation.UnlockPlayer)
    {
        Debug.Log("ShowRewardedVideo " + location.ToString());

        // The location is stored, but the reward given below is the same for every location.
        m_VideoLocation = location;

        var options = new ShowOptions { resultCallback = ShowRewardVideoCallback };

        // When no ad is ready nothing is shown and no callback runs, so the player gets no
        // message.
        if (Advertisement.IsReady())
        {
            Advertisement.Show(rewardedVideo, options);
        }
    }

    private void ShowRewardVideoCallback(ShowResult results)
    {


        switch (results)
        {
            case ShowResult.Finished:
                Debug.Log("Ad Finished. Rewarding player...");
                if (onWatchVideoCompleted != null)
                {
                    onWatchVideoCompleted(true);
                }
                break;
            case ShowResult.Skipped:
            case ShowResult.Failed:
                Debug.Log("Ad failed");
                panelQuest.Init("Watching video is not complete!", false);
                break;
        }

    }

    public bool IsReady()
    {
        return Advertisement.IsReady();
    }

    /// <summary>
    /// The flag is not read; every call grants 1000 gold and shows the notice.
    /// </summary>
    public void OnWatchVideoCompleted(bool isComplete)
    {
        GameManager.Instance.AddGold(1000);
       
        panelQuest.Init("RECIEVE 1000 coin", false);
    }
}
