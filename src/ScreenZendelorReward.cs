/*
 * Claim screen: tapping claim calls UnlockAllChapters, sets the notification and claimed flags,
 * reports to analytics only when that manager exists, adds costume 17, saves, then closes and
 * shows the banner on the screen beneath.
 */
using Analytics;
using GameGUI;
using UnityEngine;

public class ScreenZendelorReward : GUIScreenBase
{
    
    
    public void OnClaimButtonTap()
    {
        GiveReward();
    }

    private void GiveReward()
    {
        Debug.Log("get reward");
        UserStatsManager.GetUserStats().Data.UnlockAllChapters();
        UserStatsManager.GetUserStats().Data.IsRecievedNotification = true;
        UserStatsManager.GetUserStats().Data.IsZendelorRewardClaimed = true;
        if (AnalyticsManager.Instance != null) AnalyticsManager.Instance.ClaimZendelorReward();
        CostumeManager.Instance.AddNewCostume(17, 1);
        UserStatsManager.SaveUserStats();
        SimpleGui.PopScreen();
        (SimpleGui.PeekScreen() as ScreenChapterSelect).ShowBanner();
    }
}
