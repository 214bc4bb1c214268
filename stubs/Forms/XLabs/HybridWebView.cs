// Stands in for XLabs.Forms' HybridWebView: a web view whose page and script calls go to the platform through two hooks.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace XLabs.Forms.Controls
{
    public class HybridWebView : Xamarin.Forms.View
    {
        /// <summary>Reads an asset of the app ("GMap/GMap.html") as text; set by the platform.</summary>
        public static Func<string, string> ReadContent;

        /// <summary>Gets each script call as text, name(arg1, arg2); set by the platform.</summary>
        public static Action<HybridWebView, string> ScriptCalled;

        private readonly Dictionary<string, Action<string>> _callbacks = new Dictionary<string, Action<string>>();

        public event EventHandler LoadFinished;

        /// <summary>A missing asset throws here; a loaded one raises LoadFinished on the main thread.</summary>
        public void LoadFromContent(string path, string baseUri = null)
        {
            ReadContent(path);
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => LoadFinished?.Invoke(this, EventArgs.Empty));
        }

        public void CallJsFunction(string name, params object[] args)
        {
            ScriptCalled?.Invoke(this, name + "(" + string.Join(", ", args.Select(arg => JsonConvert.SerializeObject(arg))) + ")");
        }

        /// <summary>Keeps what the page's script may call by name; a later registration replaces the earlier.</summary>
        public void RegisterCallback(string name, Action<string> action)
        {
            _callbacks[name] = action;
        }

        /// <summary>Does what the page's script does with Native(name, data); false when nothing is registered.</summary>
        public bool InvokeCallback(string name, string data)
        {
            if (!_callbacks.TryGetValue(name, out var action))
            {
                return false;
            }

            action(data);
            return true;
        }
    }
}
