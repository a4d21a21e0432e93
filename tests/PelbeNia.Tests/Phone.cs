using System;
using System.Linq;
using PhoneHost;
using PRISALIN.Support;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

// The app's static state (Application.Current, Settings, DataCentre) is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelbeNia.Tests
{
    /// <summary>
    /// The app on stubs/PhoneHost, as a user drives it: started as the phone starts it (against the
    /// server of the "Core" collection), then commands on its screen.
    /// </summary>
    internal sealed class Phone
    {
        public App App { get; private set; }
        public Screen Screen { get; } = new Screen();

        /// <summary>Starts the app with this saved token (an unexpired login; "" for none) and the
        /// launch action, and lets it settle, until the condition holds if one is given.</summary>
        public static Phone Start(string savedToken, string action = null, Func<bool> until = null) => PhonePlatform.OnMain(() =>
        {
            Settings.MemberToken = savedToken;
            Settings.OpenIDExpiryDate = DateTime.Now.AddDays(1);
            PhonePlatform.Init();
            PhoneServices.Register();
            PopupNavigation.Instance.PopAllPopupAsync(); // a new start shows no popup
            var phone = new Phone();
            phone.App = new App(null, action);
            phone.Screen.Attach(phone.App);
            phone.App.SendStart();
            Settle(until);
            return phone;
        });

        /// <summary>Carries out a PhoneHost command (tap, type, back) and lets the app settle.</summary>
        public Phone Do(string command, Func<bool> until = null)
        {
            Assert.True(PhonePlatform.OnMain(() => Screen.Run(command)), $"nothing to {command} on\n{Screen.Show()}");
            Settle(until);
            return this;
        }

        /// <summary>Runs the app until it is quiet and the server has answered all it was asked.</summary>
        private static void Settle(Func<bool> until) => PhonePlatform.Settle(() => ApiServerHost.Idle && (until?.Invoke() ?? true));

        /// <summary>The page on top (popup or page).</summary>
        public Page Page => Screen.Current;

        /// <summary>The class names of the main navigation stack.</summary>
        public string[] Stack => App.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name).ToArray();

        public T ViewModel<T>() => (T)Page.BindingContext;
    }
}
