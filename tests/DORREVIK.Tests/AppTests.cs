using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using DORREVIK.Views;
using DroidHost;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace DORREVIK.Tests
{
    /// <summary>
    /// Drives the app's pages as a user does, against the server replacement on 127.0.0.1.
    /// </summary>
    public class AppTests : IDisposable
    {
        /// <summary>
        /// Static, so the server starts once, when the class is first used, and serves every test.
        /// </summary>
        static readonly string ServerUrl = "http://127.0.0.1:" + FreePort();
        static readonly HttpListener Servers = global::Server.Server.Start(new Uri(ServerUrl).Port);

        readonly List<string> alerts = new List<string>();
        readonly App app;

        public AppTests()
        {
            AndroidHost.Install();
            // xUnit builds a new instance per test, so this resets the static URLs that a test
            // such as the MKB one changes.
            App.USERSTAT_URL = App.BILLING_URL = ServerUrl;
            // AndroidHost already answers each alert; this handler only records the message.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => alerts.Add(alert.Message));
            app = new App();
            AndroidHost.LoadApplication(app);
        }

        public void Dispose()
        {
            // Unsubscribing keeps a finished test's list from collecting later tests' alerts.
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
        }

        [Theory]
        [InlineData("10001", "secret1", "Иванов Иван Иванович", "523.40")]
        [InlineData("10002", "пароль", "Петрова Анна Сергеевна", "-120.00")]
        public async Task Login_shows_the_accounts_page(string contract, string password, string name, string balance)
        {
            await LogIn(contract, password);

            var about = (AboutPage)((NavigationPage)app.MainPage).CurrentPage;
            // Only labels whose FormattedText is set give text; a plain-Text label gives null
            // here.
            var texts = about.Descendants().OfType<Label>().Select(label => label.FormattedText?.ToString()).ToList();
            Assert.Contains(name, texts);
            Assert.Contains(balance, texts);
        }

        [Theory]
        [InlineData("secret2")]
        [InlineData(null)]
        public async Task Login_with_a_wrong_or_empty_password_stays(string password)
        {
            await LogIn("10001", password);

            Assert.IsType<AuthPage>(app.MainPage);
            Assert.Equal("Неверный логин или пароль!", app.MainPage.FindByName<Label>("errCode").Text);
        }

        [Fact]
        public async Task Payments_lead_to_each_bank_and_back()
        {
            await LogIn("10001", "secret1");

            Click(((NavigationPage)app.MainPage).CurrentPage, "ОПЛАТА");
            Click(Assert.IsType<payments>(app.MainPage), "МКБ");
            Click(Assert.IsType<paymkb>(app.MainPage), "Вернуться");
            Click(((NavigationPage)Assert.IsType<MainPage>(app.MainPage)).CurrentPage, "ОПЛАТА");
            Click(app.MainPage, "ЮКасса");
            Click(Assert.IsType<payukassa>(app.MainPage), "Вернуться");
            Assert.IsType<MainPage>(app.MainPage);
        }

        [Fact]
        public async Task MKB_opens_the_bank_page_with_the_servers_order()
        {
            await Pay("МКБ", "250");

            Assert.NotEmpty(App.MkbObj.signature);
            Assert.NotEmpty(App.MkbObj.oid);
            Assert.Equal("https://mpi.mkb.ru/MPI_payment/?mid=YOUR_MERCHANT_ID&aid=YOUR_BRANCH_ID&amount=250&signature="
                + App.MkbObj.signature + "&oid=" + App.MkbObj.oid, alerts.Single());
        }

        [Fact]
        public async Task MKB_without_the_billing_server_asks_to_check_the_internet()
        {
            // A port that was just free, with nothing listening on it, so the billing request
            // cannot connect.
            App.BILLING_URL = "http://127.0.0.1:" + FreePort();
            await Pay("МКБ", "250");

            Assert.Equal("Проверьте доступ в Интернет!", alerts.Single());
        }

        [Fact]
        public async Task YooKassa_opens_the_billing_page_for_the_amount_and_account()
        {
            await Pay("ЮКасса", "300");

            // Suid 501 is the Su_Id that login received for contract 10001 from the server
            // replacement.
            Assert.Equal(ServerUrl + "/js/js-ukassa.php?amount=300&account=10001&suid=501", alerts.Single());
        }

        async Task LogIn(string contract, string password)
        {
            Page auth = app.MainPage;
            auth.FindByName<Entry>("Login").Text = contract;
            auth.FindByName<Entry>("Password").Text = password;
            Click(auth, "Войти");
            // Stops on either outcome: the page is replaced on success, or errCode gets text on
            // failure; this needs errCode to start empty.
            await Until(() => app.MainPage != auth || auth.FindByName<Label>("errCode").Text != "");
        }

        async Task Pay(string bank, string amount)
        {
            await LogIn("10001", "secret1");
            Click(((NavigationPage)app.MainPage).CurrentPage, "ОПЛАТА");
            Click(app.MainPage, bank);
            app.MainPage.FindByName<Entry>("txtSum").Text = amount;
            Click(app.MainPage, "Оплатить");
            await Until(() => alerts.Count > 0);
        }

        /// <summary>
        /// Single throws when no button or several buttons carry the text; SendClicked raises
        /// Clicked as a tap would.
        /// </summary>
        static void Click(Page page, string text)
        {
            ((IButtonController)page.Descendants().OfType<Button>().Single(button => button.Text == text)).SendClicked();
        }

        static async Task Until(Func<bool> done)
        {
            // Polls every 100 ms, at most 100 times, so a test waits about ten seconds before
            // failing with "timed out".
            for (int i = 0; i < 100 && !done(); i++)
                await Task.Delay(100);
            Assert.True(done(), "timed out");
        }

        static int FreePort()
        {
            // Port 0 makes the system pick a free port; it is released at once so the caller can
            // bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
