/*
 * Backs the web video page. It derives the page's border size from the screen dimensions and turns
 * navigation parameters into the WebViewSource bound to Url. The page accepts an http address,
 * plain text to wrap, or an html fragment, and the html fragment is applied last.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Utility.Toolbox.Extensions;
using System.Web;
using PRISALIN.Support;

namespace PelbeNia.ViewModels
{
    [Preserve(AllMembers = true)]
    public class Page_WebVideo_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        /// <summary>
        /// Starts from the fontSizeLarge application resource; construction fails if that resource
        /// is absent or not a double.
        /// </summary>
        private double _borderSize = (double)(Application.Current.Resources["fontSizeLarge"]);
        public double BorderSize
        {
            get => _borderSize;
            set => SetProperty(ref _borderSize, value);
        }

        private WebViewSource _url;
        public WebViewSource Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        public ICommand LoadingCommand
        {
            get;
            private set;
        }

        public Page_WebVideo_ViewModel(INavigationService navigationService,
                                      IPageDialogService pageDialogService,
                                      IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            // Half the height left over when a box Width×16/9 tall sits on the screen. For
            // example, a height of 800 and width of 360 give (800 − 640) / 2 = 80, which replaces
            // the resource value only if it is larger.
            double BorderSizeLandSpace = (DataCentre.GetInstance().Device.Height - (DataCentre.GetInstance().Device.Width * 16 / 9)) / 2;
            if (BorderSizeLandSpace > BorderSize)
            {
                BorderSize = BorderSizeLandSpace;
            }
            LoadingCommand = new DelegateCommand<object>(async (obj) =>
            {
                if (obj is bool)
                {
                    bool enable = (bool)obj;
                }
            });
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Only a fresh navigation sets the content; returning to this page keeps the current
            // Url.
            if (parameters.GetNavigationMode() != NavigationMode.New)
                return;

            Title = parameters.TryGetValue<string>("title", out string title) ? title : "";

            if (parameters.ContainsKey("url"))
            {
                string url = parameters.TryGetValue<string>("url", out string value) ? value : "";

                // Any text that starts with "http", including https, loads as an address. Anything
                // else, including the empty string from a failed lookup, is wrapped in a minimal
                // html/body page.
                if (url.StartsWith("http"))
                {
                    Url = new UrlWebViewSource() { Url = url };
                }
                else
                {
                    Url = new HtmlWebViewSource() { Html = "<html><body>" + url + "</body></html>" };
                }

            }
            if (parameters.ContainsKey("html"))
            {
                string html = parameters["html"].ToString();

                // Keeps everything from the first "<html>" and removes all line breaks; for
                // example, "abc<html>…" starts at index 3. Without that tag the html parameter is
                // ignored. Because it is handled after url, it overrides a url given in the same
                // navigation.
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
