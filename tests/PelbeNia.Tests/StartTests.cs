using System;
using System.Linq;
using PhoneHost;
using PRISALIN.Support;
using Xamarin.Forms;
using Xunit;

// The app's static state (Application.Current, Settings, DataCentre) is shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PelbeNia.Tests
{
    /// <summary>
    /// The app started as stubs/PhoneHost starts it, against stubs/ApiServer.
    /// </summary>
    [Collection("Core")]
    public class StartTests
    {
        private readonly ApiServerFixture _server;

        public StartTests(ApiServerFixture server) => _server = server;

        /// <summary>Starts the app with the given saved token, as the phone does, and returns the
        /// class names of its navigation stack once it has settled.</summary>
        internal static string[] Start(string savedToken, string action = null, Func<bool> until = null)
        {
            string token = Settings.MemberToken;
            DateTime expiry = Settings.OpenIDExpiryDate;
            try
            {
                Settings.MemberToken = savedToken;
                Settings.OpenIDExpiryDate = DateTime.Now.AddDays(1);
                PhonePlatform.Init();
                PhoneServices.Register();
                var app = new App(null, action);
                new Screen().Attach(app);
                app.SendStart();
                PhonePlatform.Settle(until);
                return app.MainPage.Navigation.NavigationStack.Select(p => p.GetType().Name).ToArray();
            }
            finally
            {
                Settings.MemberToken = token;
                Settings.OpenIDExpiryDate = expiry;
            }
        }

        [Fact]
        public void NoSavedTokenOpensTheLoginLanding()
        {
            Assert.Equal(new[] { "Page_0_1_1" }, Start(""));
        }

        [Fact]
        public async System.Threading.Tasks.Task ASavedTokenOpensHomeOverTheLandingWithTheStockList()
        {
            DataCentre.GetInstance().StockData = null;
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1" }, Start(await _server.MemberToken(), until: () => DataCentre.GetInstance().StockData != null));
            Assert.NotEmpty(DataCentre.GetInstance().Stocks);
        }

        [Fact]
        public async System.Threading.Tasks.Task AMessageIdOpensItsListOverTheMessageCentre()
        {
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1", "Page_12_1_0", "Page_12_1_1" }, Start(await _server.MemberToken(), "M01"));
        }
    }
}
