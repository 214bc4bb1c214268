// Stands in for an Android phone: starts the app as the launcher does, takes typed commands and shows the top page as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Runtime.CompilerServices;
using Android.App;
using GarneTec.Stubs.Android;
using Plugin.Geolocator;
using Plugin.Settings;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace GarneTec.Device
{
    public class Phone
    {
        private static readonly ConditionalWeakTable<ListView, List<(object Item, Cell Cell)>> Rows =
            new ConditionalWeakTable<ListView, List<(object Item, Cell Cell)>>();

        private readonly List<string> _output = new List<string>();

        /// <summary>A new phone: no location fix yet; every device line is kept for the next result.</summary>
        public Phone()
        {
            CrossGeolocator.DeviceFix = null;
            DeviceOutput.Write = line =>
            {
                lock (_output)
                {
                    _output.Add(line);
                }
            };
        }

        /// <summary>How long the app must stay quiet to count as idle, and the most a command may take.</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.FromMilliseconds(100);
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>The device lines (ALERT, OPEN, EVENT, JS, EXCEPTION, ! notes) printed during the last call.</summary>
        public IReadOnlyList<string> Output { get; private set; } = new List<string>();

        /// <summary>The top page as text after the last call.</summary>
        public string Screen { get; private set; }

        /// <summary>True once the app has no activity left (back at the root, or before the first launch).</summary>
        public bool Closed => MainThread.Instance.Invoke(() => Launcher.Top == null);

        /// <summary>Starts the app from the launcher; a fresh install has no settings yet.</summary>
        public string Launch(bool freshInstall = false)
        {
            if (freshInstall)
            {
                CrossSettings.Current.Clear();
            }

            var launcher = AppAssemblies().SelectMany(a => a.GetTypes())
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Execute(() => Launcher.Launch(launcher));
        }

        /// <summary>Runs one typed command on the main thread, waits until the app is idle and returns the device lines and the screen.</summary>
        public string Run(string command)
        {
            var words = command.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                    return Execute(() => Tap(rest));
                case "type":
                    return Execute(() => Type(rest));
                case "back":
                    return Execute(() => Launcher.Top?.OnBackPressed());
                case "geo":
                    return Execute(() => Geo(rest));
                case "js":
                    return Execute(() => Js(rest));
                case "screen":
                    return Execute(() => { });
                default:
                    return Execute(() => Note("unknown command: " + command));
            }
        }

        private string Execute(Action action)
        {
            MainThread.Instance.Post(action);
            if (!MainThread.Instance.WaitIdle(Quiet, Timeout))
            {
                Note("still busy after " + Timeout.TotalSeconds + "s");
            }

            try
            {
                Screen = MainThread.Instance.Invoke(ScreenText);
            }
            catch (Exception e)
            {
                Screen = "EXCEPTION " + e;
            }

            lock (_output)
            {
                Output = _output.ToList();
                _output.Clear();
            }

            return string.Join(Environment.NewLine, Output.Append(Screen));
        }

        private static void Note(string text)
        {
            DeviceOutput.Line("! " + text);
        }

        /// <summary>The app's assemblies: those beside the device that are built against the Android API.</summary>
        private static IEnumerable<Assembly> AppAssemblies()
        {
            var android = typeof(ActivityAttribute).Assembly.GetName().Name;
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
            {
                using (var pe = new PEReader(File.OpenRead(file)))
                {
                    if (!pe.HasMetadata)
                    {
                        continue;
                    }

                    var metadata = pe.GetMetadataReader();
                    if (!metadata.AssemblyReferences.Any(r => metadata.GetString(metadata.GetAssemblyReference(r).Name) == android))
                    {
                        continue;
                    }
                }

                yield return Assembly.Load(AssemblyName.GetAssemblyName(file));
            }
        }

        #region Commands

        /// <summary>
        /// tap TEXT [N]: the Nth element showing TEXT, counting only those a tap reaches when any does; the
        /// tap goes to the nearest handler on it or above it.
        /// </summary>
        private static void Tap(string text)
        {
            var number = 1;
            var words = text.Split(' ');
            if (words.Length > 1 && int.TryParse(words.Last(), out var n))
            {
                number = n;
                text = string.Join(" ", words.Take(words.Length - 1));
            }

            var shown = Walk();
            var matches = shown.Where(s => s.Keys.Any(k => string.Equals(k, text, StringComparison.OrdinalIgnoreCase))).ToList();
            if (matches.Count == 0)
            {
                matches = shown.Where(s => s.Keys.Any(k => k.Contains(text, StringComparison.OrdinalIgnoreCase))).ToList();
            }

            var tappable = matches.Where(s => TapHandler(s.Element) != null).ToList();
            matches = tappable.Count > 0 ? tappable : matches;
            if (matches.Count < number)
            {
                Note("not on screen: " + text + (number > 1 ? " " + number : ""));
                return;
            }

            var handler = TapHandler(matches[number - 1].Element);
            if (handler == null)
            {
                Note("nothing to tap on: " + text);
                return;
            }

            handler();
        }

        /// <summary>The nearest button, tap gesture recognizer or list row on the element or above it; a disabled one takes no tap.</summary>
        private static Action TapHandler(Element target)
        {
            if (target is ToolbarItem toolbarItem)
            {
                return toolbarItem.IsEnabled ? ((IMenuItemController)toolbarItem).Activate : (Action)null;
            }

            for (var element = target; element != null && !(element is Page); element = element.Parent)
            {
                if (element is VisualElement visual && !visual.IsEnabled)
                {
                    return null;
                }

                if (element is Button button)
                {
                    return button.SendClicked;
                }

                var view = element as View;
                var taps = view?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps?.Count > 0)
                {
                    return () => taps.ForEach(tap => tap.SendTapped(view));
                }

                if (element is Cell cell && cell.Parent is ListView listView)
                {
                    return () => listView.NotifyRowTapped(Rows.GetOrCreateValue(listView).FindIndex(r => r.Cell == cell), cell);
                }
            }

            return null;
        }

        /// <summary>type PLACEHOLDER = TEXT: sets the text of the entry with that placeholder.</summary>
        private static void Type(string command)
        {
            var parts = command.Split('=', 2);
            if (parts.Length < 2)
            {
                Note("type PLACEHOLDER = TEXT");
                return;
            }

            var placeholder = parts[0].Trim();
            var entry = Walk().Select(s => s.Element).OfType<Entry>()
                .FirstOrDefault(e => string.Equals(e.Placeholder, placeholder, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
            {
                Note("no entry: " + placeholder);
                return;
            }

            entry.Text = parts[1].TrimStart(' ');
        }

        /// <summary>geo LAT LNG sets the GPS fix; geo alone takes it away.</summary>
        private static void Geo(string command)
        {
            var numbers = command.Split(' ', StringSplitOptions.RemoveEmptyEntries)
                .Select(s => double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : double.NaN).ToArray();
            if (numbers.Length != 0 && (numbers.Length != 2 || numbers.Any(double.IsNaN)))
            {
                Note("geo LAT LNG");
                return;
            }

            CrossGeolocator.DeviceFix = numbers.Length == 2 ? new Plugin.Geolocator.Abstractions.Position(numbers[0], numbers[1]) : null;
        }

        /// <summary>js NAME ARG: the map page's script calls the callback registered under NAME.</summary>
        private static void Js(string command)
        {
            var words = command.Split(' ', 2);
            var webView = Walk().Select(s => s.Element).OfType<HybridWebView>().FirstOrDefault();
            if (webView == null || !webView.InvokeCallback(words[0], words.Length > 1 ? words[1] : ""))
            {
                Note("no script callback: " + words[0]);
            }
        }

        #endregion

        #region Screen

        private sealed class Shown
        {
            public Shown(Element element, int depth, string text, params string[] keys)
            {
                Element = element;
                Depth = depth;
                Text = text;
                Keys = keys.Where(k => !string.IsNullOrEmpty(k)).ToArray();
            }

            public Element Element { get; }
            public int Depth { get; }
            public string Text { get; }
            public string[] Keys { get; }
        }

        /// <summary>
        /// "== title ==" (the action bar's, else the page's own NavigationBar's, else the page's title or type) and
        /// the action bar's toolbar items; then one line per visible element, indented two spaces for each
        /// enclosing layout with more than one visible child and each list row.
        /// </summary>
        private static string ScreenText()
        {
            var page = AndroidPlatform.TopPage;
            if (Launcher.Top == null || page == null)
            {
                return "(app closed)";
            }

            var shown = Walk();
            var navigationBar = shown.Select(s => s.Element.Parent).FirstOrDefault(e => e?.GetType().Name == "NavigationBar");
            var title = new[] { HasActionBar(page) ? page.Title : null, navigationBar?.GetType().GetProperty("Title")?.GetValue(navigationBar) as string, page.Title, page.GetType().Name }
                .First(t => !string.IsNullOrEmpty(t));
            var toolbar = string.Concat(shown.Where(s => s.Element is ToolbarItem).Select(s => " " + s.Text));
            var elements = shown.Where(s => !(s.Element is ToolbarItem)).ToList();
            var indent = elements.Select(s => s.Depth).DefaultIfEmpty().Min();
            var lines = elements.Select(s => new string(' ', 2 * (s.Depth - indent)) + s.Text).Prepend("== " + title + " ==" + toolbar);
            return string.Join(Environment.NewLine, lines);
        }

        private static bool HasActionBar(Page page)
        {
            return page.Parent is NavigationPage && NavigationPage.GetHasNavigationBar(page);
        }

        /// <summary>The visible elements of the top page in tree order, with the action bar's toolbar items first.</summary>
        private static List<Shown> Walk()
        {
            var shown = new List<Shown>();
            var page = AndroidPlatform.TopPage;
            if (page == null)
            {
                return shown;
            }

            if (HasActionBar(page))
            {
                shown.AddRange(page.ToolbarItems.Select(item => new Shown(item, 0, "(" + item.Text + ")", item.Text)));
            }

            foreach (var child in ((IElementController)page).LogicalChildren)
            {
                Walk(child, 0, shown);
            }

            return shown;
        }

        private static void Walk(Element element, int depth, List<Shown> shown)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }

            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrEmpty(text))
                    {
                        shown.Add(new Shown(label, depth, text, text));
                    }
                    return;
                case Button button:
                    shown.Add(new Shown(button, depth, "(" + button.Text + ")", button.Text));
                    return;
                case Entry entry:
                    var value = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    shown.Add(new Shown(entry, depth, "[" + entry.Placeholder + ": " + value + "]", entry.Placeholder));
                    return;
                case Image image:
                    var source = (image.Source as FileImageSource)?.File ?? (image.Source as UriImageSource)?.Uri?.ToString();
                    if (source != null)
                    {
                        shown.Add(new Shown(image, depth, "<" + source + ">", source, Path.GetFileNameWithoutExtension(source)));
                    }
                    return;
                case HybridWebView webView:
                    shown.Add(new Shown(webView, depth, "{web view}"));
                    return;
                case ListView listView:
                    var rows = RowsOf(listView);
                    for (var i = 0; i < rows.Count; i++)
                    {
                        shown.Add(new Shown(rows[i].Cell, depth, "#" + (i + 1)));
                        WalkCell(rows[i].Cell, depth + 1, shown);
                    }
                    return;
            }

            var children = ((IElementController)element).LogicalChildren.Where(c => (c as VisualElement)?.IsVisible != false).ToList();
            foreach (var child in children)
            {
                Walk(child, children.Count > 1 ? depth + 1 : depth, shown);
            }
        }

        private static void WalkCell(Cell cell, int depth, List<Shown> shown)
        {
            if (cell is ViewCell viewCell && viewCell.View != null)
            {
                Walk(viewCell.View, depth, shown);
            }
        }

        /// <summary>
        /// One cell per item, made from the item template with the item as binding context and parented to
        /// the list; a cell is kept for as long as its item stays in the list.
        /// </summary>
        private static List<(object Item, Cell Cell)> RowsOf(ListView listView)
        {
            var rows = Rows.GetOrCreateValue(listView);
            var items = listView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var kept = items.Select(item => rows.FirstOrDefault(r => Equals(r.Item, item)) is var row && row.Cell != null ? row : (item, NewCell(listView, item))).ToList();
            rows.Clear();
            rows.AddRange(kept);
            return rows;
        }

        private static Cell NewCell(ListView listView, object item)
        {
            var cell = (Cell)listView.ItemTemplate.CreateContent();
            cell.BindingContext = item;
            cell.Parent = listView;
            return cell;
        }

        #endregion
    }
}
