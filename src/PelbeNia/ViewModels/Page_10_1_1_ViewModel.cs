/*
 * Backs a page that loads reward data when it appears and reacts to URLs reported by a web view. A
 * URL carrying the icslot marker is decoded into a GameblingRewardObject and shown in a popup.
 * Confirming that popup fetches FruitMachine again from ApiCentre. DetailCommand moves on to
 * Page_10_1_2.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PelbeNia.Views;
using PRISALIN.Support;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_10_1_1_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// The initial domain comes from ApiCentre and is fetched again each time a reward popup is
        /// confirmed; SetProperty raises a change only when the new string differs from the old.
        /// </summary>
        private string _fruitMachine = ApiCentre.GetFruitMachineDomain();
        public string FruitMachine
        {
            get => _fruitMachine;
            set { SetProperty(ref _fruitMachine, value); }
        }
        private ObservableCollection<IC_O_62R_Datum> _rewardList = new ObservableCollection<IC_O_62R_Datum>();
        public ObservableCollection<IC_O_62R_Datum> RewardList
        {
            get => _rewardList;
            set { SetProperty(ref _rewardList, value); }
        }

        public ICommand DetailCommand { get; private set; }

        public Page_10_1_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            Title = "幸運的今日";

            // The loading indicator wraps Request62, whose bool result is ignored, so a failed
            // verification leaves RewardList as it was.
            AppearingCommand = new DelegateCommand(async () =>
            {
                await ShowLoading();

                await Request62();

                await HideLoading();
            });

            DetailCommand = new DelegateCommand(async () =>
            {
                await NavigationService.NavigateAsync("Page_10_1_2");
            });
        }

        public async void OnWebviewLoaded(string url)
        {
            if(url.Contains("icslot://") || url.Contains("ICSLOT://"))
            {
                url = url.Substring(9, url.Length - 9);
                url = System.Web.HttpUtility.UrlDecode(url);
                var rewardObj = JsonConvert.DeserializeObject<GameblingRewardObject>(url);

                var popup = new Popup_MessageDialog();
                popup.Confirmed += (sender, e) => { FruitMachine = ApiCentre.GetFruitMachineDomain();  };
                popup.HeadTitle = rewardObj.title;
                // The prize name is appended on its own line only when type is "1"; for example,
                // msg "Win" with prizeName "Cup" gives "Win\nCup".
                popup.Message = rewardObj.msg + (rewardObj.type == "1" ? "\n" + rewardObj.prizeName : "");
                popup.Image = rewardObj.img;
                // The popup is pushed only when the main page is a NavigationPage; otherwise
                // nothing is shown.
                if (Application.Current.MainPage is NavigationPage nav)
                {
                    // On Android devices whose upper-cased name contains the checked text and
                    // whose energy saver is on, an alert replaces the popup. In that case the
                    // Confirmed handler that refreshes FruitMachine never runs.
                    if(Device.RuntimePlatform == "Android" && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                    {
                        PageDialogService.DisplayAlertAsync("", "親愛的用戶您好，目前您的手機正開啟【省電模式】，因此有部分功能無法正常運作，建議請您關閉【省電模式】並重新登入以獲得最佳體驗！", "確認");
                    }
                    else
                    {
                        await nav.Navigation.PushPopupAsync(popup);
                    }
                }
            }
        }

        /// <summary>
        /// Verified data replaces RewardList with a new collection instead of changing the existing
        /// one, so bindings see a property change.
        /// </summary>
        private async Task<bool> Request62()
        {
            IC_O_62R response = await ApiCentre.GetInstance().Request62();
            if (await VerifyResponse(response, true))
            {
                RewardList = new ObservableCollection<IC_O_62R_Datum>(response.dataList);
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Holds the JSON shape decoded from the icslot URL. Fields that are absent from the JSON keep
    /// their empty-string defaults.
    /// </summary>
    public class GameblingRewardObject
    {
        public string type { get; set; } = "";
        public string title { get; set; } = "";
        public string img { get; set; } = "";
        public string msg { get; set; } = "";
        public string prizeName { get; set; } = "";
    }
}
