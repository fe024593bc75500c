// Plain stand-in for the phone platform (Xamarin.Forms' Android and iOS platforms don't run here): it sets up
// Device.PlatformServices and the system resources as a platform's start does, creates the real App, shows the
// page that the App shows as text and takes typed taps. No layout, colours or drawing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ZenvoTro;

namespace Phone
{
    public static class Program
    {
        public static void Main()
        {
            Screen.Init();
            var screen = new Screen(new App());
            Print(screen);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (!screen.Type(line))
                    Console.WriteLine("Unknown: nothing on screen is named \"" + line + "\"");
                Print(screen);
            }
        }

        static void Print(Screen screen)
        {
            string before = screen.Show();
            Console.Write(before);
            string after = screen.LoadWebViews() ? screen.Show() : before;
            if (after != before)
                Console.Write(after);
        }
    }

    /// <summary>
    /// The page that the user sees as text, with a tap for each button, row, "menu" and "back" on it.
    /// </summary>
    public class Screen
    {
        static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
        readonly Application _app;
        readonly Dictionary<string, Action> _taps = new Dictionary<string, Action>();
        readonly HashSet<WebView> _loaded = new HashSet<WebView>();
        readonly List<WebView> _onScreen = new List<WebView>();

        public Screen(Application app)
        {
            _app = app;
        }

        public static void Init()
        {
            Device.PlatformServices = new PlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
        }

        public string Show()
        {
            var text = new StringBuilder();
            _taps.Clear();
            _onScreen.Clear();
            ShowPage(_app.MainPage, text);
            return text.ToString();
        }

        /// <summary>
        /// Taps what the line names on the page last shown; false when nothing there has that name.
        /// </summary>
        public bool Type(string line)
        {
            Action tap;
            if (!_taps.TryGetValue(line, out tap))
                return false;
            tap();
            return true;
        }

        /// <summary>
        /// What a platform web view does when its load ends: one GET of its URL, then Navigated with
        /// Success for a 2xx answer, else Failure. True when a web view on the page last shown was loaded.
        /// </summary>
        public bool LoadWebViews()
        {
            var loading = _onScreen.FindAll(_loaded.Add);
            foreach (var webView in loading)
            {
                var source = (UrlWebViewSource)webView.Source;
                var result = WebNavigationResult.Failure;
                try
                {
                    if (Http.GetAsync(source.Url).Result.IsSuccessStatusCode)
                        result = WebNavigationResult.Success;
                }
                catch (Exception)
                {
                }
                webView.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, source.Url, result));
            }
            return loading.Count > 0;
        }

        void ShowPage(Page page, StringBuilder text)
        {
            if (page is MasterDetailPage masterDetail)
            {
                _taps["menu"] = () => masterDetail.IsPresented = true;
                if (masterDetail.IsPresented)
                    ShowPage(masterDetail.Master, text);
                ShowPage(masterDetail.Detail, text);
            }
            else if (page is NavigationPage navigation)
            {
                _taps["back"] = () => navigation.PopAsync();
                ShowPage(navigation.CurrentPage, text);
            }
            else if (page is CarouselPage carousel)
                ShowPage(carousel.CurrentPage, text);
            else
            {
                text.AppendLine("== " + page.GetType().Name);
                if (!string.IsNullOrEmpty(page.Title))
                    text.AppendLine(page.Title);
                ShowChildren(page, text);
            }
        }

        void ShowChildren(Element element, StringBuilder text)
        {
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                if (child is WebView webView)
                    _onScreen.Add(webView);
                if (child is VisualElement visual && !visual.IsVisible)
                    continue;
                if (child is Label label)
                    text.AppendLine(label.Text);
                else if (child is Button button)
                {
                    text.AppendLine("[" + button.Text + "]");
                    _taps[button.Text] = button.SendClicked;
                }
                else if (child is WebView shown)
                    text.AppendLine(((UrlWebViewSource)shown.Source).Url);
                else if (child is ActivityIndicator activity)
                {
                    if (activity.IsRunning)
                        text.AppendLine("(loading...)");
                }
                else if (child is ListView list)
                    ShowRows(list, text);
                else
                    ShowChildren(child, text);
            }
        }

        void ShowRows(ListView list, StringBuilder text)
        {
            int index = 0;
            foreach (Cell cell in list.TemplatedItems)
            {
                int row = index++;
                string name = ((TextCell)cell).Text;
                var image = (cell as ImageCell)?.ImageSource as FileImageSource;
                text.AppendLine(image == null ? name : name + " (" + image.File + ")");
                _taps[name] = () => list.NotifyRowTapped(row, cell);
            }
        }
    }

    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            return new ResourceDictionary();
        }
    }

    /// <summary>
    /// Only what Xamarin.Forms calls for these pages; the rest is not supported.
    /// </summary>
    class PlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public string RuntimePlatform => "Phone";

        /// <summary>
        /// The action runs at once on the calling thread, whereas a real platform queues it on the
        /// UI thread and returns before it runs.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => action();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// Every named size is 14 here, while a real platform gives a different size for each
        /// NamedSize value.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// An empty SizeRequest comes back for every view, so no layout has real sizes, unlike a
        /// platform renderer that measures the native control.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public void QuitApplication() => Environment.Exit(0);

        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        /// <summary>
        /// Timers throw here, while a platform calls the callback after each interval for as long
        /// as it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }
}
