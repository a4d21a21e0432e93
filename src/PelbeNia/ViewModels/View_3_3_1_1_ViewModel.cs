/*
 * Supplies the K-line tab's chart data for one stock. Init stores the stock code, loads the day,
 * week and month candle lists, renders the day list into ChartJson and appends the latest quote as
 * DayKJson. Each JSON string is set before its event fires, so a handler reads the new value.
 * Changing the inner Position (0 day, 1 week, 2 month) re-renders the matching cached list through
 * the PropertyChanged handler, and only the day view also refetches the quote. The page sets
 * IsCurrent and raises Appeared or DisAppeared as its tab 0 is entered or left.
 */
using PelbeNia.Models;
using PRISALIN.Support;
using PRISALIN.Support.Extensions;
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    public class View_3_3_1_1_ViewModel : View_3_3_1_0_Base_ViewModel
    {
        #region Event

        /// <summary>
        /// Raised by UpdateDayKChart right after DayKJson is rewritten.
        /// </summary>
        public event EventHandler DayKRefreshed;
        protected void OnDayKRefreshed(EventArgs e)
        {
            if (DayKRefreshed != null)
            {
                DayKRefreshed(this, e);
            }
        }

        /// <summary>
        /// Raised by RefreshChart right after ChartJson is rewritten. It is not raised when
        /// serialization throws.
        /// </summary>
        public event EventHandler ChartRefreshed;
        protected void OnChartRefreshed(EventArgs e)
        {
            if (ChartRefreshed != null)
            {
                ChartRefreshed(this, e);
            }
        }

        public event EventHandler Appeared;
        /// <summary>
        /// Raised by the page when tab 0 is selected, with null arguments; OnDisAppeared is raised
        /// when any other tab is selected.
        /// </summary>
        public void OnAppeared(EventArgs e)
        {
            if (Appeared != null)
            {
                Appeared(this, e);
            }
        }

        public event EventHandler DisAppeared;

        public void OnDisAppeared(EventArgs e)
        {
            if (DisAppeared != null)
            {
                DisAppeared(this, e);
            }
        }
        #endregion

        /// <summary>
        /// The page sets it to true while tab 0 is selected and to false otherwise.
        /// </summary>
        public bool IsCurrent { get; set; } = false;

        private ObservableCollection<string> _tabs;

        public ObservableCollection<string> Tabs
        {
            get => _tabs;
            set => SetProperty(ref _tabs, value);
        }

        /// <summary>
        /// Inner sub-tab index matching Tabs: 0 day, 1 week, 2 month. UpdateDayKChart acts only at
        /// 0.
        /// </summary>
        private int _position;

        public int Position
        {
            get => _position;
            set => SetProperty(ref _position, value);
        }

        

        /// <summary>
        /// Empty until Init or Request36 assigns the stock code.
        /// </summary>
        private string _stock { get; set; } = "";
        /// <summary>
        /// Each list is replaced wholesale by a successful Request36 for its cycle. Until then it
        /// is empty and renders a chart with no rows.
        /// </summary>
        private List<IC_O_36R.IC_O_36RData> DayKList { get; set; } = new List<IC_O_36R.IC_O_36RData>();
        private List<IC_O_36R.IC_O_36RData> WeekKList { get; set; } = new List<IC_O_36R.IC_O_36RData>();
        private List<IC_O_36R.IC_O_36RData> MonthKList { get; set; } = new List<IC_O_36R.IC_O_36RData>();
        #region Chart

        /// <summary>
        /// Both builders share one column layout: date, open, high, low, close, an empty slot,
        /// volume, then empty padding. A change to one layout must be mirrored in the other.
        /// </summary>
        public string ChartJson { get; set; } = string.Empty;

        public string DayKJson { get; set; } = string.Empty;

        #endregion

        public ICommand TabCommand { private set; get; }

        public View_3_3_1_1_ViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            this.NavigationService = navigationService;
            this.PageDialogService = pageDialogService;
            this.DependencyService = dependencyService;

            Tabs = new ObservableCollection<string> { "日Ｋ線", "週Ｋ線", "月Ｋ線" };

            // Reacts to its own Position change. The async lambda is not awaited by the raiser, so
            // the quote fetch in case 0 completes after the setter returns.
            this.PropertyChanged += async (s, e) =>
            {
                if (e.PropertyName == "Position")
                {
                    switch (this.Position)
                    {
                        case 0:
                            RefreshChart(DayKList);
                            

                            // After the cached day list is redrawn, a fresh quote adds the current
                            // day's candle through UpdateDayKChart.
                            IC_O_33R CustomizeStockSimple = await Request33(_stock.GetStockFullCodeByCode());
                            if (CustomizeStockSimple != null)
                            {
                                UpdateDayKChart(CustomizeStockSimple.dataList.FirstOrDefault(f => f.ID == _stock));
                            }

                            DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDDailyKLine, _stock);

                            break;
                        case 1:
                            RefreshChart(WeekKList);
                            DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDWeeklyKLine, _stock);

                            break;
                        case 2:
                            RefreshChart(MonthKList);

                            DependencyService.Get<PelbeNia.Toolbox.Interface.IDataFridgeCentre>().HttpDataFridge(Support.DataFridgeEnum.stockIDMonthlyKLine, _stock);

                            break;
                        default:

                            break;
                    };
                }
            };
        }

        /// <summary>
        /// The three Request36 calls are awaited one after another, so DayKList is filled before
        /// RefreshChart runs. Cycles "8", "9" and "10" each ask for "80" records. The page calls
        /// this without awaiting it.
        /// </summary>
        public async void Init(string stockId)
        {
            this._stock = stockId;
            await ShowLoading();
            await Request36(_stock, "8", "80", "TW");
            await Request36(_stock, "9", "80", "TW");
            await Request36(_stock, "10", "80", "TW");
            RefreshChart(DayKList);

            IC_O_33R CustomizeStockSimple = await Request33(_stock.GetStockFullCodeByCode(), false);
            if (CustomizeStockSimple != null)
            {
                UpdateDayKChart(CustomizeStockSimple.dataList.FirstOrDefault(f => f.ID == _stock));
            }


            await HideLoading();
        }

        /// <summary>
        /// Projects each record into one row; Select is lazy, so the rows are built while
        /// SerializeObject enumerates them. A null list makes it return false without raising
        /// ChartRefreshed.
        /// </summary>
        public bool RefreshChart(List<IC_O_36R.IC_O_36RData> chartdata)
        {
            try
            {
                IEnumerable<IEnumerable<string>> DataArry;

                DataArry = (chartdata.Select(s => 
                new List<string> { s.D, s.O, s.H, s.L, s.C, string.Empty, s.V, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty } 
                ));

                this.ChartJson = JsonConvert.SerializeObject(new { data = DataArry });

                OnChartRefreshed(null);

                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Acts only while the day sub-tab is shown. It wraps the single row in an outer list so
        /// DayKJson has the same data array shape as ChartJson. It uses the formatted fields and
        /// TV. A null record throws inside the try, and the catch leaves DayKJson unchanged and
        /// raises no event.
        /// </summary>
        public void UpdateDayKChart(IC_O_33R.IC_O_33RData data)
        {
            
            try
            {
                if (Position == 0)
                {
                    List<string> DataArry = new List<string> { data.Date, data.OFormate, data.HFormate, data.LFormate, data.PFormate, string.Empty, data.TV, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };

                    this.DayKJson = JsonConvert.SerializeObject(new { data = new List<List<string>> { DataArry } });

                    OnDayKRefreshed(null);
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Also overwrites _stock. Note the order passed to ApiCentre is stock, exchange, cycle,
        /// count, not this method's order. The cycle code chooses the target list ("8" day, "9"
        /// week, "10" month); any other code still returns true after verification but stores
        /// nothing.
        /// </summary>
        private async Task<bool> Request36(string stock, string cycle = "8", string count = "80", string exchange = "TW")
        {
            this._stock = stock;
            IC_O_36R response = await ApiCentre.GetInstance().Request36(stock, exchange, cycle, count);

            if (await VerifyResponse(response, true))
            {
                switch (cycle)
                {
                    case "8":
                        DayKList = response.dataList;
                        break;
                    case "9":
                        WeekKList = response.dataList;
                        break;
                    case "10":
                        MonthKList = response.dataList;
                        break;
                    default:
                        break;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike the page's Request33, it does not touch StockData. It returns null when
        /// VerifyResponse rejects the reply.
        /// </summary>
        private async Task<IC_O_33R> Request33(string stockId, bool IsPolling = false)
        {
            IC_O_33R response = await ApiCentre.GetInstance().Request33(stockId);
            if (await VerifyResponse(response, true))
            {
                return response;
            }

            return null;

        }
    }
}
