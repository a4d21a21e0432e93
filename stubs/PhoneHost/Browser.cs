// Stands in for the phone's web view engine: a WebView with an address loads it. The phone reaches
// only the API server here: an address there is fetched and its redirects followed, each new address
// first offered to the page (Navigating, which may cancel it); the last one is reported (Navigated).
// An address elsewhere cannot be reached and fails. A link of the loaded page (<a href>) is followed
// by its text, as a tap on it would.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Browser
    {
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        /// <summary>The web views attached, each with the links of the page it shows (text to address).</summary>
        private static readonly ConditionalWeakTable<WebView, Dictionary<string, string>> Attached = new ConditionalWeakTable<WebView, Dictionary<string, string>>();

        /// <summary>Loads the web view's address now and whenever it changes.</summary>
        public static void Attach(WebView web)
        {
            if (Attached.TryGetValue(web, out _))
                return;
            Attached.Add(web, new Dictionary<string, string>());
            web.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(web); };
            Load(web);
        }

        /// <summary>The texts of the links on the page the web view shows.</summary>
        public static IEnumerable<string> Links(WebView web) => Attached.TryGetValue(web, out var links) ? links.Keys : Enumerable.Empty<string>();

        /// <summary>Follows the link with this text on the page the web view shows; false when there is none.</summary>
        public static bool Follow(WebView web, string text)
        {
            if (!Attached.TryGetValue(web, out var links) || !links.TryGetValue(text, out var url))
                return false;
            Load(web, url);
            return true;
        }

        /// <summary>Loads the web view's address, or a link's, which is first offered to the page.</summary>
        private static async void Load(WebView web, string link = null)
        {
            var url = link ?? (web.Source as UrlWebViewSource)?.Url;
            var result = WebNavigationResult.Success;
            for (var first = link == null; url != null; first = false)
            {
                if (!first)
                {
                    var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
                    web.SendNavigating(navigating);
                    if (navigating.Cancel)
                        return;
                }
                var server = new Uri(PRISALIN.Support.Settings.SourceAPIDomain);
                if (!Uri.TryCreate(url, UriKind.Absolute, out var address) || address.Authority != server.Authority)
                {
                    result = WebNavigationResult.Failure;
                    break;
                }
                try
                {
                    using (var reply = await Http.GetAsync(address))
                    {
                        // The raw header: an app's own scheme (icslot://) is not parsed as an address.
                        var next = reply.Headers.TryGetValues("Location", out var location) ? location.First() : null;
                        if (next == null)
                        {
                            result = reply.IsSuccessStatusCode ? WebNavigationResult.Success : WebNavigationResult.Failure;
                            var links = Attached.GetOrCreateValue(web);
                            links.Clear();
                            foreach (Match a in Regex.Matches(await reply.Content.ReadAsStringAsync(), "<a [^>]*href=\"([^\"]*)\"[^>]*>(.*?)</a>"))
                                links[WebUtility.HtmlDecode(a.Groups[2].Value)] = new Uri(address, WebUtility.HtmlDecode(a.Groups[1].Value)).ToString();
                            break;
                        }
                        url = Uri.TryCreate(next, UriKind.Absolute, out var absolute) && absolute.Scheme.StartsWith("http") ? absolute.ToString() : next.Contains("://") ? next : new Uri(address, next).ToString();
                    }
                }
                catch (HttpRequestException)
                {
                    result = WebNavigationResult.Failure;
                    break;
                }
            }
            if (url != null)
                web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, result));
        }
    }
}
