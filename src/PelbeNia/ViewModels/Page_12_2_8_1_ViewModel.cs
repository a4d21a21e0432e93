/*
 * Shows one stock passed in from the strategy list page, together with a list of strategy names,
 * and lets the user flip between two layouts. OnNavigatingTo takes the IC_O_04R_Setup under
 * "StockData", stores it in StockData, and then fills StrategyList with five fixed strings.
 * Without that parameter, or with a value of another type, StockData keeps its empty new instance
 * and StrategyList stays empty. Each call of ViewTypeCommand inverts ViewType.
 */
using PelbeNia.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace PelbeNia.ViewModels
{
    public class Page_12_2_8_1_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        #region porperties
        /// <summary>
        /// Starts as an empty instance, so bindings to its members have an object before navigation
        /// supplies one.
        /// </summary>
        IC_O_04R_Setup _StockData = new IC_O_04R_Setup();
        /// <summary>
        /// 個股資料
        /// </summary>
        /// <value>The stock data.</value>
        public IC_O_04R_Setup StockData
        {
            get { return _StockData; }
            set { SetProperty(ref _StockData, value); }
        }

        ObservableCollection<string> _StrategyList = new ObservableCollection<string>();
        /// <summary>
        /// 個股攻略
        /// </summary>
        /// <value>個股攻略頁面</value>
        public ObservableCollection<string> StrategyList
        {
            get { return _StrategyList; }
            set { SetProperty(ref _StrategyList, value); }
        }

        /// <summary>
        /// Starts false, so the first tap on ViewTypeCommand sets it to true.
        /// </summary>
        bool _ViewType;
        public bool ViewType
        {
            get { return _ViewType; }
            set { SetProperty(ref _ViewType, value); }
        }

        public ICommand ViewTypeCommand { get; set; }
        public ICommand StockCommand { get; set; }
        public ICommand StockInfoCommand { get; set; }
        public ICommand StockOrderCommand { get; set; }
        public ICommand AddStockCommand { get; set; }
        #endregion
        #region Constructor
        public Page_12_2_8_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "觸發個股清單";
            AppearingCommand = new DelegateCommand(() =>
            {
            });
            // Leaves StockData and StrategyList as they are before going back, unlike the list
            // page, which empties its list first.
            BackCommand = new DelegateCommand(async () =>
            {
                await GoBack();
            });
            ViewTypeCommand = new DelegateCommand(() =>
            {
                try
                {
                    ViewType = !ViewType;
                }
                catch (Exception)
                {
                }
            });
            StockCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
            StockInfoCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
            StockOrderCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
            AddStockCommand = new DelegateCommand<object>((obj) =>
            {
                try
                {
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// NavigatingAware
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("StockData"))
            {
                // The as-cast yields null for any other type, and the null check then skips the
                // whole update.
                var stockData = parameters["StockData"] as IC_O_04R_Setup;
                if (stockData != null)
                {
                    this.StockData = stockData;
                    // The strategy list is set only together with a stock, and always as the same
                    // five entries in this order.
                    StrategyList = new ObservableCollection<string>()
                    {
                        "百齡果","敏迪","台通","股癌","沒有視網膜"
                    };
                }
            }
        }
        #endregion
    }
}
