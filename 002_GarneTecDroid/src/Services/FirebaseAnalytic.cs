/*
 * Sends events to Firebase Analytics and is registered as a Xamarin.Forms dependency. The
 * overloads for no parameters and for one name/value pair both pass into the dictionary overload,
 * which does the logging.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Firebase.Analytics;
using Xamarin.Forms;

[assembly: Xamarin.Forms.Dependency(typeof(GarneTec.Droid.Services.FirebaseAnalytic))]
namespace GarneTec.Droid.Services
{
  public class FirebaseAnalytic : IFirebaseAnalytics
  {
    public void SendEvent(string eventId)
    {
      SendEvent(eventId, null);
    }

    public void SendEvent(string eventId, string paramName, string value)
    {
      SendEvent(eventId, new Dictionary<string, string>
      {
        {paramName, value}
      });
    }

    public void SendEvent(string eventId, IDictionary<string, string> parameters)
    {
      var analytics = FirebaseAnalytics.GetInstance(Forms.Context);

      // Null parameters log the event with no bundle; otherwise each pair is copied as a string
      // into a Bundle.
      if (parameters == null)
      {
        analytics.LogEvent(eventId, null);
        return;
      }

      var bundle = new Bundle();
      foreach (var keyvalue in parameters)
      {
        bundle.PutString(keyvalue.Key, keyvalue.Value);
      }

      analytics.LogEvent(eventId, bundle);
    }
  }
}
