/*
 * Shows the detail of one stock-picking module. OnNavigatedTo takes the IC_O_12RData passed as
 * "data" from the module list, keeps it in ModuleData and calls RequestPageData, which fetches
 * Request_13 for its moduleId and fills the title, a shortened description and the strategy list.
 * Tapping a strategy opens Page_4_1_3 with it under "data", and the favourite command opens
 * Page_4_2_1. Toggling a strategy favourite calls Request18 and, on success, reloads the page from
 * the stored ModuleData. ModuleData therefore has to be set by navigation before
 * ModifyFilterCommand can reload anything.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class Page_4_1_2_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary>
        /// Holds the full text from Request_13, while ModuleDescription holds the shortened form
        /// shown by default.
        /// </summary>
        public string ModuleFullDescription;
        string _ModuleTitle = String.Empty;
        public string ModuleTitle { get { return _ModuleTitle; } set { SetProperty(ref _ModuleTitle, value); } }

        string _ModuleDescription = String.Empty;
        public string ModuleDescription { get { return _ModuleDescription; } set { SetProperty(ref _ModuleDescription, value); } }

        string _ModuleIcon = String.Empty;
        public string ModuleIcon { get { return _ModuleIcon; } set { SetProperty(ref _ModuleIcon, value); } }

        bool _Loaded;
        public bool Loaded { get { return _Loaded; } set { SetProperty(ref _Loaded, value); } }

        IC_O_12RData ModuleData { get; set; }

        /// <summary>
        /// This is a plain auto-property, so assigning it raises no change notification.
        /// </summary>
        public bool IsShortInfo { get; set; } = true;

        ObservableCollection<IC_O_13RData> _ModuelStrategyList = new ObservableCollection<IC_O_13RData>();
        public ObservableCollection<IC_O_13RData> ModuelStrategyList { get { return _ModuelStrategyList; } set { SetProperty(ref _ModuelStrategyList, value); } }

        public ICommand SelectItemCommand { get; set; }

        public ICommand FavoriteCommand { get; set; }

        public ICommand ModifyFilterCommand { get; set; }

        public Page_4_1_2_ViewModel(INavigationService navigationService,
                    IPageDialogService pageDialogService,
                    IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "模組選股";

            SelectItemCommand = new DelegateCommand<IC_O_13RData>(async (obj) =>
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("data", obj);
                // The strategy-detail event is sent with the strategy's filterId, after navigation
                // completes.
                await NavigationService.NavigateAsync("Page_4_1_3", param);
                // 非同步Request，進到選股詳情畫面前上傳 模組詳情中策略
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.modelStockPickingDetailMappingStock, obj.filterId);
            });

            FavoriteCommand = new DelegateCommand<object>(async (obj) =>
            {
                var param = new NavigationParameters();
                // Passes Position 1, where the module list page passes 0.
                param.Add("Position", 1);
                await NavigationService.NavigateAsync("Page_4_2_1", param);
            });

            ModifyFilterCommand = new DelegateCommand<IC_O_13RData>(async (obj) =>
            {
                try
                {
                    // Removes the strategy from favourites if it already is one, and otherwise
                    // adds it.
                    var response = await ApiCentre.GetInstance().Request18(obj.IsFavorite ? ApiCentre.FavoriteModifyActionEnum.Remove : ApiCentre.FavoriteModifyActionEnum.Add, obj.filterId);
                    if (response.ApiSuccess)
                    {
                        RequestPageData(ModuleData);
                    }

                    // This event is sent for each Add attempt, whether or not Request18 succeeded.
                    if (!obj.IsFavorite)
                    {
                        DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.modelStockPickingAddFavoriteStrategy, obj.filterId);
                    }
                    AppearingCommand.Execute(null);

                }
                catch (Exception error)
                {

                }
            });
        }

        /// <summary>
        /// Loaded and the loading indicator are reset on every path that returns normally. This
        /// includes a null response or a result other than "0", in which case the old title and
        /// list stay.
        /// </summary>
        private async void RequestPageData(IC_O_12RData data)
        {
            await ShowLoading();

            Loaded = false;
            var response = await ApiCentre.GetInstance().Request_13(data.moduleId);

            if (response != null)
            {

                // "0" is the success code; any other result leaves the displayed data as it was.
                if (response.result == "0")
                {
                    ModuleTitle = response.moduleName;
                    ModuleFullDescription = response.description;
                    IsShortInfo = true;
                    // Appends "..." only when the full text is longer than 55 characters. A
                    // 60-character description gets GetLeft(55) plus "...", and one of exactly 55
                    // gets GetLeft(55) alone.
                    ModuleDescription = ModuleFullDescription.GetLeft(55) + ((ModuleFullDescription.Length > 55) ? "..." : "");
                    // The flag alternates starting at true: items 1, 3 and 5 get true, and items 2
                    // and 4 get false.
                    bool Alter = true;
                    foreach (var item in response.dataList)
                    {
                        item.AlternatingType = Alter;
                        Alter = !Alter;
                    }
                    ModuelStrategyList = response.dataList.ToObservableCollection();
                }
            }

            Loaded = true;

            await HideLoading();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("data"))
            {
                // The cast expects an IC_O_12RData under "data", as Page_4_1_1 sends.
                ModuleData = (IC_O_12RData)parameters["data"];
                ModuleIcon = ModuleData.img;
                RequestPageData(ModuleData);
            }
        }
    }
}
