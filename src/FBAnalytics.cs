using Firebase.Analytics;

/// <summary>
/// Sends the game's events to Firebase Analytics.
/// </summary>
public class FBAnalytics : SingletonTemplate<FBAnalytics>
{
    public void OnInitLevel(string level)
    {
        FirebaseAnalytics.LogEvent("level_start", "level", level);
    }

    public void OnLevelCompleted(int level)
    {
        FirebaseAnalytics.LogEvent("level_complete", "level", level);
    }

    public void OnGameOver(int level)
    {
        FirebaseAnalytics.LogEvent("level_fail", "level", level);
    }

    public void OnUpgradeArmy(string army, int level)
    {
        FirebaseAnalytics.LogEvent("upgrade_army", new Parameter("army", army), new Parameter("level", level));
    }

    public void OnPurchase(string idProduct)
    {
        FirebaseAnalytics.LogEvent("purchase", "product_id", idProduct);
    }

    public void OnClickButton(string button)
    {
        FirebaseAnalytics.LogEvent("click_button", "button", button);
    }

    public void WatchVideoAds(string location)
    {
        FirebaseAnalytics.LogEvent("watch_video_ads", "location", location);
    }

    public void OnChangeSpeedGame(float speed)
    {
        FirebaseAnalytics.LogEvent("change_speed_game", "speed", (double)speed);
    }
}
