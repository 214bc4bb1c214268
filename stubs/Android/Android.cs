// Stands in for the Android API (Mono.Android) members that 002 calls: activities, context, package info, bundle, views.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using GarneTec.Stubs.Android;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Activity : Content.Context
    {
        /// <summary>
        /// This stub leaves the body empty, unlike Android, where Activity.OnCreate restores saved
        /// view state and an override that skips base.OnCreate fails with SuperNotCalledException.
        /// </summary>
        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>As on Android, the next activity is created once the current message is done.</summary>
        public void StartActivity(Type type)
        {
            MainThread.Instance.Post(() => Launcher.Start(type));
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            Launcher.Finish(this);
        }

        internal void Create(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }
    }
}

namespace Android.Content
{
    public class Context
    {
        private static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        /// <summary>The app's files: the output folder of the assembly that holds the activity.</summary>
        internal string AppFolder => Path.GetDirectoryName(GetType().Assembly.Location);

        internal string ManifestValue(string name, bool android = true)
        {
            var manifest = XElement.Load(Path.Combine(AppFolder, "Properties", "AndroidManifest.xml"));
            return (string)manifest.Attribute(android ? AndroidNs + name : name);
        }

        public string PackageName => ManifestValue("package", false);

        public PackageManager PackageManager => new PackageManager(this);
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageManager
    {
        private readonly Context _context;

        internal PackageManager(Context context)
        {
            _context = context;
        }

        /// <summary>Only the app's own package is installed here.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // An unknown package throws InvalidOperationException in this stub, unlike Android,
            // which throws PackageManager.NameNotFoundException.
            if (packageName != _context.PackageName)
            {
                throw new InvalidOperationException("Package not found: " + packageName);
            }

            // This stub ignores flags, whereas on Android they select which extra parts of
            // PackageInfo, such as activities or signatures, are filled in.
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = int.Parse(_context.ManifestValue("versionCode")),
                VersionName = _context.ManifestValue("versionName")
            };
        }
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
    }
}

namespace Android.OS
{
    public class Bundle
    {
        internal Dictionary<string, string> Strings { get; } = new Dictionary<string, string>();

        public void PutString(string key, string value)
        {
            Strings[key] = value;
        }
    }
}

namespace Android.Views
{
    public enum SoftInput
    {
        AdjustPan = 0x20
    }

    [Flags]
    public enum GravityFlags
    {
        CenterVertical = 0x10
    }
}

namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal,
        Bold,
        Italic,
        BoldItalic
    }

    public class Typeface
    {
        internal Typeface(string familyName, TypefaceStyle style)
        {
            FamilyName = familyName;
            Style = style;
        }

        public string FamilyName { get; }
        public TypefaceStyle Style { get; }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        internal Drawable(string file)
        {
            File = file;
        }

        /// <summary>The resource file the drawable was read from.</summary>
        public string File { get; }
    }
}

namespace Android.Widget
{
    /// <summary>The native text box behind an Entry.</summary>
    public class EditText
    {
        public Graphics.Drawables.Drawable Background { get; set; }
        public GravityFlags Gravity { get; set; }
        public float TextSize { get; set; } = 14;
        public Graphics.Typeface Typeface { get; set; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>The ids here are the app's own constants, with no library ids to renumber.</summary>
        public static void UpdateIdValues()
        {
        }
    }
}
