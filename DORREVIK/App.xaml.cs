using System;
using DORREVIK.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORREVIK
{
    public partial class App : Application
    {
        /// <summary>
        /// Static shared instances that any code in the app can read and change; they live for the
        /// whole process and are not reset when the root page is replaced.
        /// </summary>
        public static DORREVIK.Models.UAcc UAccObj = new DORREVIK.Models.UAcc();
        public static DORREVIK.Models.MKBCL MkbObj = new DORREVIK.Models.MKBCL();

        /// <summary>
        /// These strings are MessagingCenter message keys, so a sender must use exactly the same
        /// text or no handler runs.
        /// </summary>
        public static string EVENT_LAUNCH_LOGIN_PAGE = "EVENT_LAUNCH_LOGIN_PAGE";
        public static string EVENT_LAUNCH_MAIN_PAGE = "EVENT_LAUNCH_MAIN_PAGE";
        public static string EVENT_LAUNCH_PAY_PAGE = "EVENT_LAUNCH_PAY_PAGE";
        public static string EVENT_LAUNCH_MKB_PAGE = "EVENT_LAUNCH_MKB_PAGE";
        public static string EVENT_LAUNCH_UKASSA_PAGE = "EVENT_LAUNCH_UKASSA_PAGE";

        // Server addresses; the environment variables point them at another server.
        public static string USERSTAT_URL = Environment.GetEnvironmentVariable("DORREVIK_USERSTAT_URL") ?? "https://userstat.example";
        public static string BILLING_URL = Environment.GetEnvironmentVariable("DORREVIK_BILLING_URL") ?? "https://billing.example";

        /// <summary>
        /// The app starts on AuthPage, and the subscriptions below let other code switch the root
        /// page by sending a message.
        /// </summary>
        public App()
        {
            InitializeComponent();

            DependencyService.Register<MockDataStore>();
            MainPage = new Views.AuthPage();
            // Subscribing with object as the sender type means only Send<object> calls match; a
            // Send typed with a page class would not reach these handlers.
            MessagingCenter.Subscribe<object>(this, App.EVENT_LAUNCH_LOGIN_PAGE, SetLoginPageAsRootPage);
            MessagingCenter.Subscribe<object>(this, App.EVENT_LAUNCH_MAIN_PAGE, SetMainPageAsRootPage);
            MessagingCenter.Subscribe<object>(this, App.EVENT_LAUNCH_PAY_PAGE, SetPayPageAsRootPage);
            MessagingCenter.Subscribe<object>(this, App.EVENT_LAUNCH_MKB_PAGE, SetPayMKBPageAsRootPage);
            MessagingCenter.Subscribe<object>(this, App.EVENT_LAUNCH_UKASSA_PAGE, SetPayUKPageAsRootPage);
        }

        /// <summary>
        /// Each handler ignores the sender and builds a new page, so the old root page's state is
        /// dropped.
        /// </summary>
        void SetPayPageAsRootPage(object sender)
        {
            MainPage = new Views.payments();
        }

        void SetPayMKBPageAsRootPage(object sender)
        {
            MainPage = new Views.paymkb();
        }

        void SetPayUKPageAsRootPage(object sender)
        {
            MainPage = new Views.payukassa();
        }

        void SetLoginPageAsRootPage(object sender)
        {
            MainPage = new Views.AuthPage();
        }

        void SetMainPageAsRootPage(object sender)
        {
            MainPage = new Views.MainPage();
        }

        /// <summary>
        /// The lifecycle hooks do nothing here.
        /// </summary>
        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
