// Stands in for the phone's web view engine: a WebView with an address loads it. The phone reaches
// only the API server here: an address there is fetched and its redirects followed, each new address
// first offered to the page (Navigating, which may cancel it); the last one is reported (Navigated).
// An address elsewhere cannot be reached and fails.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PhoneHost
{
    public static class Browser
    {
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        private static readonly ConditionalWeakTable<WebView, object> Attached = new ConditionalWeakTable<WebView, object>();

        /// <summary>Loads the web view's address now and whenever it changes.</summary>
        public static void Attach(WebView web)
        {
            if (Attached.TryGetValue(web, out _))
                return;
            Attached.Add(web, null);
            web.PropertyChanged += (s, e) => { if (e.PropertyName == WebView.SourceProperty.PropertyName) Load(web); };
            Load(web);
        }

        private static async void Load(WebView web)
        {
            var url = (web.Source as UrlWebViewSource)?.Url;
            var result = WebNavigationResult.Success;
            for (var first = true; url != null; first = false)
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
