/*
 * Reports the claim of the Zendelor reward as one named analytics event.
 */
using Firebase.Analytics;

namespace Analytics
{
    public class AnalyticsManager
    {
        public static readonly AnalyticsManager Instance = new AnalyticsManager();

        public void ClaimZendelorReward()
        {
            FirebaseAnalytics.LogEvent("claim_zendelor_reward");
        }
    }
}
