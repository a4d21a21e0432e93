/*
 * Shows favourite modules and strategies in two tabs and keeps them in step with the server.
 * RefreshViewData reloads both lists on every appearing and after every successful delete.
 * SetPosition is the only place that moves the tab: it keeps Tabs' active tab, Position and the
 * logged view event together. The tab commands and OnNavigatedTo both go through it. Selecting an
 * entry opens its detail page with the entry passed under "data". Deleting calls the server first,
 * and only then logs and reloads.
 */
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 模組選股_我的最愛: tab 0 lists the favourite modules, tab 1 the favourite strategies.
    /// </summary>
    public class Page_4_2_1_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary>
        /// Replaced as a whole on each refresh rather than edited, so the setter's change
        /// notification is what updates the view.
        /// </summary>
        ObservableCollection<IC_O_12RData> _FavoriteModuleList = new ObservableCollection<IC_O_12RData>();
        public ObservableCollection<IC_O_12RData> FavoriteModuleList { get { return _FavoriteModuleList; } set { SetProperty(ref _FavoriteModuleList, value); } }

        ObservableCollection<IC_O_13RData> _FavoriteStrategyList = new ObservableCollection<IC_O_13RData>();
        public ObservableCollection<IC_O_13RData> FavoriteStrategyList { get { return _FavoriteStrategyList; } set { SetProperty(ref _FavoriteStrategyList, value); } }

        /// <summary>
        /// Index of the shown tab, bound to the view. It starts at 0 to match Tabs[0].Activate()
        /// below.
        /// </summary>
        int _position;
        public int Position { get { return _position; } set { SetProperty(ref _position, value); } }

        public ObservableCollection<TabObject> Tabs { get; private set; }

        public ICommand TabCommand { get; private set; }
        public ICommand SelectModuleCommand { get; private set; }
        public ICommand SelectStrategyCommand { get; private set; }
        public ICommand DeleteModuleCommand { get; private set; }
        public ICommand DeleteStrategyCommand { get; private set; }

        public Page_4_2_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "我的最愛";

            Tabs = new ObservableCollection<TabObject>
            {
                new TabObject { Title = "模組", SetFixTitleColor = Color.FromHex("96A3AF"), SetChooseTitleColor = Color.FromHex("D3E5FF") },
                new TabObject { Title = "策略", SetFixTitleColor = Color.FromHex("96A3AF"), SetChooseTitleColor = Color.FromHex("D3E5FF") },
            };
            Tabs[0].Activate();

            // Running on every appearing means favourites removed or added on a detail page show
            // when the user comes back.
            AppearingCommand = new DelegateCommand(RefreshViewData);

            // Position follows the tab's index in Tabs: 0 模組, 1 策略.
            TabCommand = new DelegateCommand<object>(obj =>
            {
                // Only TabObject parameters are handled; anything else is ignored.
                if (obj is TabObject tab)
                {
                    SetPosition(Tabs.IndexOf(tab));
                }
            });

            SelectModuleCommand = new DelegateCommand<IC_O_12RData>(async obj =>
            {
                // Expired modules do not open, as on the module list.
                if (obj.ExpiredBlock)
                    return;
                var param = new NavigationParameters();
                param.Add("data", obj);
                await NavigationService.NavigateAsync("Page_4_1_2", param);
            });

            SelectStrategyCommand = new DelegateCommand<IC_O_13RData>(async obj =>
            {
                var param = new NavigationParameters();
                param.Add("data", obj);
                await NavigationService.NavigateAsync("Page_4_1_3", param);
            });

            // Action 1 removes the favourite.
            DeleteModuleCommand = new DelegateCommand<IC_O_12RData>(async obj =>
            {
                // On a null or failed response the lists stay as they are and no message is shown.
                var response = await ApiCentre.GetInstance().Request17(ApiCentre.FavoriteModifyActionEnum.Remove, obj.moduleId);
                if (response != null && response.ApiSuccess)
                {
                    // The event is logged only after the server has accepted the removal.
                    DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.deleteFavoriteModelStockPicking, obj.moduleId);
                    RefreshViewData();
                }
            });

            DeleteStrategyCommand = new DelegateCommand<IC_O_13RData>(async obj =>
            {
                // Same flow as module removal, but keyed by filterId through Request18.
                var response = await ApiCentre.GetInstance().Request18(ApiCentre.FavoriteModifyActionEnum.Remove, obj.filterId);
                if (response != null && response.ApiSuccess)
                {
                    DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.deleteFavoriteStrategyStockPicking, obj.filterId);
                    RefreshViewData();
                }
            });
        }

        /// <summary>
        /// position must be a valid index into Tabs. OnNavigatedTo range-checks it, and the tab
        /// command passes an index found in Tabs.
        /// </summary>
        void SetPosition(int position)
        {
            Tabs[position].Activate();
            Position = position;
            // 0 logs the module-tab event; any other position logs the strategy-tab event.
            DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(position == 0 ? DataFridgeEnum.favoriteModelStockPicking : DataFridgeEnum.favoriteStrategyStockPicking, "");
        }

        /// <summary>
        /// The favourite modules come with Request_12; the favourite strategies are those marked
        /// IsFavorite among every module's strategies (Request_13), each listed once.
        /// </summary>
        async void RefreshViewData()
        {
            try
            {
                await ShowLoading();
                // One call returns both favouriteList, shown as is, and dataList, the modules
                // whose strategies are scanned below.
                var modules = await ApiCentre.GetInstance().Request_12();
                // The module list is set before the strategy requests run, so an exception later
                // leaves new modules beside the previous strategies.
                FavoriteModuleList = modules.favoriteList.ToObservableCollection();

                var strategies = new List<IC_O_13RData>();
                foreach (var module in modules.dataList)
                {
                    // Requests run one after another per module, so the wait grows with the number
                    // of modules.
                    var response = await ApiCentre.GetInstance().Request_13(module.moduleId);
                    // Only result "0" counts; a module with any other result adds nothing.
                    if (response != null && response.result == "0")
                    {
                        // A strategy whose filterId was already collected from an earlier module
                        // is not added again.
                        strategies.AddRange(response.dataList.Where(f => f.IsFavorite && strategies.All(s => s.filterId != f.filterId)));
                    }
                }
                FavoriteStrategyList = strategies.ToObservableCollection();
            }
            catch (Exception)
            {
            }
            // Runs after both the normal path and a caught exception.
            await HideLoading();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // 0 from the module list, 1 from a module or a strategy result.
            if (parameters.ContainsKey("Position") && parameters["Position"] is int position && position >= 0 && position < Tabs.Count)
            {
                SetPosition(position);
            }
        }
    }
}
