/*
 * Drives a stock detail page with six tabs, each backed by a sub view model held in _subPages
 * under its tab position. Navigation must come first: OnNavigatingTo stores StockId, builds the
 * tab strip and colors the watchlist button, and the first Appearing then runs commandOnInit,
 * which uses that StockId to load the tab view models in sequence. While the page stays current, a
 * timer refetches the quote into StockData and passes it on to the K-line chart. PositionCommand
 * switches tabs by moving the Active flag from _activePage to the chosen view model and starting
 * that tab's loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public partial class Page_3_3_1_ViewModel : Page_Base_ViewModel, INavigationAware
    {
        #region Properties

        #region VM

        private View_3_3_1_1_ViewModel _viewModel_3_3_1_1;

        private View_3_3_1_2_ViewModel _viewModel_3_3_1_2;

        private View_3_3_1_3_ViewModel _viewModel_3_3_1_3;

        private View_3_3_1_4_ViewModel _viewModel_3_3_1_4;

        private View_3_3_1_5_ViewModel _viewModel_3_3_1_5;

        private View_3_3_1_6_ViewModel _viewModel_3_3_1_6;

        private View_3_3_1_7_ViewModel _viewModel_3_3_1_7;

        private View_3_3_1_8_ViewModel _viewModel_3_3_1_8;

        /// <summary>
        /// Setters go through SetProperty, so bindings follow a replaced instance.
        /// </summary>
        public View_3_3_1_1_ViewModel ViewModel_3_3_1_1
        {
            get => _viewModel_3_3_1_1;
            set => SetProperty(ref _viewModel_3_3_1_1, value);
        }

        public View_3_3_1_2_ViewModel ViewModel_3_3_1_2
        {
            get => _viewModel_3_3_1_2;
            set => SetProperty(ref _viewModel_3_3_1_2, value);
        }

        public View_3_3_1_3_ViewModel ViewModel_3_3_1_3
        {
            get => _viewModel_3_3_1_3;
            set => SetProperty(ref _viewModel_3_3_1_3, value);
        }

        public View_3_3_1_4_ViewModel ViewModel_3_3_1_4
        {
            get => _viewModel_3_3_1_4;
            set => SetProperty(ref _viewModel_3_3_1_4, value);
        }

        public View_3_3_1_5_ViewModel ViewModel_3_3_1_5
        {
            get => _viewModel_3_3_1_5;
            set => SetProperty(ref _viewModel_3_3_1_5, value);
        }

        public View_3_3_1_6_ViewModel ViewModel_3_3_1_6
        {
            get => _viewModel_3_3_1_6;
            set => SetProperty(ref _viewModel_3_3_1_6, value);
        }

        public View_3_3_1_7_ViewModel ViewModel_3_3_1_7
        {
            get => _viewModel_3_3_1_7;
            set => SetProperty(ref _viewModel_3_3_1_7, value);
        }

        public View_3_3_1_8_ViewModel ViewModel_3_3_1_8
        {
            get => _viewModel_3_3_1_8;
            set => SetProperty(ref _viewModel_3_3_1_8, value);
        }

        #endregion

        #endregion

        /// <summary>
        /// Index of the selected top tab, 0 to 5. PollingStockInfo also reads it to decide whether
        /// the K-line chart gets the polled quote.
        /// </summary>
        private int _position;

        /// <summary>
        /// True when StockId appears in any group of the user's custom stock list. It is computed
        /// once, in commandOnInit.
        /// </summary>
        private bool _IsCustomStock;

        /// <summary>
        /// Set in OnNavigatingTo from the Request04 reply, together with CustomBorderColor.
        /// </summary>
        private Xamarin.Forms.Color _CustomFillColor;

        private Xamarin.Forms.Color _CustomBorderColor;

        /// <summary>
        /// First record of the latest verified Request33 reply. It is overwritten on every poll.
        /// </summary>
        private IC_O_33R.IC_O_33RData _stockData;

        private ObservableCollection<TabObject> _tabs;
        /// <summary>
        /// Keys are tab positions 0 to 5 and follow the order of Tabs, and commandPosition indexes
        /// it directly.
        /// </summary>
        private Dictionary<int, View_3_3_1_0_Base_ViewModel> _subPages;
        /// <summary>
        /// The sub view model whose Active flag is currently true. It stays null until
        /// commandOnInit finishes or a tab is chosen.
        /// </summary>
        private View_3_3_1_0_Base_ViewModel _activePage { get; set; }

        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        public bool IsCustomStock
        {
            get => _IsCustomStock;
            set => SetProperty(ref _IsCustomStock, value);
        }

        public IC_O_33R.IC_O_33RData StockData
        {
            get => _stockData;
            set => SetProperty(ref _stockData, value);
        }

        public ObservableCollection<TabObject> Tabs
        {
            get => _tabs;
            set => SetProperty(ref _tabs, value);
        }

        /// <summary>
        /// Set only from the "stockId" navigation parameter. It is a plain property that raises no
        /// change notification.
        /// </summary>
        public string StockId { get; set; } 

        public Xamarin.Forms.Color CustomFillColor
        {
            get => _CustomFillColor;
            set => SetProperty(ref _CustomFillColor, value);
        }

        public Xamarin.Forms.Color CustomBorderColor
        {
            get => _CustomBorderColor;
            set => SetProperty(ref _CustomBorderColor, value);
        }

        #region ICommand

        /// <summary>
        /// Takes the tab index as a boxed int; commandPosition ignores a parameter of any other
        /// type.
        /// </summary>
        public ICommand PositionCommand { private set; get; }

        #endregion

        public Page_3_3_1_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            // The tab views share this page's navigation, dialog and dependency services.
            ViewModel_3_3_1_1 = new View_3_3_1_1_ViewModel(NavigationService, PageDialogService, DependencyService);
            ViewModel_3_3_1_2 = new View_3_3_1_2_ViewModel(NavigationService, PageDialogService, DependencyService);
            ViewModel_3_3_1_3 = new View_3_3_1_3_ViewModel(NavigationService, PageDialogService, DependencyService);
            ViewModel_3_3_1_4 = new View_3_3_1_4_ViewModel(NavigationService, PageDialogService, DependencyService);
            ViewModel_3_3_1_6 = new View_3_3_1_6_ViewModel(NavigationService, PageDialogService, DependencyService);
            ViewModel_3_3_1_8 = new View_3_3_1_8_ViewModel(NavigationService, PageDialogService, DependencyService);

            // Tab position to view model: Ｋ線, 績效, 資券, 法人, 季報/年報, 基本.
            _subPages = new Dictionary<int, View_3_3_1_0_Base_ViewModel>
            {
                { 0, ViewModel_3_3_1_1 },
                { 1, ViewModel_3_3_1_4 },
                { 2, ViewModel_3_3_1_3 },
                { 3, ViewModel_3_3_1_2 },
                { 4, ViewModel_3_3_1_8 },
                { 5, ViewModel_3_3_1_6 },
            };

            PositionCommand = new DelegateCommand<object>(commandPosition);

            // The first appearance loads the tabs; every appearance then polls the quote every 10
            // seconds until the page is no longer current.
            AppearingCommand = new DelegateCommand(() =>
            {
                if (!Loaded)
                {
                    Loaded = true;
                    commandOnInit();
                }
                Device.StartTimer(TimeSpan.FromSeconds(10), commandOnAppearing);
            });
        }

        #region INavigationAware

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {

            // Without a "stockId" key, StockId keeps its previous value, and both the IsETF checks
            // below and every later request use it.
            if (parameters.ContainsKey("stockId"))
            {
                StockId = parameters["stockId"].ToString();
                
                // Not awaited. Tabs below are built at once, and the watchlist colors arrive later
                // through property change, on the main thread.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The stock is matched against the stock field of each Request04 setup entry.
                    // A match gives a dark red fill and border; otherwise the fill uses the main
                    // color and the border is white.
                    if ((await ApiCentre.GetInstance().Request04()).IC_O_04R_SetupDatum.Any(a => a.stock == StockId))
                    {
                        CustomFillColor = GetStaticResourceColor("colorDarkRed");
                        CustomBorderColor = GetStaticResourceColor("colorDarkRed");
                    }
                    else
                    {
                        CustomFillColor = GetStaticResourceColor("colorMain");
                        CustomBorderColor = Xamarin.Forms.Color.White;
                    }
                });
            }


            // Positions 1 and 4 are built with WidthVisible false for an ETF code. The positions,
            // and with them the _subPages keys, stay the same.
            Tabs = new ObservableCollection<TabObject>
            {
                new TabObject { Title = "Ｋ線" },
                new TabObject { Title = "績效" , WidthVisible = !StockId.IsETF() },
                new TabObject { Title = "資券" },
                new TabObject { Title = "法人" } ,
                new TabObject { Title = "季報/年報"  ,WidthVisible = !StockId.IsETF()},
                new TabObject { Title = "基本" },
            };
            // Only recolors the titles. It sets neither Position nor _activePage, so the first tab
            // is highlighted but not yet activated.
            SetActiveTab(0);
        }

        /// <summary>
        /// Colors the title whose IndexOf equals position white and every other title gray, so a
        /// position outside 0 to 5 leaves all titles gray. It returns false if anything throws, for
        /// example when Tabs is null. It contains no await, so it finishes before its task is
        /// returned.
        /// </summary>
        public async Task<bool> SetActiveTab(int position)
        {
            try
            {
                foreach (var tab in Tabs)
                {
                    if (Tabs.IndexOf(tab) == position)
                    {
                        tab.TitleColor = Color.White;
                    }
                    else
                    {
                        tab.TitleColor = Color.Gray;
                    }
                }

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
            // Every caller passes the stock's code and name as the title.
            if (parameters.ContainsKey("title"))
            {
                // With ?., a null value sets Title to null instead of throwing.
                Title = parameters["title"]?.ToString();
            }
        }
        #endregion

        /// <summary>
        /// Fetches the quote only to refresh StockData; the reply is discarded.
        /// </summary>
        private async void UpdateStockInfo()
        {
            await Request33(StockId.GetStockFullCodeByCode(),false);
        }

        /// <summary>
        /// Runs on each timer tick. The record whose ID equals StockId is forwarded only while tab
        /// 0 is selected; if none matches, UpdateDayKChart receives null and its catch leaves
        /// DayKJson unchanged.
        /// </summary>
        private async void PollingStockInfo()
        {
            var stock33R = await Request33(StockId.GetStockFullCodeByCode(),false);
            if (Position == 0 && stock33R != null)
            {
                ViewModel_3_3_1_1.UpdateDayKChart(stock33R.dataList.FirstOrDefault(f => f.ID == StockId));
            }
        }

        /// <summary>
        /// Verifies the reply through VerifyResponse, stores its first record in StockData and
        /// returns it. On failed verification it returns null and StockData keeps its old value.
        /// </summary>
        private async Task<IC_O_33R> Request33(string stockId, bool IsPolling = false)
        {
            IC_O_33R response = await ApiCentre.GetInstance().Request33(stockId);
            if (await VerifyResponse(response, true))
            {
                StockData = response.dataList.FirstOrDefault();
                return response;
            }

            return null;
        }

        /// <summary>
        /// Device.StartTimer calls this again after each true return. The first tick after the page
        /// stops being current returns false, which ends that timer.
        /// </summary>
        private bool commandOnAppearing()
        {
            if (IsCurrentPage)
            {
                PollingStockInfo();
                return true;
            }

            return false;
        }

        /// <summary>
        /// UpdateStockInfo and Init are async void and are not awaited, so the quote and the K-line
        /// loads run alongside the awaited chain. The tabs at positions 1, 3 and 2 then load in
        /// that order. The reply of Request49 is not kept here.
        /// </summary>
        private async void commandOnInit()
        {
            

            IsCustomStock = DataCentre.GetInstance().UserCustomStock.groupList.Any(a => a.stockList.Any(aa => aa.stock == StockId));
            
            
            UpdateStockInfo();

            ViewModel_3_3_1_1.Init(StockId);

            await ViewModel_3_3_1_4.Request10(StockId, "M");

            await ViewModel_3_3_1_2.Request08(StockId);

            await ViewModel_3_3_1_3.Request09(StockId, "D");

            await ApiCentre.GetInstance().Request49(StockId);
            // Set only after all four requests finish, and only when no tab was chosen meanwhile.
            // Until then commandPosition sees a null _activePage and skips deactivation.
            if (_activePage == null)
                _activePage = _subPages[0];
        }

        /// <summary>
        /// pos must be a key of _subPages (0 to 5). Any other int makes the indexer throw inside
        /// this async void method.
        /// </summary>
        private async void commandPosition(object obj)
        {
            if (obj is int)
            {
                int pos = (int)obj;
                Position = pos;
                await SetActiveTab(pos);

                // The previously chosen view model is switched off before the new one is switched
                // on. Picking the same tab again deactivates and then reactivates it.
                if (this._activePage != null)
                {
                    this._activePage.Active = false;
                }

                this._activePage = this._subPages[pos];
                this._activePage.Active = true;

                // Only the K-line view model gets IsCurrent and the Appeared/DisAppeared events.
                // Every position other than 0 counts as leaving it, including repeated taps on
                // other tabs.
                switch(pos)
                {
                    case 0:
                        this.ViewModel_3_3_1_1.IsCurrent = true;
                        this.ViewModel_3_3_1_1.OnAppeared(null);
                        break;
                    default:
                        this.ViewModel_3_3_1_1.IsCurrent = false;
                        this.ViewModel_3_3_1_1.OnDisAppeared(null);
                        break;
                }

                // Positions 1 to 3 were loaded in commandOnInit, so they only call ShowLoad, which
                // does nothing once that tab has reached LOADED. Positions 4 and 5 request their
                // data on every selection. Each case then passes the tab's DataFridgeEnum value
                // and StockId to HttpDataFridge.
                switch (pos)
                {
                    case 1:
                        await ViewModel_3_3_1_4.ShowLoad();
                        DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDPerformanceInfo, StockId);
                        break;
                    case 2:
                        await ViewModel_3_3_1_3.ShowLoad();
                        DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDCouponInfo, StockId);
                        break;
                    case 3:
                        await ViewModel_3_3_1_2.ShowLoad();
                        DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDLegalInfo, StockId);
                        break;
                    case 4:
                        await ViewModel_3_3_1_8.Request11(StockId, "Q");
                        DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDFinancialInfo, StockId);
                        break;
                    case 5:
                        await ViewModel_3_3_1_6.Request07(StockId);
                        DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDBasicInfo, StockId);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
