// Stand-in for the Firebase SDK (Dynamic Links and Analytics), a service that is not rebuilt here.
namespace Firebase.DynamicLinks
{
    public class ReceivedDynamicLink
    {
        public Uri Url;
    }

    public class ReceivedDynamicLinkEventArgs : EventArgs
    {
        public ReceivedDynamicLink ReceivedDynamicLink;
    }

    public static class DynamicLinks
    {
        public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived;

        // The host hands a link in here, as the operating system would.
        public static void Receive(string url) =>
            DynamicLinkReceived?.Invoke(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = new Uri(url) } });
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) => UnityEngine.Debug.Log("Analytics event " + name);
    }
}
