using System.Collections.Generic;

namespace GarneTec
{
    /// <summary>
    /// Sends analytics events; each platform registers its implementation with DependencyService.
    /// </summary>
    public interface IFirebaseAnalytics
    {
        void SendEvent(string eventId);
        void SendEvent(string eventId, string paramName, string value);
        void SendEvent(string eventId, IDictionary<string, string> parameters);
    }
}
