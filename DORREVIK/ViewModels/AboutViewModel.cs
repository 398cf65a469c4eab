/*
 * Copies the logged-in account's display fields from the static App.UAccObj into read-only
 * properties for the account page, and supplies a command that opens a fixed website in the system
 * browser. The copy happens once, in the constructor, so later changes to App.UAccObj do not reach
 * an existing instance.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace DORREVIK.ViewModels
{
    /// <summary>
    /// The account page's values, taken from the account that AuthPage loaded at login.
    /// </summary>
    public class AboutViewModel
    {
        public AboutViewModel()
        {
            Title = "Личный кабинет";
            // Throws NullReferenceException while App.UAccObj is still null, so login must finish
            // first.
            userFullName = App.UAccObj.userFullName;
            userBalance = App.UAccObj.userBalance;
            userState = App.UAccObj.userState;
            tarifName = App.UAccObj.tarifName;
            tarifPrice = App.UAccObj.tarifPrice;
            tarifEnd = App.UAccObj.tarifEnd;
            tarifEndDay = App.UAccObj.tarifEndDay;
            OpenWebCommand = new Command(async () => await Browser.OpenAsync("https://site.example"));
        }

        public string Title { get; }
        public string userFullName { get; }
        public string userBalance { get; }
        public string userState { get; }
        public string tarifName { get; }
        public string tarifPrice { get; }
        public string tarifEnd { get; }
        public string tarifEndDay { get; }
        public ICommand OpenWebCommand { get; }
    }
}
