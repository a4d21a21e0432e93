/*
 * Backs the general web page that ProcessStockOrder navigates to, turning the title, url and html
 * navigation parameters into the bound Url source on the first arrival.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Utility.Toolbox.Extensions;
using System.Web;
using PRISALIN.Support;

namespace PelbeNia.ViewModels
{
    [Preserve(AllMembers = true)]
    public class Page_WebView_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        private WebViewSource _url;
        public WebViewSource Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public Page_WebView_ViewModel(INavigationService navigationService,
                                      IPageDialogService pageDialogService,
                                      IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() != NavigationMode.New)
                return;

            // Hides the loading overlay that a caller such as ProcessStockOrder showed before
            // navigating here. This happens on every fresh navigation, even when no content is
            // passed.
            HideLoading();

            Title = parameters.TryGetValue<string>("title", out string title) ? title : "";

            if (parameters.ContainsKey("url"))
            {
                // A url value that is not a string is ignored. An http or https address is loaded
                // directly, and any other text is wrapped in an html/body page.
                string url = parameters["url"] as string;
                if (url != null)
                {
                    if (url.StartsWith("http"))
                    {
                        Url = new UrlWebViewSource() { Url = url };
                    }
                    else
                    {
                        Url = new HtmlWebViewSource() { Html = "<html><body>" + url + "</body></html>" };
                    }
                }
            }
            if (parameters.ContainsKey("html"))
            {
                // As with url, a non-string value is skipped. The text is cut from the first
                // "<html>" with line breaks removed, and it replaces any Url set just above.
                string html = parameters["html"] as string;
                if (html != null)
                {
                    int startIndex = html.IndexOf("<html>");
                    int length = html.Length - startIndex;
                    if (startIndex >= 0 && length > 0)
                    {
                        html = html.Substring(startIndex, length);
                        html = html.Replace("\n", "").Replace("\r", "");
                        Url = new HtmlWebViewSource() { Html = html };
                    }
                }
            }
        }
    }
}
