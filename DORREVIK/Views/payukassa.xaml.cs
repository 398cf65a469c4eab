/*
 * Lets the user pay through YooKassa: paying_Clicked builds a billing-server URL from the entered
 * amount and the account in App.UAccObj, OpenBrowser shows that URL in an alert and then opens it,
 * and Back_Clicked asks the app through MessagingCenter to show the main page again.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace DORREVIK.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class payukassa : ContentPage
    {
        public payukassa()
        {
            InitializeComponent();
        }

        void Back_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
        }

        public async Task OpenBrowser(string payUrl)
        {
            try
            {
                // Awaited first, so the browser opens only after the alert is dismissed.
                await DisplayAlert("Alert", payUrl, "OK");
                await Browser.OpenAsync(payUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the billing server's YooKassa page for the entered amount (100 when it is not a
        /// number) and the current account.
        /// </summary>
        async void paying_Clicked(object sender, EventArgs e)
        {
            int amount;
            try
            {
                // Null, empty, "12.5" and values past int.MaxValue all throw and fall to 100,
                // while "-5" parses and is sent as -5.
                amount = int.Parse(txtSum.Text);
            }
            catch (Exception)
            {
                amount = 100;
            }
            await OpenBrowser(App.BILLING_URL
                + "/js/js-ukassa.php"
                + "?amount="
                + amount
                + "&account="
                + App.UAccObj.uID
                + "&suid="
                + App.UAccObj.Su_Id);
        }
    }
}
