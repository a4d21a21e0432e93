/*
 * These xUnit tests drive the app's market screens end to end: each starts a Phone from a member
 * token, an account login or a bad token, sends it commands such as "tap X" or "type X value", and
 * compares what the view models hold with fresh replies that ApiCentre fetches from the server
 * fixture. Most steps pass a condition naming the state the step is to reach, because quotes and
 * lists arrive after the server replies. The helpers Home, AccountHome, WatchList and News build
 * on one another, so every test starts from home with its index quote in. Settings and the
 * DataCentre instance are shared, so tests reset the values they depend on before starting, and
 * some leave server state (watch lists, favourites) changed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using PelbeNia.ViewModels;
using PelbeNia.Views;
using PhoneHost;
using PRISALIN.Support;
using Xamarin.Forms;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// Jobs of the app (home, Taiwan index, watch list, stock detail, modules, news), run from a
    /// saved login on stubs/PhoneHost's screen against stubs/ApiServer.
    /// </summary>
    [Collection("Core")]
    public class MarketJobsTests
    {
        /// <summary>
        /// Shared by the "Core" collection; it supplies member tokens and can make the server
        /// unreachable for a block.
        /// </summary>
        private readonly ApiServerFixture _server;

        public MarketJobsTests(ApiServerFixture server)
        {
            _server = server;
            // xUnit builds a new instance for every test, so these four flags are true at the
            // start of each test, whatever an earlier test left in Settings.
            Settings.Guide_MainPage_1 = Settings.Guide_OptionStock_3 = Settings.Guide_OptionStockModify_3_1 = Settings.Guide_StockModule_4 = true;
        }

        /// <summary>
        /// Gives null while no screen is up or another page's view model is bound, so waits can
        /// call it before the target page appears.
        /// </summary>
        private static T Shown<T>() where T : class => Screen.Current?.BindingContext as T;

        /// <summary>True once the screen shows the text (bindings reach the views after the reply).</summary>
        private static bool Showing(string text) => Screen.Visible(Screen.Current).Any(v => (v as Label)?.Text == text || (v as Button)?.Text == text);

        /// <summary>Home with its index quotes in, as a saved login starts it.</summary>
        private async Task<Phone> Home(string token = null)
        {
            // DataCentre is a single shared instance, so IndexData is reset before each start; the
            // wait itself ends on the home view model's TSEData.
            DataCentre.GetInstance().IndexData = null;
            // A null token means the fixture's member token; AccountHome passes an empty one to
            // start without a saved login.
            return Phone.Start(token ?? await _server.MemberToken(), until: () => Shown<Page_1_1_1_ViewModel>()?.TSEData != null);
        }

        /// <summary>Home after an account login on the login pages (the disclaimer agreed if shown).</summary>
        private static Phone AccountHome()
        {
            DataCentre.GetInstance().IndexData = null;
            var phone = Phone.Start("").Do("tap 會員帳號登入").Do("type 請輸入身份證字號 A123456789").Do("type 請輸入密碼 abc12345")
                .Do("tap 登入", () => Screen.Current is Page_0_1_5 || Shown<Page_1_1_1_ViewModel>()?.TSEData != null);
            // The login can end on either the disclaimer page or home, so 同意 is tapped only when
            // Page_0_1_5 is showing.
            return phone.Page is Page_0_1_5 ? phone.Do("tap 同意", () => Shown<Page_1_1_1_ViewModel>()?.TSEData != null) : phone;
        }

        [Fact]
        public async Task HomeShowsTheIndexQuotesAndUnreadCountAndBackAsksToLogOut()
        {
            var phone = await Home();
            var home = phone.ViewModel<Page_1_1_1_ViewModel>();
            // The home quote must equal a fresh Request33 reply for "TSE,1", whose dataList must
            // hold exactly one entry.
            var tse = (await ApiCentre.GetInstance().Request33("TSE,1")).dataList.Single();
            Assert.Equal(tse.PIndex, home.TSEData.PIndex);
            // The unread count is the sum of every tab's count; for example, counts "2", "0" and
            // "3" give 5. int.Parse throws on a count that is not a number.
            var unread = (await ApiCentre.GetInstance().Request50()).tabList.Sum(t => int.Parse(t.count));
            phone.Do("show", () => home.MsgCount == unread);
            Assert.Equal(unread, home.MsgCount);

            // Back on home asks to log out; confirming has to leave only Page_0_1_1 on the stack
            // and an empty MemberToken.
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
            // The wait needs both the OTC index value and a non-empty chart, since the two can
            // arrive apart.
            phone.Do("tap 櫃買指數", () => index.IndexValue == otc.PIndex && index.ChartList?.Count > 0);
            Assert.Equal(otc.PIndex, index.IndexValue);
            Assert.NotEmpty(index.ChartList);
            phone.Do("tap backButton");
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1" }, phone.Stack);
        }

        /// <summary>The watch list with its quotes in (member A's, or the token's member's).</summary>
        private async Task<Phone> WatchList(bool account = false, string token = null) =>
            (account ? AccountHome() : await Home(token)).Do("tap 自選股", () => Shown<Page_3_1_1_ViewModel>()?.StockList is var rows && rows?.Any() == true && rows.All(r => r.price != "") && Showing(rows.Last().quote));

        [Fact]
        public async Task WatchListShowsTheMembersStocksWithQuotesAndARowOpensItsDetail()
        {
            var phone = await WatchList();
            var rows = phone.ViewModel<Page_3_1_1_ViewModel>().StockList;
            var saved = (await ApiCentre.GetInstance().Request04()).IC_O_04R_SetupDatum.Select(s => s.stock).ToList();
            // The rows must list the server's saved stocks in the same order.
            Assert.Equal(saved, rows.Select(r => r.stock));

            // List mode's 刪除 takes the last row off the server's watch list too.
            var last = rows.Last().stock;
            // "刪除 n" names the delete of row n counted from 1, so five rows give "刪除 5", the last
            // row. The wait reads the same rows list object, so it ends only when the row is
            // removed from that list itself.
            phone.Do("tap icon_tit_list").Do($"tap 刪除 {rows.Count}", () => rows.All(r => r.stock != last));
            Assert.DoesNotContain(last, (await ApiCentre.GetInstance().Request04()).IC_O_04R_SetupDatum.Select(s => s.stock));


            phone.Do("tap " + rows[0].stockName, () => Shown<Page_3_3_1_ViewModel>() != null);
            Assert.Equal("Page_3_3_1", phone.Page.GetType().Name);
        }

        [Fact]
        public async Task QuoteColourFollowsTheChangeRedUpGreenDown()
        {
            var rows = (await WatchList()).ViewModel<Page_3_1_1_ViewModel>().StockList;
            // The cast throws if the resource key is missing from the application's resources.
            Color Of(string key) => (Color)Application.Current.Resources[key];
            Assert.Contains(rows, r => r.quote.StartsWith("▲"));
            Assert.Contains(rows, r => r.quote.StartsWith("▼"));
            // A quote starting with ▲ must be colorStockRed, one starting with ▼ colorStockGreen,
            // and any other white.
            Assert.All(rows, r => Assert.Equal(r.quote.StartsWith("▲") ? Of("colorStockRed") : r.quote.StartsWith("▼") ? Of("colorStockGreen") : Color.White, r.priceColor));
        }

        [Fact]
        public async Task EditWatchListRefusesAnEmptyOrLongGroupNameAndRenames()
        {
            // Member B, its profile prompt seen.
            DataCentre.GetInstance().LoginInfo.ShowInfoEntry = false;
            // Request02 logs in member B with an id and password; its token then starts the watch
            // list.
            var memberB = (await ApiCentre.GetInstance().Request02("B287654321", "xyz98765")).memberToken;
            var phone = (await WatchList(token: memberB)).Do("tap 編輯", () => Showing("觀察名單")).Do("tap 觀察名單");
            Assert.Equal("Popup_3_1_4_3", phone.Page.GetType().Name);
            // An empty name is refused with a toast, and the popup stays open.
            phone.Do("type txtInput ").Do("tap 確認");
            Assert.Equal("[toast] 群組名稱至少要有一個字", PhoneServices.Shown.Last());
            phone.Do("type txtInput 一二三四五六七八九十一").Do("tap 確認");
            Assert.Equal("[toast] 群組名稱不可以超過11個字", PhoneServices.Shown.Last());
            Assert.Equal("Popup_3_1_4_3", phone.Page.GetType().Name);

            // The wait ends once no row carries the old group name, so the edit list has been
            // reloaded with the rename.
            phone.Do("type txtInput 長線").Do("tap 確認", () => Shown<Page_3_1_2_ViewModel>()?.StockList.All(r => r.group != "觀察名單") == true);
            var edit = phone.ViewModel<Page_3_1_2_ViewModel>();
            Assert.Contains(edit.StockList, r => r.group == "長線");
            Assert.DoesNotContain(edit.StockList, r => r.group == "觀察名單");
            // The renamed group's header (a row with no index) heads its stocks.
            Assert.Equal(("", "長線"), (edit.StockList[0].index, edit.StockList[0].group));

            // Group header rows have an empty index, so the first row with an index is the first
            // stock.
            var first = edit.StockList.First(r => r.index != "").stock;
            // Without a number, "tap 刪除" acts on the first delete shown; the wait ends once that
            // stock is gone from the edit list.
            phone.Do("tap 刪除", () => edit.StockList.All(r => r.stock != first));
            Assert.DoesNotContain(edit.StockList, r => r.stock == first);

            // 自選股 reloads what the server kept.
            phone.Do("tap backButton", () => Shown<Page_3_1_1_ViewModel>()?.StockList is { Count: > 0 } rows && rows.All(r => r.group == "長線"));
            var reloaded = phone.ViewModel<Page_3_1_1_ViewModel>().StockList;
            Assert.All(reloaded, r => Assert.Equal("長線", r.group));
            Assert.DoesNotContain(reloaded, r => r.stock == first);
        }

        [Fact]
        public async Task GroupSortMovesAGroupUpAndTheEditPageShowsTheNewOrder()
        {
            var phone = (await WatchList()).Do("tap 編輯", () => Shown<Page_3_1_2_ViewModel>()?.StockList.Any() == true);
            string[] Groups() => phone.ViewModel<Page_3_1_2_ViewModel>().StockList.Where(r => r.index != "").Select(r => r.group).Distinct().ToArray();
            var groups = Groups();
            // Back on the edit page, its reload waits for the new order to be stored.
            phone.Do("tap 群組排序").Do("tap ▲ 2").Do("back", () => Shown<Page_3_1_2_ViewModel>() != null && Groups().FirstOrDefault() == groups[1]);
            // Moving the second group up swaps the first two; for example, groups A and B become B
            // and A.
            Assert.Equal(new[] { groups[1], groups[0] }, Groups());
        }

        [Fact]
        public async Task AddStockSearchesTheStockListByCodeOrName()
        {
            var phone = (await WatchList()).Do("tap 新增");
            var add = phone.ViewModel<Page_3_1_4_ViewModel>();
            // Before any query, the add page lists every stock that DataCentre holds.
            Assert.Equal(DataCentre.GetInstance().Stocks.Count(), add.Stocks.Count);
            phone.Do("type 請輸入股票代號或名稱 玉山").Do("tap 查詢");
            // A name fragment finds one stock; a code fragment finds every code that matches it.
            Assert.Equal(new[] { "2103" }, add.Stocks.Select(s => s.code));
            phone.Do("type 請輸入股票代號或名稱 510").Do("tap 查詢");
            Assert.Equal(new[] { "5101", "5102", "5103" }, add.Stocks.Select(s => s.code));

            // The tapped stock goes into the popup's first group and 自選股 lists it once reloaded.
            phone.Do("tap 5102", () => (Screen.Current as Popup_3_1_4_2)?.FindByName<Picker>("pickerGroup").SelectedIndex == 0)
                .Do("tap 確認", () => Screen.Current is Page_3_1_4)
                .Do("tap backButton", () => Shown<Page_3_1_1_ViewModel>()?.StockList.Any(r => r.stock == "5102") == true);
            // The added stock shows up on the watch list after going back to it.
            Assert.Contains(phone.ViewModel<Page_3_1_1_ViewModel>().StockList, r => r.stock == "5102");
        }

        [Fact]
        public async Task StockDetailShowsTheQuoteUnderItsTitleEachTabItsTableAndOrdersOnTheH5Page()
        {
            // Uses an account login, so the list is member A's, which includes 2102.
            var phone = (await WatchList(account: true)).Do("tap 2102 寶島晶圓", () => Shown<Page_3_3_1_ViewModel>()?.StockData != null);
            var detail = phone.ViewModel<Page_3_3_1_ViewModel>();
            Assert.Equal("2102 寶島晶圓", detail.Title);
            Assert.Equal((await ApiCentre.GetInstance().Request33("2102,1")).dataList.Single().P, detail.StockData.P);
            // Each tab is paired with a heading that its table has to show once loaded.
            foreach (var (tab, heading) in new[] { ("績效", "月營收"), ("資券", "融資買入"), ("法人", "外資買進"), ("季報/年報", "營業毛利率"), ("基本", "董事長") })
            {
                // Each tab's open is recorded once its table's request is answered.
                var recorded = "page|個股資訊_" + tab + "|";
                // Show() returns the screen as text; carriage returns are dropped so that the
                // heading is found as its own line, indented by two spaces.
                Assert.Contains("  " + heading + "\n", phone.Do("tap " + tab, () => Showing(heading) && PhoneServices.Events.LastOrDefault()?.StartsWith(recorded) == true).Screen.Show().Replace("\r", ""));
                // The tab's opening is recorded as an event that starts with "page|個股資訊_" and the
                // tab name.
                Assert.StartsWith(recorded, PhoneServices.Events.Last());
            }

            phone.Do("tap 下單", () => phone.Page.GetType().Name == "Page_WebView");
            // The order page's web view must load a URL that carries the stock id.
            Assert.Contains("StockID=2102", ((UrlWebViewSource)Screen.Visible(phone.Page).OfType<WebView>().Single().Source).Url);
        }

        [Fact]
        public async Task ModulePickingFavouritesAModuleAndItsFilterListsTheMatchingStocksWithQuotes()
        {
            var phone = (await Home()).Do("tap 模組選股", () => Shown<Page_4_1_1_ViewModel>()?.StockModuleList.Any() == true);
            var modules = phone.ViewModel<Page_4_1_1_ViewModel>();
            Assert.Equal((await ApiCentre.GetInstance().Request_12()).dataList.Select(m => m.moduleId), modules.StockModuleList.Select(m => m.moduleId));
            // The heart tap has to add M02 to the server's favourite list, as a fresh Request_12
            // shows.
            phone.Do("tap ♡ 加入最愛");
            Assert.Contains("M02", (await ApiCentre.GetInstance().Request_12()).favoriteList.Select(m => m.moduleId));

            var filterId = phone.Do("tap 模組 M02", () => Showing("營收創新高")).ViewModel<Page_4_1_2_ViewModel>().ModuelStrategyList.Single(f => f.filterName == "營收創新高").filterId;
            phone.Do("tap 營收創新高", () => Shown<Page_4_1_3_ViewModel>()?.DataList.Any(d => d.prickTick != "") == true);
            var filter = phone.ViewModel<Page_4_1_3_ViewModel>();
            var stocks = await ApiCentre.GetInstance().Request_14(filterId);
            // The server reply is filled with SetData the same way the page fills it, so that
            // DataList can be compared.
            stocks.SetData(stocks.fieldNameList, stocks.fieldValueList);
            Assert.Equal(stocks.DataList.Select(d => d.stock), filter.DataList.Select(d => d.stock));
            // A non-empty prickTick shows that each listed stock's quote has arrived.
            Assert.All(filter.DataList, d => Assert.NotEqual("", d.prickTick));

            phone.Do("tap 我的最愛").Do("tap 模組", () => Shown<Page_4_2_1_ViewModel>()?.FavoriteModuleList.Any(m => m.moduleId == "M02") == true);
            Assert.Contains("M02", phone.ViewModel<Page_4_2_1_ViewModel>().FavoriteModuleList.Select(m => m.moduleId));
            // Removes the favourite again for the tests that follow; an assertion that fails
            // earlier skips this line and leaves M02 a favourite.
            await ApiCentre.GetInstance().Request17(ApiCentre.FavoriteModifyActionEnum.Remove, "M02");
        }

        [Fact]
        public async Task AModuleListThatCannotBeLoadedSaysSo()
        {
            var phone = await Home();
            // The server is unreachable only inside this block, which is just the tap; the message
            // popup has to appear meanwhile.
            using (ApiServerFixture.Unreachable())
                phone.Do("tap 模組選股", () => Screen.Current is Popup_Message);
            Assert.Contains("網路連線異常，請稍後再試", phone.Screen.Show());
        }

        private async Task<Phone> News() =>
            (await Home()).Do("tap 即時新聞", () => Shown<Page_5_1_1_ViewModel>()?.NewsList.LastOrDefault() is var last && last != null && Showing(last.title));

        [Fact]
        public async Task NewsListsTheFirstCategoryMarksWhatWasReadAndSearchesByKeyword()
        {
            // Emptied so that the only read mark is the one this test makes.
            Settings.NewsReadRecord = "";
            var phone = await News();
            var news = phone.ViewModel<Page_5_1_1_ViewModel>();
            var first = (await ApiCentre.GetInstance().Request43()).dataList.First(c => c.name == "新聞總覽");
            var listed = (await ApiCentre.GetInstance().Request27("", first.id)).dataList;
            Assert.Equal(listed.Select(n => n.title), news.NewsList.Select(n => n.title));

            var read = news.NewsList[1];
            phone.Do("tap " + read.title);
            Assert.Equal("Page_5_1_2", phone.Page.GetType().Name);
            // The read list is joined by semicolons, with the newest mark first.
            Assert.Equal(read.keyidTrim, Settings.NewsReadRecord.Split(';')[0]);
            phone.Do("back", () => Shown<Page_5_1_1_ViewModel>()?.NewsList.Any(n => n.image == "icon_eye") == true);
            // Back on the list, only the article that was read carries the icon_eye image.
            Assert.Equal(new[] { read.title }, phone.ViewModel<Page_5_1_1_ViewModel>().NewsList.Where(n => n.image == "icon_eye").Select(n => n.title));

            var found = listed.Where(n => n.title.Contains("玉山")).Select(n => n.title).ToList();
            // The search toast reports how many listed titles contain the keyword.
            phone.Do("tap icon_tit_search").Do("type 請輸入搜尋關鍵字 玉山", () => PhoneServices.Shown.LastOrDefault() == $"[toast] 顯示 {found.Count} 筆符合的搜尋結果");
            Assert.Equal(found, phone.ViewModel<Page_5_1_3_ViewModel>().NewsList.Select(n => n.title));
            // An empty keyword matches every article in the first category.
            phone.Do("type 請輸入搜尋關鍵字 ", () => PhoneServices.Shown.LastOrDefault() == $"[toast] 顯示 {listed.Count} 筆符合的搜尋結果");
            Assert.Equal($"[toast] 顯示 {listed.Count} 筆符合的搜尋結果", PhoneServices.Shown.Last());
        }

        [Fact]
        public async Task NewsReadMarksKeepTheNewest1000()
        {
            // Starts with exactly 1000 marks, old0 to old999.
            Settings.NewsReadRecord = string.Join(";", Enumerable.Range(0, 1000).Select(i => "old" + i));
            var phone = await News();
            var read = phone.ViewModel<Page_5_1_1_ViewModel>().NewsList[0];
            phone.Do("tap " + read.title);
            var marks = Settings.NewsReadRecord.Split(';');
            Assert.Equal(1000, marks.Length);
            // The new mark goes in front and old999 is dropped, so the list stays at 1000 marks:
            // the new mark, old0, and so on up to old998.
            Assert.Equal(new[] { read.keyidTrim, "old0" }, marks.Take(2));
            Assert.Equal("old998", marks.Last());
        }

        [Fact]
        public void AnUnknownTokenEndsTheSessionAtHomeWith912()
        {
            DataCentre.GetInstance().IndexData = null;
            // A token the server does not know has to end on the start page with the expired-token
            // toast.
            var phone = Phone.Start("no-such-token", until: () => Screen.Current is Page_0_1_1 && PhoneServices.Shown.LastOrDefault() == "[toast] 會員憑證已失效，請重新登入");
            Assert.Equal(new[] { "Page_0_1_1" }, phone.Stack);
            Assert.Equal("", Settings.MemberToken);
            // Besides the token, the OpenID expiry date is reset to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, Settings.OpenIDExpiryDate);
        }
    }
}
