/*
 * Page code-behind whose payments button broadcasts a launch-pay-page message instead of
 * navigating itself.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DORREVIK.ViewModels;
using System.ComponentModel;

namespace DORREVIK.Views
{
    [DesignTimeVisible(false)]
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        private void Payments_Clicked(object sender, EventArgs e)
        {
            // Has effect only if something subscribed to this message beforehand.
            MessagingCenter.Send<object>(this, App.EVENT_LAUNCH_PAY_PAGE);
        }
    }
}
