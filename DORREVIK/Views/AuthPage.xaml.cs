/*
 * Logs a user in by sending the login and a SHA-256 hex digest of the password as query parameters
 * to an HTTP API. Auth_Clicked builds the query, GetDataFromAPI fetches and deserializes the
 * account into App.UAccObj, and sha256 produces the digest. GetDataFromAPI does not let exceptions
 * escape: a failure comes back as a UAcc whose status holds the exception message, so the click
 * handler only has to check status.
 */
using Newtonsoft.Json;
using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Text;
using DORREVIK.Models;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORREVIK.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthPage : ContentPage
    {
        public AuthPage()
        {
            InitializeComponent();
            
        }

        async void Auth_Clicked(object sender, EventArgs e)
        {
            errCode.Text = "";
            String user_req;
            try
            { 
            // If building the query throws, the catch sends empty UserID and UserKey values so the
            // request is still made.
            user_req = "?UserID=" + Uri.EscapeDataString(Login.Text) + "&UserKey=" + sha256(Password.Text) + "&getData=true";
            }
            catch (Exception)
            { 
                user_req = "?UserID=" + "&UserKey=" + "&getData=true";
            }

            // The result is stored globally before the check, so a failed attempt also replaces
            // App.UAccObj.
            App.UAccObj = await GetDataFromAPI(user_req);
            if (App.UAccObj.status.Equals("success"))
            {
                try 
                {
                    // Navigation happens in whichever subscriber listens for this message, with
                    // this page as sender.
                    MessagingCenter.Send((Object)this, App.EVENT_LAUNCH_MAIN_PAGE);
                }
                 catch (Exception)
                {
                    errCode.Text = "Проверьте доступ в Интернет!";
                }
               
            }
            else
                errCode.Text = "Неверный логин или пароль!";
        }

        private async Task<UAcc> GetDataFromAPI(String query)
        {
            try
            {
                var client = new System.Net.Http.HttpClient
                {
                    BaseAddress = new Uri(App.USERSTAT_URL)
                };

                System.Net.Http.HttpResponseMessage response = await client.GetAsync("api/api.php" + query);
                response.EnsureSuccessStatusCode();
                string content = await response.Content.ReadAsStringAsync();
                UAcc acc = JsonConvert.DeserializeObject<UAcc>(content);
                // Status becomes "success" only after the request and deserialization both
                // succeeded; uID is taken from the current login text.
                acc.status = "success";
                acc.uID = Login.Text;
                return acc;

            }
            catch (Exception ee)
            {
                return new UAcc() { status = ee.Message };
            }
        }

        /// <summary>
        /// Хэширование пароля
        /// </summary>
        private static string sha256(string password)
        {
            var crypt = new System.Security.Cryptography.SHA256Managed();
            string hash = String.Empty;
            byte[] crypto = crypt.ComputeHash(Encoding.UTF8.GetBytes(password));
            foreach (byte theByte in crypto)
            {
                // Each byte becomes two lowercase hex digits, e.g. 10 gives "0a", so the 32-byte
                // digest yields 64 characters.
                hash += theByte.ToString("x2");
            }
            return hash;
        }

    }
}
