/*
 * Drives the message centre, message detail pages, cloud strategies and the stock-order web page
 * end to end on a PhoneHost phone against the shared ApiServer fixture. Tests begin either by
 * signing in from the login landing (SignedIn, SignIn) or by starting with a saved member token
 * and a launch action (Start). They then chain Do commands whose wait predicates, often built by
 * Shows, hold until the screen settles, and assert on the page stack, view models, printed toasts
 * and state read back from the server. Settings, DataCentre and PhoneServices are static and
 * shared, so each test sets or clears what it reads first.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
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
    /// The message centre, its lists and detail pages, cloud strategies and stock order, as a member
    /// runs them in stubs/PhoneHost against stubs/ApiServer.
    /// </summary>
    [Collection("Core")]
    public class MessageJobsTests
    {
        /// <summary>
        /// Shared by every class in the Core collection; it supplies the member token and the
        /// server's URL.
        /// </summary>
        private readonly ApiServerFixture _server;

        public MessageJobsTests(ApiServerFixture server)
        {
            _server = server;
            // xUnit builds a new instance for each test and Settings is static, so this runs
            // before every test whatever an earlier test left in the flag.
            Settings.Guide_MainPage_1 = true;
        }

        /// <summary>Signs in with the member's account from the login landing, to the home page.</summary>
        private static Phone SignedIn() => SignIn(Phone.Start(""));

        /// <summary>
        /// With the disclaimer state off, a correct login goes straight to home, and the last Do
        /// waits until home's 雲端策略 label is shown.
        /// </summary>
        private static Phone SignIn(Phone phone)
        {
            Settings.ShowDisclaimerState = false;
            return phone.Do("tap 會員帳號登入").Do("type 請輸入身份證字號 A123456789").Do("type 請輸入密碼 abc12345").Do("tap 登入", Shows("雲端策略"));
        }

        /// <summary>The app started with the member's saved login, settled once the screen shows the text.</summary>
        private async Task<Phone> Start(string action, string shows) =>
            Phone.Start(await _server.MemberToken(), action, Shows(shows));

        /// <summary>
        /// The predicate is evaluated on each settle check and is true only when a visible Label on
        /// the current screen has exactly this text; a label that merely contains it does not
        /// count.
        /// </summary>
        private static Func<bool> Shows(string text) => () => Screen.Visible(Screen.Current).OfType<Label>().Any(l => l.Text == text);

        /// <summary>The item's notification flag as the server keeps it (asked on the app's loop).</summary>
        private static string Flag(string itemId)
        {
            // The reply is served on the app's loop, so Settle pumps that loop until the task
            // completes, and reading Result afterwards does not block.
            var reply = ApiCentre.GetInstance().Request50();
            PhonePlatform.Settle(() => reply.IsCompleted);
            // Flattens tabs, then categories, then items; Single throws if the id is missing or
            // appears twice, which fails the calling test.
            return reply.Result.tabList.SelectMany(t => t.categoryList).SelectMany(c => c.itemList).Single(i => i.id == itemId).flag;
        }

        [Fact]
        public void TheMessageCentreListsItemsWithCountsAndItsSwitchIsKeptByTheServer()
        {
            var phone = SignedIn().Do("tap 訊息中心", Shows("跌停通知"));
            var centre = phone.ViewModel<Page_12_1_0_ViewModel>();
            Assert.Equal(new[] { "市場訊息", "口袋通知" }, centre.CategoryLeft.Select(c => c.name));
            // The count is compared as text because the item carries it as a string.
            Assert.Equal("1", centre.CategoryLeft[0].itemList.Single(i => i.id == "M01").count);

            // M04 (跌停通知) is the only switch off, then the fourth on.
            foreach (var (tap, expected) in new[] { ("toggle_off", "1"), ("toggle_on 4", "0") })
            {
                phone.Do("tap " + tap);
                // The flag is read back from the server after each tap, so this checks what the
                // server kept, not only the switch on screen: "1" once M04 is switched on, "0"
                // once the fourth switch turns it off.
                Assert.Equal(expected, Flag("M04"));
            }
            Assert.Equal("Page_12_1_1", phone.Do("tap 相關新聞").Page.GetType().Name);
        }

        /// <summary>The toasts that a push message with a title and body brings (the toast prints them).</summary>
        private static int Toasts(FCMCloudMessage push)
        {
            // Console output is captured because the phone's toast writes "[toast] [title] ..."
            // lines to it.
            var printed = new StringWriter();
            var console = Console.Out;
            Console.SetOut(printed);
            try
            {
                PhonePlatform.OnMain(() => { PhoneServices.Phone.Notify(push); return true; });
            }
            finally
            {
                // Restored in finally so that a throwing Notify cannot leave later tests writing
                // into this buffer.
                Console.SetOut(console);
            }
            // Regex.Escape is needed because the brackets are regex metacharacters; for 漲停通知 the
            // pattern matches the literal text "[toast] [漲停通知]".
            return Regex.Matches(printed.ToString(), Regex.Escape($"[toast] [{push.title}]")).Count;
        }

        [Fact]
        public void APushMessageIsToastedNoMoreOftenAfterLoggingOutAndIn()
        {
            var push = new FCMCloudMessage { type = "M03", title = "漲停通知", body = "玉山航運今日盤中觸及漲停。" };
            var phone = SignedIn();
            var toasts = Toasts(push);
            // Back from home asks for confirmation, 確認 returns to the login landing, and SignIn
            // then logs in again on the same phone.
            SignIn(phone.Do("back").Open("tap 確認", "Page_0_1_1"));
            // An equal count shows that the second sign-in does not make one push toast more
            // times.
            Assert.Equal(toasts, Toasts(push));
        }

        [Fact]
        public async Task AMessageListThatCannotBeLoadedSaysSo()
        {
            var phone = await Start("M03", "玉山航運漲停");
            // The server is unreachable only until the scope is disposed, so later tests get it
            // back; the tap waits for the error popup.
            using (ApiServerFixture.Unreachable())
                phone.Do("tap 跌停通知", () => Screen.Current is Views.Popup_Message);
            Assert.Contains("網路連線異常，請稍後再試", phone.Screen.Show());
        }

        [Fact]
        public async Task AReadMessageGoesFirstInTheReadMarksKeptTo1000()
        {
            // "11001" holds the id "1001" as text but is another message.
            Settings.MessageReadRecord = string.Join(",", new[] { "11001" }.Concat(Enumerable.Range(1, 999).Select(i => "9" + i)));
            (await Start("G01", "系統維護公告")).Do("tap 系統維護公告");
            // Before the tap the record holds 1000 marks ("11001", then "91" to "9999"). Reading
            // message 1001 puts it first, which makes 1001 marks; trimming back to 1000 drops
            // "9999", so "9998" is last.
            var marks = Settings.MessageReadRecord.Split(',');
            Assert.Equal(1000, marks.Length);
            Assert.Equal(new[] { "1001", "11001" }, marks.Take(2));
            Assert.Equal("9998", marks.Last());
        }

        [Theory]
        [InlineData("G01", "系統維護公告", "Page_12_2_1")]
        [InlineData("G02", "股東常會通知", "Page_12_2_2", "  2104 阿里山金控\n  股東會\n")]
        [InlineData("G03", "新股申購開始", "Page_12_2_4", "  280.00\n  市價 301.5\n  差價 21.52\n  2025/06/16~2025/06/18\n")]
        [InlineData("G04", "會員專屬活動", "Page_12_2_3")]
        [InlineData("L04", "保單即將到期", "Page_12_2_5", "請於到期前完成續保。\n  [看續保方案]")]
        [InlineData("M01", "您關注的個股有新聞", "Page_12_2_6")]
        [InlineData("M03", "玉山航運漲停", "Page_3_3_1")]
        public async Task AMessageOpensTheDetailPageOfItsItemId(string itemId, string title, string page, string shows = null)
        {
            var phone = await Start(itemId, title);
            // With no expected text the predicate is true at once; otherwise the tap waits until
            // the screen dump contains it.
            phone.Do($"tap {title}", () => shows == null || phone.Screen.Show().Contains(shows));
            Assert.Equal(page, phone.Stack.Last());
            // An empty string is always contained, so cases with no expected text only check the
            // page.
            Assert.Contains(shows ?? "", phone.Screen.Show());
        }

        [Fact]
        public async Task ACalendarMessageAddsItsEventToThePhonesCalendar()
        {
            // Cleared so that Assert.Single sees only the entry this test adds.
            PhoneServices.Shown.Clear();
            var phone = (await Start("M02", "本週除權息與股東會")).Do("tap 本週除權息與股東會", Shows("加入行事曆"));
            Assert.Equal(4, phone.ViewModel<Page_12_2_7_ViewModel>().Items.Count);
            phone.Do("tap 加入行事曆");
            Assert.StartsWith("[calendar] 2025/06/18 永續高息", Assert.Single(PhoneServices.Shown));
        }

        [Fact]
        public async Task CloudStrategiesAreForAccountMembersOnly()
        {
            // Forcing NonMember before a restored start shows how a login that is not a member
            // account is treated: the exclusive-feature message appears and the phone stays on
            // home.
            DataCentre.GetInstance().LoginInfo.LoginType = LoginTypeEnum.NonMember;
            var restored = (await Start(null, "雲端策略")).Do("tap 雲端策略");
            Assert.Contains("策略分類功能為恆達客戶專屬功能", restored.Screen.Show());
            Assert.Equal("Page_1_1_1", restored.Stack.Last());

            // A fresh account sign-in is then used; the wait holds until both of the member's
            // strategies are loaded.
            var phone = SignedIn().Do("tap 雲端策略").Do("tap 雲端策略清單", () => Screen.Current?.BindingContext is Page_13_1_2_ViewModel v && v.StrategyList.Count == 2);
            // Other tests may have re-ordered the member's strategies on the server.
            Assert.Equal(new[] { "低檔轉強", "法人進場" }.OrderBy(n => n), phone.ViewModel<Page_13_1_2_ViewModel>().StrategyList.Select(s => s.Name).OrderBy(n => n));
            // A tab tapped again stays chosen.
            Assert.True(phone.Do("tap 空").Do("tap 空").ViewModel<Page_13_1_2_ViewModel>().ViewType);
            phone.Do("back").Do("tap 觸發個股清單", Shows("VOO S&P 500"));
            Assert.True(phone.Do("tap 雲端策略清單").Do("tap 雲端策略清單").ViewModel<Page_12_2_8_ViewModel>().ViewType);
            Assert.Contains("  台灣通勤第一品牌\n", phone.Screen.Show()); // a group's title
            Assert.Contains("  百齡果\n", phone.Do("tap VOO S&P 500").Screen.Show()); // the strategies' names
            Assert.Equal("Page_12_2_8_1", phone.Stack.Last());
        }

        [Fact]
        public void AStockOrderOpensTheH5PageWithAFreshToken()
        {
            var phone = SignedIn().Do("tap 訊息中心", Shows("一般公告")).Do("tap 一般公告", Shows("系統維護公告"))
                .Do("tap 系統維護公告", Shows("個股下單"));
            phone.Do("tap 個股下單", () => phone.Page.BindingContext is Page_WebView_ViewModel);
            var url = ((UrlWebViewSource)phone.ViewModel<Page_WebView_ViewModel>().Url).Url;
            // The address must carry the signed-in ID number and the server's H5 path.
            Assert.StartsWith(_server.Server.Url + "/H5?IdNo=A123456789&Source=z2&ToKen=", url);
            Assert.EndsWith("&StockID=2101", url);
            // The token in the address must differ from the saved H5Token, so a token is fetched
            // for each order.
            Assert.DoesNotContain(Settings.H5Token, url);
        }
    }
}
