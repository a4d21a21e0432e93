/*
 * Lists research reports. Each time AppearingCommand runs, it shows the loading indicator, fetches
 * Request40 and replaces ReportList with the returned items. Tapping a report branches on its
 * style: "0" opens Page_8_1_2 with the report's id, name, content and date, "1" opens its link,
 * and "2" opens its img URL through the device service. Other styles, and taps on objects that are
 * not IC_O_40R_Datum, do nothing.
 */
using System;
using PelbeNia.Models;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using Rg.Plugins.Popup.Extensions;
using PelbeNia.Views;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class Page_8_1_1_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// Stays null until the first successful Request40.
        /// </summary>
        ObservableCollection<IC_O_40R_Datum> _reportList;
        public ObservableCollection<IC_O_40R_Datum> ReportList { get { return _reportList; } set { SetProperty(ref _reportList, value); } }

        public ICommand ItemTappedCommand { get; private set; }

        public Page_8_1_1_ViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "研究報告";

            // 登入後 or 頁面讀取
            AppearingCommand = new DelegateCommand(async () =>
            {
                await ShowLoading();
                await Request40();
                await HideLoading();
            });

            ItemTappedCommand = new DelegateCommand<object>(async (obj) =>
            {
                IC_O_40R_Datum data = obj as IC_O_40R_Datum;
                if (data != null)
                {
                    var type = data.style;
                    switch (type)
                    {
                        case "0":
                            var param = new NavigationParameters();
                            param.Add("id", data.id);
                            param.Add("title", data.name);
                            param.Add("content", data.content);
                            param.Add("update_time", data.date);
                            // Page_8_1_2 uses only "id" from these parameters and fetches the rest
                            // again with Request41.
                            await NavigationService.NavigateAsync("Page_8_1_2", param);
                            break;
                        case "1":
                            DataCentre.GetInstance().Device.OpenUrl(data.link);
                            break;
                        case "2":
                            DataCentre.GetInstance().Device.OpenUrl(data.img);
                            break;
                        default:
                            break;
                    }

                }
            });
        }

        /// <summary>
        /// When IsOpenIDExpire is set, this returns true without a request, so ReportList keeps its
        /// previous value. AppearingCommand ignores the returned flag either way.
        /// </summary>
        private async Task<bool> Request40()
        {
            // 如果過期不Request
            if (IsOpenIDExpire) return true;

            IC_O_40R response = await ApiCentre.GetInstance().Request40();
            // On a failed response, the list is left unchanged.
            if (await VerifyResponse(response))
            {
                ReportList = new ObservableCollection<IC_O_40R_Datum>(response.dataList);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
