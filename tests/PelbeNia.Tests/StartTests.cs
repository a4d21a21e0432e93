using System.Threading.Tasks;
using PRISALIN.Support;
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
            Assert.Equal(new[] { "Page_0_1_1" }, Phone.Start("").Stack);
        }

        [Fact]
        public async Task ASavedTokenOpensHomeOverTheLandingWithTheStockList()
        {
            DataCentre.GetInstance().StockData = null;
            var phone = Phone.Start(await _server.MemberToken(), until: () => DataCentre.GetInstance().StockData != null);
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1" }, phone.Stack);
            Assert.NotEmpty(DataCentre.GetInstance().Stocks);
        }

        [Fact]
        public async Task AMessageIdOpensItsListOverTheMessageCentre()
        {
            Assert.Equal(new[] { "Page_0_1_1", "Page_1_1_1", "Page_12_1_0", "Page_12_1_1" }, Phone.Start(await _server.MemberToken(), "M01").Stack);
        }
    }
}
