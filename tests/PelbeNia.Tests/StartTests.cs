/*
 * Checks how the app starts and where it lands: by saved token, by launch action, through account
 * and LINE sign-in, by an item id on resume, and with an outdated version. Each test starts a
 * fresh PhoneHost phone against the shared ApiServer fixture and reads the resulting page stack or
 * screen dump. The static Settings, DataCentre and App fields that a test depends on are set
 * first. Those that other tests also read (LINE URIs, App.itemID, the phone version) are restored
 * in finally blocks, so a failed assertion does not leak them.
 */
using System.Linq;
using System.Threading.Tasks;
using PelbeNia.Models;
using PhoneHost;
using PRISALIN.Support;
using Utility.Toolbox.Extensions;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// The start routes, as stubs/PhoneHost starts the app, against stubs/ApiServer.
    /// </summary>
    [Collection("Core")]
    public class StartTests
    {
        private readonly ApiServerFixture _server;

        public StartTests(ApiServerFixture server) => _server = server;

        [Fact]
        public void NoSavedTokenOpensTheLoginLanding()
        {
            // An empty token leaves only the login landing on the stack.
            Assert.Equal(new[] { "Page_0_1_1" }, Phone.Start("").Stack);
        }

        [Fact]
        public async Task ASavedTokenOpensHomeOverTheLandingWithTheStockList()
        {
            // Cleared so the start's wait holds until this start loads the stock list, rather than
            // passing on data an earlier test left behind.
            DataCentre.GetInstance().StockData = null;
            var phone = Phone.Start(await _server.MemberToken(), until: () => DataCentre.GetInstance().StockData != null);
            // Home is pushed over the landing, which stays at the bottom of the stack.
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1" }, phone.Stack);
            Assert.NotEmpty(DataCentre.GetInstance().Stocks);
        }

        [Fact]
        public async Task ALaunchActionOfNoMessageKindOpensHome()
        {
            // An action whose kind matches no message list falls back to home.
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1" }, Phone.Start(await _server.MemberToken(), "X01").Stack);
        }

        [Fact]
        public void AccountLoginChecksItsFieldsThenShowsTheDisclaimerOnceAndRecordsTheEvent()
        {
            // With the disclaimer state on, a correct login leads to the disclaimer page; the
            // empty account and keep-user flag let the test see the account this login saves.
            Settings.ShowDisclaimerState = true;
            Settings.Account = "";
            Settings.IsKeepUser = true;
            PhoneServices.Events.Clear();
            var phone = Phone.Start("").Do("tap 會員帳號登入").Do("tap 登入");
            Assert.Contains("請輸入您的身分證字號及密碼", phone.Screen.Show());
            // Order of checks: empty fields give the fill-in prompt, a wrong password gives the
            // error, and only then does a correct password pass.
            phone.Do("tap 確認").Do("type 請輸入身份證字號 A123456789").Do("type 請輸入密碼 wrong").Do("tap 登入");
            Assert.Contains("身分證字號或密碼錯誤，請重新輸入", phone.Screen.Show());
            phone.Do("tap 確認").Do("type 請輸入密碼 abc12345").Do("tap 登入");
            Assert.Equal("Page_0_1_5", phone.Page.GetType().Name);
            // The account is stored encoded and read back with GetLocalDataDecode.
            Assert.Equal("A123456789", Settings.Account.GetLocalDataDecode());
            Assert.Contains("page|群益客戶帳號登入成功|accountLogin|", PhoneServices.Events);
            // Agreeing leaves home as the only page, because the landing is removed.
            Assert.Equal(new[] { "Page_1_1_1" }, phone.Do("tap 同意").Stack);
            // Agreeing turns the state off, so the disclaimer is shown only once.
            Assert.False(Settings.ShowDisclaimerState);
        }

        [Fact]
        public void LineSignInOpensHomeForTheBoundMemberAndGivesAnUnboundLineUserTheServersMessage()
        {
            // Saved so the finally block can restore both URIs for later tests.
            var (authorize, token) = (Settings.LineAuthorizeUri, Settings.LineTokenUri);
            Settings.LineTokenUri = _server.Server.Url + "/oauth2/v2.1/token";
            Settings.ShowDisclaimerState = true;
            var info = DataCentre.GetInstance().LoginInfo;
            (info.ShowInfoEntry, info.Name) = (false, "");
            // True once the OAuth page is no longer on top of the navigation stack, that is, once
            // the sign-in round trip has returned.
            bool Back() => !(Xamarin.Forms.Application.Current.MainPage.Navigation.NavigationStack.Last() is Views.Page_OAuth);
            try
            {
                // LINE's user 小明 is bound to no member, 大文 to member A (stubs/ApiServer/data).
                Settings.LineAuthorizeUri = _server.Server.Url + "/oauth2/v2.1/authorize/U1a5f9c3e7b2d8064";
                var phone = Phone.Start("").Do("tap LINE登入", Back);
                Assert.Contains("此LINE帳號尚未綁定會員", phone.Screen.Show());
                // An unbound LINE user gets the server's message and stays on the landing.
                Assert.Equal(new[] { "Page_0_1_1" }, phone.Stack);
                Settings.LineAuthorizeUri = _server.Server.Url + "/oauth2/v2.1/authorize/U7f3c2a9d41e85b06";
                phone.Do("tap 確認").Do("tap LINE登入", Back).Do("tap 同意", () => info.Name != "");
                Assert.Equal(new[] { "Page_1_1_1" }, phone.Stack);
                // Afterwards the login type is Line and the profile name comes from the bound
                // member.
                Assert.Equal((LoginTypeEnum.Line, "陳大文"), (info.LoginType, info.Name));
            }
            finally
            {
                (Settings.LineAuthorizeUri, Settings.LineTokenUri) = (authorize, token);
            }
        }

        [Theory]
        [InlineData("L01", "Page_12_1_2")]
        [InlineData("G02", "Page_12_1_2")]
        [InlineData("C01", "Page_12_1_1")]
        [InlineData("X01", "Page_1_1_1")]
        public async Task OnResumeOpensTheMessageListByTheItemIdsFirstLetter(string itemId, string page)
        {
            var phone = Phone.Start(await _server.MemberToken());
            try
            {
                // App.itemID is static, so it is reset in finally even when the resume throws.
                phone.Do("resume " + itemId);
            }
            finally
            {
                App.itemID = "";
            }
            // The first letter decides the list: L and G open Page_12_1_2, C opens Page_12_1_1,
            // and an unknown letter such as X stays on home.
            Assert.Equal(page, phone.Stack.Last());
        }

        [Fact]
        public async Task OnResumeOpensAMessageOnceNotOnEveryResume()
        {
            Settings.Guide_MainPage_1 = true;
            var phone = Phone.Start(await _server.MemberToken()).Do("resume L01").Do("back");
            // After the L01 list is left with back, a plain resume stays on the message centre and
            // does not reopen the list.
            Assert.Equal("Page_12_1_0", phone.Do("resume").Stack.Last());
        }

        [Fact]
        public void AnOlderAppVersionGetsTheUpdateAlertAndTheStoreLink()
        {
            PhoneServices.Shown.Clear();
            try
            {
                // Set before Start because the version is checked at launch; 0.9.0 is older than
                // the app's current version.
                PhoneServices.Phone.Version = "0.9.0";
                var phone = Phone.Start("");
                Assert.Contains("!! 版本過期", phone.Screen.Show());
                phone.Do("tap 確認");
                // Confirming the alert opens the store page.
                Assert.Contains("[store] YOUR_PLAY_STORE_PACKAGE", PhoneServices.Shown);
                PhoneServices.Phone.Version = "1.0.0";
                Assert.DoesNotContain("版本過期", Phone.Start("").Screen.Show());
            }
            finally
            {
                // Reset in finally so that later starts do not see the outdated version.
                PhoneServices.Phone.Version = "1.0.0";
            }
        }
    }
}
