// Start of the app on this machine, in place of the Android head's MainActivity.
using System;
using DORREVIK;

namespace DroidHost
{
    static class Program
    {
        static void Main()
        {
            AndroidHost.Install();
            var app = new App();
            AndroidHost.LoadApplication(app);
            Console.WriteLine("Userstat server: " + App.USERSTAT_URL);
            Console.WriteLine("Billing server: " + App.BILLING_URL);
            Console.WriteLine("Showing " + app.MainPage.GetType().FullName);
        }
    }
}
