using Xamarin.Forms;

namespace DORREVIK.Views
{
    /// <summary>
    /// The page shown after login: the account page under the navigation bar that App.xaml styles.
    /// </summary>
    public class MainPage : NavigationPage
    {
        public MainPage() : base(new AboutPage())
        {
        }
    }
}
