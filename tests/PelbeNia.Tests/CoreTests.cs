using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Xunit;

namespace PelbeNia.Tests
{
    /// <summary>
    /// stubs/ApiServer on a free loopback port, the app's API address pointed at it for the tests of
    /// the "Core" collection, which share the static Settings, DataCentre and ApiCentre.
    /// </summary>
    public sealed class ApiServerFixture : IDisposable
    {
        private readonly string _savedDomain = Settings.SourceAPIDomain;
        public ApiServerHost Server { get; } = ApiServerHost.Start(0);

        public ApiServerFixture()
        {
            Settings.SourceAPIDomain = Server.Url + "/";
        }

        /// <summary>Signs in as the app does: the token goes into DataCentre.</summary>
        public async Task SignIn()
        {
            DataCentre.GetInstance().MemberToken = await MemberToken();
        }

        /// <summary>A token the server issued for a member's login.</summary>
        public async Task<string> MemberToken()
        {
            var response = await ApiCentre.GetInstance().Request02("A123456789", "abc12345");
            Assert.Equal("0", response.result);
            return response.memberToken;
        }

        public void Dispose()
        {
            Settings.SourceAPIDomain = _savedDomain;
            Server.Dispose();
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<ApiServerFixture> { }

    [Collection("Core")]
    public class CoreTests
    {
        [Fact]
        public void RunCompareVersionIsTrueOnlyForANewerServerVersion()
        {
            var dataCentre = DataCentre.GetInstance();
            Assert.True(dataCentre.RunCompareVersion("1.9.3", "1.10"));
            Assert.False(dataCentre.RunCompareVersion("1.2", "1.2.0"));
            Assert.False(dataCentre.RunCompareVersion("2.0.1", "2.0"));
        }

        [Fact]
        public void OpenIDexpiredOnceTheExpiryDateHasPassed()
        {
            var dataCentre = DataCentre.GetInstance();
            try
            {
                dataCentre.OpenIDExpiryDate = null;
                Assert.False(dataCentre.OpenIDexpired);
                dataCentre.OpenIDExpiryDate = DateTime.Now.AddDays(1);
                Assert.False(dataCentre.OpenIDexpired);
                dataCentre.OpenIDExpiryDate = DateTime.Now.AddMinutes(-1);
                Assert.True(dataCentre.OpenIDexpired);
            }
            finally
            {
                dataCentre.OpenIDExpiryDate = null;
            }
        }

        [Fact]
        public async Task StockLookupsReadTheServersStockList()
        {
            DataCentre.GetInstance().StockData = await ApiCentre.GetInstance().Request26();

            Assert.True("0091".IsETF());
            Assert.False("2101".IsETF());
            Assert.False("9999".IsETF());
            Assert.Equal("寶島五十", "0091".GetStockNameByID());
            Assert.Equal("", "9999".GetStockNameByID());
        }

        [Fact]
        public void MultiMapKeepsValuesUnderTheirKey()
        {
            var map = new MultiMap<string>();
            map.Add("0", "a");
            map.Add("0", "b");
            map.Add("1", "c");
            Assert.True(map.ContainValue("0", "b"));
            Assert.False(map.ContainValue("1", "b"));
            Assert.Equal(2, map.CountValue("0"));

            map.Delete("0", "a");
            map.Delete("1", "c");
            Assert.Equal(1, map.CountValue("0"));
            Assert.Equal(0, map.CountValue("1"));
            Assert.Equal(new[] { "0" }, map.Keys);
        }

        [Fact]
        public async Task NothingListeningGivesResultMinus2()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var saved = Settings.SourceAPIDomain;
            Settings.SourceAPIDomain = $"http://127.0.0.1:{port}/";
            try
            {
                var response = await ApiCentre.GetInstance().Request60();
                Assert.Equal("-2", response.result);
                Assert.NotEmpty(response.message);
            }
            finally
            {
                Settings.SourceAPIDomain = saved;
            }
        }
    }
}
