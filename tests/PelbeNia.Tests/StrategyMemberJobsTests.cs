/*
 * Runs the member's jobs (building and ordering strategies, research reports, videos, the prize
 * game, the member centre, profile and account binding) on a PhoneHost phone signed in through
 * Home as member A or B. Each job is a chain of Do and Open commands, each waiting on a predicate
 * about the current screen's view model. Results are checked on the view models, the page stack,
 * the PhoneServices.Shown log and, for anything meant to persist, by asking the server again
 * through ApiCentre. Tests that change member A's strategy list in ways others would notice use a
 * server of their own through ApiServerFixture.PointAt.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelbeNia.ViewModels;
using PhoneHost;
using PRISALIN.Support;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// The app's jobs (strategies, research, videos, rewards, member) as a user runs them on stubs/PhoneHost.
    /// </summary>
    [Collection("Core")]
    public class StrategyMemberJobsTests
    {
        private readonly ApiServerFixture _server;

        public StrategyMemberJobsTests(ApiServerFixture server) => _server = server;

        /// <summary>Home with the member's profile, its guides and the profile prompt seen, signed in as
        /// member A, or as member B.</summary>
        private async Task<Phone> Home(bool memberB = false)
        {
            // The chained assignment sets all three guide flags to true.
            Settings.Guide_MainPage_1 = Settings.Guide_Strategy_7 = Settings.Guide_StrategyAdd_7_1 = true;
            var info = DataCentre.GetInstance().LoginInfo;
            (info.ShowInfoEntry, info.Name) = (false, "");
            var login = memberB ? await ApiCentre.GetInstance().Request02("B287654321", "xyz98765") : await ApiCentre.GetInstance().Request02("A123456789", "abc12345");
            return Phone.Start(login.memberToken, until: () => info.Name != "");
        }

        /// <summary>The condition picker shows the conditions of its first type.</summary>
        private static bool Picking() => (Screen.Current?.BindingContext as Page_7_1_4_ViewModel)?.BasicCheckBoxes.Count > 0;

        /// <summary>My strategies (Page_7_2_1) list the strategy.</summary>
        private static bool Listed(string strategy) => (Screen.Current?.BindingContext as Page_7_2_1_ViewModel)?.StrategyList?.Any(s => s.name == strategy) == true;

        /// <summary>
        /// The toast text must match exactly, including the "[toast] " prefix.
        /// </summary>
        private static bool Toasted(string message) => PhoneServices.Shown.Contains("[toast] " + message);

        [Fact]
        public async Task ANewStrategyIsPickedByTypeConfirmedAndPreviewed()
        {
            var phone = (await Home(memberB: true)).Open("tap 策略選股", "Page_7_1_1").Do("tap 打造專屬我的選股策略", Picking);
            // Cleared so the toast check sees only what saving without a condition produces.
            PhoneServices.Shown.Clear();
            phone.Do("tap 儲存策略");
            Assert.True(Toasted("請選擇一個條件"));
            // The value's sheet closed with no choice keeps the value.
            phone.Do("tap 空").Do("tap 股價淨值比高於").Do("tap 3").Do("back").Do("tap 3").Do("tap 5").Open("tap 儲存策略", "Page_7_1_2");
            Assert.Equal("Page_7_1_2", phone.Page.GetType().Name);
            Assert.Equal("5", phone.ViewModel<Page_7_1_2_ViewModel>().Basics.Single().defaultValues[0]);
            // The result page fills Match after its request returns, so the wait holds until Match
            // is not empty.
            phone.Do("tap 跑結果", () => Screen.Current?.BindingContext is Page_7_1_3_ViewModel { Match: not "" });
            // Skip(1) drops the login landing at the bottom of the stack.
            Assert.Equal(new[] { "Page_1_1_1", "Page_7_1_1", "Page_7_1_4", "Page_7_1_2", "Page_7_1_3" }, phone.Stack.Skip(1));
            var preview = phone.ViewModel<Page_7_1_3_ViewModel>();
            Assert.Equal("B02", preview.Basics.Single().conditionId);
            Assert.Equal("2則符合", preview.Match);
            Assert.Equal(new[] { "5103", "2103" }, preview.StockList.Select(s => s.stockId));

            // After naming and saving, the wait holds until the new strategy appears in My
            // strategies.
            phone.Do("back").Do("type 請輸入策略名稱 高淨值").Open("tap 儲存策略", "Page_7_2_1")
                .Do("show", () => Listed("高淨值"));
            Assert.Contains("高淨值", phone.ViewModel<Page_7_2_1_ViewModel>().StrategyList.Select(s => s.name));
        }

        [Fact]
        public async Task ConditionsLeftCountEveryTypeUpToFive()
        {
            var phone = (await Home()).Open("tap 策略選股", "Page_7_2_1");
            phone.Do("tap btn_additem", Picking);
            var vm = phone.ViewModel<Page_7_1_4_ViewModel>();
            string Left() => string.Concat(vm.Condition.Spans.Select(s => s.Text));
            // Three conditions are picked across the 多 and 空 tabs of the first type, leaving 5 - 3
            // = 2.
            phone.Do("tap 現金殖利率高於").Do("tap 多").Do("tap 本益比低於").Do("tap 空").Do("tap 股價淨值比高於");
            Assert.Equal("剩餘2個條件", Left());
            // On the next type, two more make five, leaving 0.
            phone.Do("tap icon_next_g", () => vm.ChipVisible).Do("tap 多").Do("tap 外資連續買超").Do("tap 投信買超大於");
            Assert.Equal("剩餘0個條件", Left());
            PhoneServices.Shown.Clear();
            phone.Do("tap 空").Do("tap 融資增加超過");
            // A sixth condition is refused with the toast.
            Assert.True(Toasted("最多選擇5個條件"));
            // Tapping an already chosen condition deselects it, so four remain and one is left.
            phone.Do("tap 多").Do("tap 外資連續買超");
            Assert.Equal("剩餘1個條件", Left());
            // Per type: 3 conditions in type "0" and 1 in type "1", together the four that are
            // chosen.
            Assert.Equal(new[] { 3, 1 }, new[] { "0", "1" }.Select(DataCentre.GetInstance().StrategyStockConditions.CountValue));
        }

        [Fact]
        public async Task MyStrategiesSendTheDraggedOrderAndOpenTheirResult()
        {
            // Dragging 低檔轉強 to position 2 and going back sends the new order to the server.
            var phone = (await Home()).Do("tap 策略選股", () => Listed("低檔轉強")).Do("drag 低檔轉強 2").Do("back");
            // The order is read from the server by sort, so it checks what was saved, not the list
            // on screen.
            Assert.Equal(new[] { "法人進場", "低檔轉強" }, (await ApiCentre.GetInstance().Request22()).dataList.OrderBy(x => x.sort).Select(x => x.name));
            // The wait needs both the technical conditions and a non-empty Match, because they
            // arrive separately.
            phone.Do("tap 策略選股", () => Listed("低檔轉強")).Do("tap 低檔轉強", () => (Screen.Current?.BindingContext as Page_7_2_3_ViewModel)?.Techs?.Count > 0 && Screen.Current.BindingContext is Page_7_2_3_ViewModel { Match: not "" });
            var result = phone.ViewModel<Page_7_2_3_ViewModel>();
            // Conditions are read in the order basics, chips, techs.
            Assert.Equal(new[] { "B01", "C01", "T01" }, result.Basics.Concat(result.Chips).Concat(result.Techs).Select(c => c.conditionId));
            Assert.Equal("2則符合", result.Match);
            Assert.Equal(new[] { "2101", "2102" }, result.StockList.Select(x => x.stockId));
        }

        [Fact]
        public async Task MyStrategiesOrderByNumberKeepEveryPositionADragShiftsAndReportOneGoneFromTheServer()
        {
            // A server of its own: member A's strategies are changed here.
            using var server = ApiServerHost.Start(0);
            // Disposing the scope points the app back at the shared server.
            using (ApiServerFixture.PointAt(server.Url + "/"))
            {
                var phone = await Home();
                // Eight more strategies, saved elsewhere with sorts 3 to 10 after 低檔轉強 (1) and 法人進場 (2).
                using (var client = new HttpClient())
                    for (var sort = 3; sort <= 10; sort++)
                    {
                        // Posted directly over HTTP; each strategy's id is then looked up by name,
                        // and Request48 gives it the sort number.
                        await client.PostAsync(server.Url + "/IC_O_23", Json(new { memberToken = DataCentre.GetInstance().MemberToken, memberStrategyId = "", name = "策略" + sort, conditions = new { B02 = new[] { "3" } } }));
                        var id = (await ApiCentre.GetInstance().Request22()).dataList.Single(s => s.name == "策略" + sort).memberStrategyId;
                        await ApiCentre.GetInstance().Request48(id, sort.ToString());
                    }
                string[] Names() => phone.ViewModel<Page_7_2_1_ViewModel>().StrategyList.Select(s => s.name).ToArray();
                phone.Do("tap 策略選股", () => Listed("策略10"));
                Assert.Equal(new[] { "低檔轉強", "法人進場" }.Concat(Enumerable.Range(3, 8).Select(i => "策略" + i)), Names());

                // Moving 低檔轉強 from position 1 to 3 shifts 法人進場 and 策略3 up by one: 法人進場, 策略3, 低檔轉強,
                // 策略4.
                phone.Do("drag 低檔轉強 3").Do("back").Do("tap 策略選股", () => Listed("策略10"));
                Assert.Equal(new[] { "法人進場", "策略3", "低檔轉強", "策略4" }, Names().Take(4));

                await ApiCentre.GetInstance().Request24("S2");
                // Request24 is sent for S2 without refreshing the list, so the still-listed 法人進場
                // opens against the server's answer, shown in a popup.
                phone.Do("tap 法人進場", () => Screen.Current is Views.Popup_Message);
                Assert.Contains("參數錯誤", phone.Screen.Show());
            }
        }

        /// <summary>
        /// Serialises with Json.NET and sends the body as UTF-8 JSON.
        /// </summary>
        private static StringContent Json(object request) => new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");

        [Fact]
        public async Task ResearchReportsOpenByTheirStyle()
        {
            var phone = (await Home()).Do("tap 研究報告", () => (Screen.Current?.BindingContext as Page_8_1_1_ViewModel)?.ReportList?.Count > 0);
            PhoneServices.Shown.Clear();
            phone.Do("tap 航運市場週報").Do("tap 金融股殖利率一覽");
            // The two reports open outside the app in the order tapped, one as a web page and one
            // as an image.
            Assert.Equal(new[] { "[open] https://example.com/reports/shipping-weekly", "[open] https://example.com/reports/yield-table.png" }, PhoneServices.Shown);
            // Style 0 shows its content and no web view.
            const string content = "  先進製程需求維持強勁";
            Assert.Contains(content, phone.Do("tap 半導體產業六月展望", () => phone.Screen.Show().Contains(content)).Screen.Show());
            // No web view is loaded, so the blank page address is absent from the dump.
            Assert.DoesNotContain("about:blank", phone.Screen.Show());
        }

        [Fact]
        public async Task VideosListByCategorySearchAndPlay()
        {
            var phone = (await Home()).Open("tap 影音專區", "Page_9_1_1");
            var vm = phone.ViewModel<Page_9_1_1_ViewModel>();
            // Each row holds up to two videos (title and secondDatum); empty titles are dropped.
            // ElementAtOrDefault yields null while the current position has no page yet.
            string[] Titles() => vm.VideoViewList.ElementAtOrDefault(vm.Position)?.GetViewModel()?.VideoList.SelectMany(v => new[] { v.title, v.secondDatum?.title }).Where(t => !string.IsNullOrEmpty(t)).ToArray();
            // Each list comes with its request's reply: the titles are read once they are in.
            void Lists(string command, params string[] titles)
            {
                // Waits until exactly these titles, in order, are shown, then asserts so a
                // mismatch reports its values.
                phone.Do(command, () => Titles()?.SequenceEqual(titles) == true);
                Assert.Equal(titles, Titles());
            }
            Lists("show", "今日盤勢重點：電子股領漲", "新手必看：如何看懂K線", "航運景氣循環與運價指標");
            Lists("tap 盤勢分析", "今日盤勢重點：電子股領漲", "週線觀察：指數回測月線");
            PhoneServices.Shown.Clear();
            phone.Do("tap icon_tit_search");
            Lists("type 請輸入搜尋關鍵字 回測", "週線觀察：指數回測月線");
            phone.Do("tap https://img.youtube.com/vi/jK9lM1nO3pQ/hqdefault.jpg");
            // The search toasts its match count before the thumbnail opens the embedded video.
            Assert.Equal(new[] { "[toast] 顯示1筆符合的搜尋結果", "[open] https://www.youtube.com/embed/jK9lM1nO3pQ" }, PhoneServices.Shown);
        }

        [Fact]
        public async Task TheFruitMachineShowsItsPrizeAndTheRewardsPage()
        {
            // The wait holds until the rewards list has loaded on the game page.
            var phone = (await Home()).Do("tap 幸運的今日", () => Screen.Current is Views.Page_10_1_1 page && page.BindingContext is Page_10_1_1_ViewModel { RewardList.Count: > 0 });
            Assert.Equal(new[] { "2", "0", "1" }, phone.ViewModel<Page_10_1_1_ViewModel>().RewardList.Select(r => r.RewardCount));
            // The game's 開始 link (its address carries the member's token) until a prize is won: the
            // draw answers with the icslot:// address the page reads, the prize on the popup's last line.
            var won = "";
            // At most 20 draws; if none wins, won stays empty and the final assertion compares an
            // empty name.
            for (var i = 0; i < 20 && won == ""; i++)
            {
                var popup = (Views.Popup_MessageDialog)phone.Do("tap 開始", () => Screen.Current is Views.Popup_MessageDialog).Page;
                // On a win the prize is the popup message's last line.
                won = popup.HeadTitle == "恭喜中獎" ? popup.Message.Split('\n').Last() : "";
                phone.Do("back");
            }
            phone.Open("tap 詳細", "Page_10_1_2");
            var rewards = phone.ViewModel<Page_10_1_2_ViewModel>();
            // Waits for both child view models of the rewards page to load.
            phone.Do("show", () => rewards.ViewModel_10_1_2_2.RewardList.Count > 0 && rewards.ViewModel_10_1_2_1.Rewards != null);
            Assert.Equal(3, rewards.ViewModel_10_1_2_2.RewardList.Count);
            Assert.Equal(won, rewards.ViewModel_10_1_2_1.Rewards[0].name);
        }

        [Fact]
        public async Task MemberCentreShowsTheProfileTakesAnAvatarAndLogsOut()
        {
            var phone = (await Home(memberB: true)).Open("tap icon_user", "Page_11_1_1");
            Assert.Equal("林美華", phone.ViewModel<Page_11_1_1_ViewModel>().Name);
            // Choosing the camera in the avatar popup and returning stores a new avatar.
            phone.Open("tap icon_tit_edit", "Popup_11_1_3").Do("tap 相機").Do("back");
            phone.Do("back", () => Screen.Current is Views.Page_1_1_1);
            // The server reports image type "1" after the camera picture.
            Assert.Equal("1", (await ApiCentre.GetInstance().Request38("")).imageDataType);
            phone.Open("tap icon_user", "Page_11_1_1").Open("tap icon_logout", "Popup_Message").Open("tap 確認", "Page_0_1_1");
            // Logging out clears the saved member token and returns to the landing.
            Assert.Equal("", Settings.MemberToken);
        }

        [Fact]
        public async Task ProfileChecksMobileAndEmailThenSavesOnLeavingTheAccount()
        {
            var phone = (await Home(memberB: true)).Open("tap icon_user", "Page_11_1_1").Open("tap 我的設定", "Page_11_1_2");
            PhoneServices.Shown.Clear();
            phone.Do("type 請輸入手機號碼 0812345678").Do("type 請輸入Email b@example.com").Do("tap 確認");
            // The first attempt has a bad mobile number, the second a bad email; each is refused
            // with its own toast.
            phone.Do("type 請輸入手機號碼 0987654321").Do("type 請輸入Email b.example.com").Do("tap 確認");
            Assert.Equal(new[] { "[toast] 手機號碼不符合格式", "[toast] Email不符合格式" }, PhoneServices.Shown);
            // The email padded with spaces is accepted and saved without the spaces.
            phone.Do("type 請輸入Email  b@example.com ").Do("tap 確認");
            Assert.Equal("Page_11_1_1", phone.Page.GetType().Name);
            phone.Do("back");
            // Read back only after leaving the account page, which is when the profile is saved.
            var profile = await ApiCentre.GetInstance().Request38("");
            Assert.Equal(("0987654321", "b@example.com"), (profile.mobile, profile.email));
        }

        [Fact]
        public async Task TheContactPageShowsThePushTokenAfterItsCornerTaps()
        {
            var phone = (await Home()).Open("tap icon_user", "Page_11_1_1").Open("tap 聯絡我們", "Page_11_1_4");
            // The corner buttons lie over the background, the left one first.
            foreach (var corner in "1221")
                phone.Do("tap bg_main_1 " + corner);
            Assert.DoesNotContain(Screen.Visible(phone.Page), v => v.StyleId == "txtToken");
            // The fifth tap completes the sequence and shows the txtToken field.
            phone.Do("tap bg_main_1 2");
            Assert.Contains("<txtToken: push-PHONEHOST-0001>", phone.Screen.Show());
        }

        [Fact]
        public async Task LineSignInBindsLineOnTheServerAndTheBindingPagesShowIt()
        {
            var phone = (await Home(memberB: true)).Open("tap icon_user", "Page_11_1_1").Open("tap 我的設定", "Page_11_1_2");
            phone.Do("tap 前往綁定", () => (Screen.Current?.BindingContext as Page_11_2_1_ViewModel)?.OtherBind.Count > 0);
            // LINE's sign-in addresses point at the server, as PhoneHost points them.
            (Settings.LineAuthorizeUri, Settings.LineTokenUri) = (Settings.SourceAPIDomain + "oauth2/v2.1/authorize", Settings.SourceAPIDomain + "oauth2/v2.1/token");
            phone.Open("tap 綁定", "Page_11_2_3");
            var bound = new[] { "會員帳號", "Facebook", "LINE" };
            Assert.Equal(bound, phone.ViewModel<Page_11_2_3_ViewModel>().AccountBinded.Select(t => t.Title));
            // The server keeps it: 我的設定 and 帳號綁定 opened again show LINE bound.
            phone.Do("back").Open("back", "Page_11_1_2").Do("show", () => phone.ViewModel<Page_11_1_2_ViewModel>().AccountBinds?.Count == 3);
            Assert.Contains("icon_s_line", phone.ViewModel<Page_11_1_2_ViewModel>().AccountBinds);
            phone.Do("tap 前往綁定", () => (Screen.Current?.BindingContext as Page_11_2_1_ViewModel)?.AccountBinded.Count > 0);
            Assert.Equal(bound, phone.ViewModel<Page_11_2_1_ViewModel>().AccountBinded.Select(t => t.Title));
            // With LINE bound, nothing is left to bind.
            Assert.Empty(phone.ViewModel<Page_11_2_1_ViewModel>().OtherBind);
        }
    }

    /// <summary>
    /// Shared by the test classes; the wait compares the current screen's exact class name, so a
    /// derived or differently named page does not satisfy it.
    /// </summary>
    internal static class PhoneNavigation
    {
        /// <summary>Carries out a command that opens a page and waits for that page.</summary>
        public static Phone Open(this Phone phone, string command, string page) =>
            phone.Do(command, () => Screen.Current?.GetType().Name == page);
    }
}
