/*
 * A payment-choice page whose buttons do not navigate themselves; each handler broadcasts a
 * MessagingCenter message naming a target page, and any subscriber to that App event performs the
 * switch.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DORREVIK.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class payments : ContentPage
    {
        public payments()
        {
            InitializeComponent();
        }

        private void Back_Clicked(object sender, EventArgs e)
        {
            // Sent as object, so only subscribers registered with sender type object receive it.
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MAIN_PAGE);
        }

        private void MKB_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_MKB_PAGE);
        }

        private void UKassa_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_UKASSA_PAGE);
        }
    }
}
