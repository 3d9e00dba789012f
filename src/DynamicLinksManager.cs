/*
 * Listens for Firebase dynamic links while the app runs; each received link has its URL logged and
 * sets the notification flag in the user stats data.
 */
using System;
using Firebase.DynamicLinks;
using UnityEngine;

public class DynamicLinksManager : Alg.Singleton<DynamicLinksManager>
{
    public const string ZendelorDeepLink = "https://partner-promo.example/GetCreditForDreamwalker";
    
    private void Start()
    {
        // Keeping the object across scene loads keeps the subscription below active.
        DontDestroyOnLoad(gameObject);
        DynamicLinks.DynamicLinkReceived += OnDynamicLink;
    }
    
    private void OnDynamicLink(object sender, System.EventArgs args)
    {
        var dynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
        Debug.LogFormat("Received dynamic link {0}", dynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString);
        UserStatsManager.GetUserStats().Data.IsRecievedNotification = true;
    }

    private void OnDestroy()
    {
        // Unsubscribes so the static event stops calling into a destroyed component.
        DynamicLinks.DynamicLinkReceived -= OnDynamicLink;
    }
}
