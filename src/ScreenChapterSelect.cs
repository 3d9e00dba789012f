using GameGUI;
using UnityEngine;

public class ScreenChapterSelect : GUIScreenBase
{
    public GameObject Banner;

    public static void OnBannerClickStatic()
    {
        Application.OpenURL(DynamicLinksManager.ZendelorDeepLink);
    }

    public void ShowBanner()
    {
        Banner.SetActive(true);
    }

    // The reward and the ad sit on this screen: the reward for a received link, else the ad until its video is shown.
    public override void StartAppearAnimation(bool isModal)
    {
        base.StartAppearAnimation(isModal);
        var data = UserStatsManager.GetUserStats().Data;
        if (data.IsRecievedNotification && !data.IsZendelorRewardClaimed)
        {
            SimpleGui.PushScreen("Screen.ZendelorReward", true);
        }
        else if (!data.IsZendelorVideoShown)
        {
            SimpleGui.PushScreen("Screen.Adv", true);
        }
    }
}
