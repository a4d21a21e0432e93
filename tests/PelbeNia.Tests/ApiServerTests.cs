using System.Linq;
using System.Threading.Tasks;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// The app's ApiCentre against stubs/ApiServer (member A123456789 of its data).
    /// </summary>
    [Collection("Core")]
    public class ApiServerTests
    {
        private readonly ApiServerFixture _server;

        public ApiServerTests(ApiServerFixture server)
        {
            _server = server;
        }

        [Fact]
        public async Task LoginChecksThePassword()
        {
            var wrong = await ApiCentre.GetInstance().Request02("A123456789", "wrong");
            Assert.NotEqual("0", wrong.result);
            Assert.Matches(@"^\[\w+\][^<]+<", wrong.message);

            var right = await ApiCentre.GetInstance().Request02("A123456789", "abc12345");
            Assert.Equal("0", right.result);
            Assert.NotEmpty(right.memberToken);
            Assert.NotEmpty(right.h5Token);
        }

        [Fact]
        public async Task UnknownTokenGives912()
        {
            DataCentre.GetInstance().MemberToken = "no-such-token";
            Assert.Equal("912", (await ApiCentre.GetInstance().Request04()).result);
        }

        [Fact]
        public async Task QuotesAnswerTheCodesAskedForOnly()
        {
            await _server.SignIn();
            var response = await ApiCentre.GetInstance().Request33("TSE,1;" + string.Join(";", new[] { "2101", "0091" }.Select(c => c.GetStockFullCodeByCode())));

            Assert.Equal("0", response.result);
            Assert.Equal(new[] { "0091", "2101", "TSE" }, response.dataList.Select(d => d.ID).OrderBy(id => id));
        }

        [Fact]
        public async Task FavouriteAddedIsReadBack()
        {
            await _server.SignIn();
            var api = ApiCentre.GetInstance();

            Assert.True((await api.Request17(ApiCentre.FavoriteModifyActionEnum.Add, "M02")).ApiSuccess);
            Assert.Contains("M02", (await api.Request_12()).favoriteList.Select(m => m.moduleId));

            Assert.True((await api.Request17(ApiCentre.FavoriteModifyActionEnum.Remove, "M02")).ApiSuccess);
            Assert.DoesNotContain("M02", (await api.Request_12()).favoriteList.Select(m => m.moduleId));
        }

        [Fact]
        public async Task NewsSearchFindsTheKeyword()
        {
            await _server.SignIn();
            var response = await ApiCentre.GetInstance().Request27("光電", "");

            Assert.Equal("0", response.result);
            Assert.Equal(new[] { "N20250611001" }, response.dataList.Select(n => n.keyid));
        }
    }
}
