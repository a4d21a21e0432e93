using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PRISALIN.Support;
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

        /// <summary>Points the app's API address at a loopback port nothing listens on, until disposed.</summary>
        public static IDisposable Unreachable()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return PointAt($"http://127.0.0.1:{port}/");
        }

        /// <summary>Points the app's API address at the address, until disposed.</summary>
        public static IDisposable PointAt(string domain) => new Pointed(domain);

        private sealed class Pointed : IDisposable
        {
            private readonly string _saved = Settings.SourceAPIDomain;
            public Pointed(string domain) => Settings.SourceAPIDomain = domain;
            public void Dispose() => Settings.SourceAPIDomain = _saved;
        }
    }

    [CollectionDefinition("Core")]
    public class CoreCollection : ICollectionFixture<ApiServerFixture> { }

    [Collection("Core")]
    public class CoreTests
    {
        [Fact]
        public async Task NothingListeningGivesResultMinus2()
        {
            using (ApiServerFixture.Unreachable())
            {
                var response = await ApiCentre.GetInstance().Request60();
                Assert.Equal("-2", response.result);
                Assert.NotEmpty(response.message);
            }
        }
    }
}
