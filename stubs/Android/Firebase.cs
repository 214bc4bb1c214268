// Stands in for Firebase Analytics (Firebase.Analytics): each logged event is printed on the device.
using System.Linq;
using Android.Content;
using Android.OS;
using GarneTec.Stubs.Android;

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics
    {
        private static readonly FirebaseAnalytics Instance = new FirebaseAnalytics();

        private FirebaseAnalytics()
        {
        }

        public static FirebaseAnalytics GetInstance(Context context)
        {
            return Instance;
        }

        /// <summary>Prints "EVENT name" and then each parameter as key=value.</summary>
        public void LogEvent(string name, Bundle parameters)
        {
            var values = parameters?.Strings.Select(p => " " + p.Key + "=" + p.Value) ?? Enumerable.Empty<string>();
            DeviceOutput.Line("EVENT " + name + string.Concat(values));
        }
    }
}
