/*
 * Shows one research report. OnNavigatedTo reads the "id" parameter and shows the loading
 * indicator, then Request41 fetches the report and fills the title, update time, content, image
 * and web view address. Without an "id", the page keeps its empty defaults.
 */
using System;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using Rg.Plugins.Popup.Extensions;
using PelbeNia.Views;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class Page_8_1_2_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        string _titleName = "";
        public string TitleName
        {
            get { return _titleName; }
            set { SetProperty(ref _titleName, value); }
        }

        string _updateTime = "";
        public string UpdateTime
        {
            get { return _updateTime; }
            set { SetProperty(ref _updateTime, value); }
        }

        string _content = "";
        public string Content
        {
            get { return _content; }
            set { SetProperty(ref _content, value); }
        }

        string _image = "";
        public string Image
        {
            get { return _image; }
            set { SetProperty(ref _image, value); }
        }

        /// <summary>
        /// Starts as about:blank and falls back to it whenever the report has no link, so an empty
        /// or null link is never assigned.
        /// </summary>
        string _webViewUrl = "about:blank";
        public string WebViewUrl
        {
            get { return _webViewUrl; }
            set { SetProperty(ref _webViewUrl, value); }
        }

        /// <summary>
        /// Read from the device service once, when the view model is created; nothing here updates
        /// it afterwards.
        /// </summary>
        double _webWidth = DataCentre.GetInstance().Device.Width;
        public double WebWidth
        {
            get { return _webWidth; }
            set { SetProperty(ref _webWidth, value); }
        }


        public Page_8_1_2_ViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "研究報告";
        }
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// The bool from Request41 is not used, and the indicator is hidden whether the request
        /// succeeded or not.
        /// </summary>
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("id"))
            {
                await ShowLoading();
                // ToString turns the id, whatever type the caller stored, into the string that
                // Request41 takes.
                var id = parameters["id"].ToString();
                await Request41(id);
                await HideLoading();
            }
        }

        private async Task<bool> Request41(string id)
        {

            IC_O_41R response = await ApiCentre.GetInstance().Request41(id);
            // Every field is set only on a verified response; on failure, the previous values
            // stay.
            if (await VerifyResponse(response))
            {

                TitleName = response.name;
                UpdateTime = response.date;
                Content = response.content;
                Image = response.img;
                WebViewUrl = (!string.IsNullOrEmpty(response.link)) ? response.link : "about:blank";

                return true;
            }
            else
            {
                return false;
            }


        }

    }
}
