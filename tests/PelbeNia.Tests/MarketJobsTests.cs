using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using PhoneHost;
using PRISALIN.Support;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// Jobs 7-14 of the app (home, Taiwan index, watch list, stock detail, modules, news), run from a
    /// saved login on stubs/PhoneHost's screen against stubs/ApiServer.
    /// </summary>
    [Collection("Core")]
    public class MarketJobsTests
    {
        private readonly ApiServerFixture _server;

        public MarketJobsTests(ApiServerFixture server)
        {
            _server = server;
            Settings.Guide_MainPage_1 = Settings.Guide_OptionStock_3 = Settings.Guide_OptionStockModify_3_1 = Settings.Guide_StockModule_4 = true;
        }

        private static T Shown<T>() where T : class => Screen.Current?.BindingContext as T;

        /// <summary>Home with its index quotes in, as a saved login starts it.</summary>
        private async Task<Phone> Home(string token = null)
        {
            DataCentre.GetInstance().IndexData = null;
            return Phone.Start(token ?? await _server.MemberToken(), until: () => Shown<Page_1_1_1_ViewModel>()?.TSEData != null);
        }

        [Fact]
        public async Task HomeShowsTheIndexQuotesAndUnreadCountAndBackAsksToLogOut()
        {
            var phone = await Home();
            var home = phone.ViewModel<Page_1_1_1_ViewModel>();
            var tse = (await ApiCentre.GetInstance().Request33("TSE,1")).dataList.Single();
            Assert.Equal(tse.PIndex, home.TSEData.PIndex);
            var unread = (await ApiCentre.GetInstance().Request50()).tabList.Sum(t => int.Parse(t.count));
            phone.Do("show", () => home.MsgCount == unread);
            Assert.Equal(unread, home.MsgCount);

            phone.Do("back").Do("tap 確認", () => phone.Stack.SequenceEqual(new[] { "Page_0_1_1" }));
            Assert.Equal(new[] { "Page_0_1_1" }, phone.Stack);
            Assert.Equal("", Settings.MemberToken);
        }

        [Fact]
        public async Task TaiwanIndexSwitchesToTheOtcTabAndTheBarGoesBack()
        {
            var phone = (await Home()).Do("tap 台股指數");
            Assert.Equal("Page_2_1_1", phone.Page.GetType().Name);
            var index = phone.ViewModel<Page_2_1_1_ViewModel>();
            var otc = (await ApiCentre.GetInstance().Request33("OTC,1")).dataList.Single();
            phone.Do("tap 櫃買指數", () => index.IndexValue == otc.PIndex && index.ChartList?.Count > 0);
            Assert.Equal(otc.PIndex, index.IndexValue);
            Assert.NotEmpty(index.ChartList);
            phone.Do("tap backButton");
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1" }, phone.Stack);
        }
    }
}
