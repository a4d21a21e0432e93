/*
 * Loads the module stock-picking screen. RefreshViewData fetches Request_12 and replaces both the
 * full module list and the favourite module list. Tapping a module opens Page_4_1_2 with the item
 * under "data", the favourite entry opens Page_4_2_1, and toggling a favourite calls Request17 and
 * then re-runs the appearing logic. AppearingCommand refreshes the lists, sends a main-page event
 * through IDataFridgeCentre and, on first use, pushes a guide popup. RefreshViewData is async
 * void, so every caller starts it without waiting and keeps running while the request is still in
 * flight.
 */
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using Xamarin.Forms;
using PelbeNia.Views;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Essentials;
using Utility.Toolbox.Extensions;

namespace PelbeNia.ViewModels
{
    public class Page_4_1_1_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// RefreshViewData replaces both lists as a whole rather than editing them in place, so the
        /// setter's change notification is what updates bound views.
        /// </summary>
        ObservableCollection<IC_O_12RData> _StockModuleList = new ObservableCollection<IC_O_12RData>();
        public ObservableCollection<IC_O_12RData> StockModuleList { get { return _StockModuleList; } set { SetProperty(ref _StockModuleList, value); } }

        ObservableCollection<IC_O_12RData> _FavoriteModuleList = new ObservableCollection<IC_O_12RData>();
        public ObservableCollection<IC_O_12RData> FavoriteModuleList { get { return _FavoriteModuleList; } set { SetProperty(ref _FavoriteModuleList, value); } }
        /// <summary>
        /// False while Request_12 is pending, and true once both lists have been assigned.
        /// </summary>
        bool _Loaded;
        public bool Loaded { get { return _Loaded; } set { SetProperty(ref _Loaded, value); } }

        public ICommand SelectItemCommand { get; set; }

        public ICommand FavoriteCommand { get; set; }

        public ICommand FavoriteModifyCommand { get; set; }

        public Page_4_1_1_ViewModel(INavigationService navigationService,
                    IPageDialogService pageDialogService,
                    IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "模組選股";

            SelectItemCommand = new DelegateCommand<IC_O_12RData>(async (obj) =>
            {
                // Expired modules are ignored: there is no navigation and no event.
                if(obj.ExpiredBlock)
                    return;
                NavigationParameters param = new NavigationParameters();
                param.Add("data", obj);
                // The module goes to Page_4_1_2 under the key "data", which that page reads in
                // OnNavigatedTo. The detail event is sent only after NavigateAsync completes.
                await NavigationService.NavigateAsync("Page_4_1_2", param);
                // 非同步Request，進到選股詳情畫面前上傳 選股模組詳情
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.modelStockPickingDetail, obj.moduleId);
            });

            FavoriteCommand = new DelegateCommand<object>(async (obj) =>
            {
                var param = new NavigationParameters();
                // This page passes Position 0, while Page_4_1_2 and Page_4_1_3 pass 1.
                param.Add("Position", 0);
                await NavigationService.NavigateAsync("Page_4_2_1", param);
            });

            FavoriteModifyCommand = new DelegateCommand<IC_O_12RData>(async (obj) =>
            {
               
                try
                {
                    // The action is the opposite of the item's current state: a favourite is
                    // removed, and anything else is added.
                    var response =  await ApiCentre.GetInstance().Request17(obj.IsFavorite ? ApiCentre.FavoriteModifyActionEnum.Remove : ApiCentre.FavoriteModifyActionEnum.Add, obj.moduleId);
                    if (response.ApiSuccess)
                    {
                        RefreshViewData();
                    }
                    
                    // This check runs whatever response.ApiSuccess was, so the add-favourite event
                    // is sent for every Add attempt.
                    if (!obj.IsFavorite)
                    {
                        DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.modelStockPickingAddFavoriteModel, obj.moduleId);
                    }
                    // AppearingCommand calls RefreshViewData again and resends the main-page
                    // event, so a successful change starts two list requests.
                    AppearingCommand.Execute(null);
                }
                catch (Exception error)
                {

                }
            });

            AppearingCommand = new DelegateCommand<object>(async (obj) =>
            {
                // This call is not awaited, so the guide check below runs while the lists are
                // still loading.
                RefreshViewData();
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.modelStockPickingMainPage, "");

                try
                {
                    // If MainPage is not a NavigationPage, or the HTC check returns early, the
                    // flag stays false and the guide is tried again on the next appearance.
                    if (!Settings.Guide_StockModule_4)
                    {
                        var naviPage = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
                        if (naviPage != null)
                        {
                            // 當為HTC 又開啟節電模式時不要跳，避免crash
                            if (Device.RuntimePlatform == Device.Android && DeviceInfo.Name.ToUpper().Contains("HTC") && Battery.EnergySaverStatus == EnergySaverStatus.On)
                            {
                                return;
                            }
                            // The flag is set before the popup is pushed, so a push that throws
                            // still counts as shown.
                            Settings.Guide_StockModule_4 = true;

                            var popusPage = new Popup_Guide();
                            popusPage.GuideDetail.Add("guide_4_0_0");
                            await naviPage.Navigation.PushPopupAsync(popusPage);

                        }
                    }
                }
                catch (Exception error)
                {

                }
            });
        }

        /// <summary>
        /// Because this is async void, callers cannot await it or see its exceptions, and the catch
        /// below discards any that occur.
        /// </summary>
        public async void RefreshViewData()
        {
            try
            {
                await ShowLoading();
                // Loaded stays false if the request fails or throws, because the rest of the block
                // is skipped; a failed request shows its message and hides the loading.
                Loaded = false;

                var response = await ApiCentre.GetInstance().Request_12();
                if (!await VerifyResponse(response)) return;
                StockModuleList = response.dataList.ToObservableCollection();
                FavoriteModuleList = response.favoriteList.ToObservableCollection();

                Loaded = true;
                await HideLoading();
            }
            catch (Exception error)
            {
            }
        }

    }
}
