// Stands in for the Xamarin.Forms Android platform that Forms.Init installs: page lifecycle, alerts, renderers, services.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using XLabs.Forms.Controls;

namespace GarneTec.Stubs.Android
{
    /// <summary>The activity stack, as the launcher and StartActivity fill it.</summary>
    public static class Launcher
    {
        private static readonly List<Activity> Activities = new List<Activity>();

        public static Activity Top => Activities.LastOrDefault();

        /// <summary>Creates the activity and calls its OnCreate; one with NoHistory is dropped once another starts. Main thread only.</summary>
        public static void Start(Type type)
        {
            var previous = Top;
            var activity = (Activity)Activator.CreateInstance(type);
            Activities.Add(activity);
            if (previous != null && previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
            {
                Activities.Remove(previous);
            }

            // OnCreate runs before Start returns, unlike Android, where StartActivity only queues
            // the launch and the activity is created later on the main thread.
            activity.Create(null);
        }

        /// <summary>A new start of the app: the old activities are gone.</summary>
        public static void Launch(Type type)
        {
            Activities.Clear();
            Start(type);
        }

        internal static void Finish(Activity activity)
        {
            Activities.Remove(activity);
        }
    }

    public static class AndroidPlatform
    {
        private static readonly ConditionalWeakTable<Entry, EntryRenderer> Renderers = new ConditionalWeakTable<Entry, EntryRenderer>();
        private static readonly object AlertSubscriber = new object();
        private static List<Page> _shown = new List<Page>();
        private static bool _initialized;

        public static Application Application { get; private set; }

        /// <summary>The page the user sees: the top modal page or the main page, inside its navigation containers.</summary>
        public static Page TopPage => PageChain().LastOrDefault();

        internal static void Init(Context activity)
        {
            HybridWebView.ReadContent = path => File.ReadAllText(Path.Combine(activity.AppFolder, "Assets", path));
            HybridWebView.ScriptCalled = (view, script) => DeviceOutput.Line("JS " + script);
            if (_initialized)
            {
                return;
            }

            _initialized = true;
            Device.PlatformServices = new PlatformServices();
            // The device is always a 1080 by 1920 phone at scale 3, where Xamarin.Forms reads the
            // display metrics and picks phone or tablet from the screen width.
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            // No dialog is shown: each alert is answered on a later main-thread turn as if its
            // accept button was tapped, or its cancel button when it has no accept button, where
            // Xamarin.Forms waits for the user.
            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                DeviceOutput.Line("ALERT " + alert.Title + " | " + alert.Message);
                MainThread.Instance.Post(() => alert.SetResult(alert.Accept != null));
            });
            MainThread.Instance.MessageDone += Refresh;
        }

        internal static void Load(Application application)
        {
            Application = application;
            _shown = new List<Page>();
        }

        /// <summary>Android's back button: the top modal page or the main page handles it, else a modal page is closed.</summary>
        internal static bool SendBackButtonPressed()
        {
            var modal = Application?.MainPage?.Navigation.ModalStack.LastOrDefault();
            if (modal == null)
            {
                return Application?.MainPage?.SendBackButtonPressed() == true;
            }

            if (!modal.SendBackButtonPressed())
            {
                Application.MainPage.Navigation.PopModalAsync();
            }

            return true;
        }

        private static List<Page> PageChain()
        {
            var chain = new List<Page>();
            var page = Application?.MainPage;
            page = page?.Navigation.ModalStack.LastOrDefault() ?? page;
            while (page != null)
            {
                chain.Add(page);
                page = (page as IPageContainer<Page>)?.CurrentPage;
            }

            return chain;
        }

        /// <summary>
        /// After each message: the pages that came to the top are platform-enabled (so their pending alerts
        /// arrive) and appear, those they cover disappear, and the shown entries get their renderers.
        /// </summary>
        private static void Refresh()
        {
            var chain = PageChain();
            if (chain.Count == 0)
            {
                return;
            }

            foreach (var element in Tree(chain[0]).OfType<VisualElement>().Where(e => !e.IsPlatformEnabled))
            {
                element.IsPlatformEnabled = true;
            }

            if (!chain.SequenceEqual(_shown))
            {
                var old = _shown;
                _shown = chain;
                foreach (var page in old.Except(chain).Reverse())
                {
                    page.SendDisappearing();
                }

                chain[0].Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                foreach (var page in chain.Except(old))
                {
                    page.SendAppearing();
                }
            }

            foreach (var entry in Tree(chain.Last()).OfType<Entry>())
            {
                if (!Renderers.TryGetValue(entry, out _)
                    && Registrar.Registered.GetHandlerType(entry.GetType()) is Type type && typeof(EntryRenderer).IsAssignableFrom(type))
                {
                    var renderer = (EntryRenderer)Activator.CreateInstance(type, Forms.Context);
                    Renderers.Add(entry, renderer);
                    renderer.SetElement(entry);
                }
            }
        }

        private static IEnumerable<Element> Tree(Element element)
        {
            return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));
        }

        private sealed class ScreenInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        private sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                return new ResourceDictionary();
            }
        }

        /// <summary>Animations end at once: no frames are drawn here.</summary>
        private sealed class NoTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        /// <summary>The app's private files (Xamarin.Forms keeps its image cache there), in a folder under the temp folder.</summary>
        private sealed class AppStorage : IIsolatedStorageFile
        {
            private static readonly string Root = Path.Combine(Path.GetTempPath(), "garnetec-device-files");

            private static string Full(string path) => Path.Combine(Root, path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        private sealed class PlatformServices : IPlatformServices
        {
            private static readonly HashSet<Timer> Timers = new HashSet<Timer>();

            public bool IsInvokeRequired => !MainThread.Instance.IsCurrent;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always light, where Xamarin.Forms on Android follows the system's night mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                MainThread.Instance.Post(action);
            }

            public Ticker CreateTicker()
            {
                return new NoTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Title: return 24;
                    case NamedSize.Header: return 96;
                    default: return 16;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return new HttpClient().GetStreamAsync(uri, cancellationToken);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                return new AppStorage();
            }

            public void OpenUriAction(Uri uri)
            {
                // Only writes a line, where Xamarin.Forms starts an activity to view the URI.
                DeviceOutput.Line("OPEN " + uri.OriginalString);
            }

            /// <summary>The callback runs on the main thread after each interval until it returns false.</summary>
            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => MainThread.Instance.Post(() =>
                {
                    if (!callback())
                    {
                        lock (Timers)
                        {
                            Timers.Remove(timer);
                        }

                        timer.Dispose();
                    }
                }), null, interval, interval);
                lock (Timers)
                {
                    Timers.Add(timer);
                }
            }

            public void QuitApplication()
            {
                Launcher.Top?.Finish();
            }

            /// <summary>Text is sized at the label's font size per character, one line high; other views have no size of their own.</summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                var text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text;
                return new SizeRequest(text == null ? Size.Zero : new Size(text.Length * 8, 20));
            }
        }
    }
}
