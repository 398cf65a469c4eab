/*
 * A payment page builds a query from the entered sum and the current account, asks the billing
 * server for a signed order, and on success opens the payment gateway in the system browser with
 * the returned amount, signature and order id. GetDataFromAPI turns every failure into an object
 * whose status holds the exception message, so paying_Clicked checks only status. The reply is
 * kept in App.MkbObj, which is shared app state.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Xamarin.Essentials;


namespace DORREVIK.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class paymkb : ContentPage
    {
        public paymkb()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks the app, through MessagingCenter, to show the main page; this page does not
        /// navigate by itself.
        /// </summary>
        void Back_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
        }

      
        public async Task OpenBrowser(string payUrl)
        {
            try
            {
                // The URL is shown in an alert first, so the browser opens only after the user
                // dismisses it.
                await DisplayAlert("Alert", payUrl, "OK");
                await Browser.OpenAsync(payUrl, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
            }
        }

        async void paying_Clicked(object sender, EventArgs e)
        {
            string query = "";

            try
            {
                // Text "250" gives amount=250; empty or non-numeric text makes int.Parse throw,
                // and the catch builds the same query with amount 100.
                query = "?mid="
                      +"YOUR_MERCHANT_ID"
                      +"&aid="
                      +"YOUR_BRANCH_ID"
                      +"&amount="
                      +(int.Parse(txtSum.Text)).ToString()
                      +"&account="
                      +App.UAccObj.uID
                      +"&suid="
                      +App.UAccObj.Su_Id;
            }
            catch (Exception ex)
            {
                
                query = "?mid="
                      +"YOUR_MERCHANT_ID"
                      +"&aid="
                      +"YOUR_BRANCH_ID"
                      +"&amount="
                      + 100
                      +"&account="
                      +App.UAccObj.uID
                      +"&suid="
                      +App.UAccObj.Su_Id;                
            }
            // The reply is stored in App.MkbObj, so it stays readable elsewhere in the app.
            App.MkbObj =  await GetDataFromAPI(query);
            // status is "success" only when the request and JSON parsing both succeeded; otherwise
            // it holds the exception message.
            if (App.MkbObj.status.Equals("success"))
            {
                try
                {
                    // The gateway URL takes the amount and signature returned by the server, not
                    // the entered text.
                    OpenBrowser("https://mpi.mkb.ru/MPI_payment/"
                    + "?mid="
                    + "YOUR_MERCHANT_ID"
                    +"&aid="
                    + "YOUR_BRANCH_ID"
                    + "&amount="
                    + App.MkbObj.amount
                    + "&signature="
                    + App.MkbObj.signature
                    + "&oid="
                    + App.MkbObj.oid);
                }
                catch (Exception ex)
                {
                    await DisplayAlert("Alert", "Проверьте доступ в Интернет!", "OK");
                }
            }
            else
            {

                await DisplayAlert("Alert", "Проверьте доступ в Интернет!", "OK");
            }
        }

        async Task<Models.MKBCL> GetDataFromAPI(string query)
        {
            try
            {

                // The relative path below resolves against App.BILLING_URL.
                HttpClient client = new HttpClient 
                {
                        BaseAddress = new Uri(App.BILLING_URL)
                };

                HttpResponseMessage response = await client.GetAsync("js/js-mkb.php"+query);
                // A non-2xx reply throws here and lands in the catch.
                response.EnsureSuccessStatusCode();

                string result = await response.Content.ReadAsStringAsync();
                var order = Newtonsoft.Json.JsonConvert.DeserializeObject<Models.MKBCL>(result);
                // Replaces any status from the JSON, marking the reply as successful.
                order.status = "success";

                return order;
            }
            catch (Exception ex)
            {
                return new Models.MKBCL { status = ex.Message };
            }

        }
    }
}
