// Stand-in for the Android platform (Forms.Init and the renderers), not a port of it: it gives the
// shared code the few platform services that it needs to run here, and answers alerts on the console.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DroidHost
{
    public class AndroidHost : IPlatformServices, ISystemResourcesProvider
    {
        static AndroidHost s_host;

        /// <summary>
        /// What Forms.Init does on the phone; must run before the App is created.
        /// </summary>
        public static void Install()
        {
            if (s_host != null)
                return;
            s_host = new AndroidHost();
            Device.PlatformServices = s_host;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(s_host);
            MessagingCenter.Subscribe<Page, AlertArguments>(s_host, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine(alert.Title + ": " + alert.Message);
                alert.SetResult(true);
            });
        }

        /// <summary>
        /// What LoadApplication does: every page the app shows gets a platform, as a renderer gives it.
        /// </summary>
        public static void LoadApplication(Application app)
        {
            Show(app.MainPage);
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(app.MainPage);
            };
        }

        static void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is NavigationPage navigation)
                navigation.CurrentPage.IsPlatformEnabled = true;
        }

        public bool IsInvokeRequired => false;
        public string RuntimePlatform => Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
        public void BeginInvokeOnMainThread(Action action) => action();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        public Ticker CreateTicker() => null;
        public string GetHash(string input) => null;
        public string GetMD5Hash(string input) => null;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
        public IIsolatedStorageFile GetUserStoreForApplication() => null;
        public void OpenUriAction(Uri uri) { }
        public void StartTimer(TimeSpan interval, Func<bool> callback) { }
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
    }
}
