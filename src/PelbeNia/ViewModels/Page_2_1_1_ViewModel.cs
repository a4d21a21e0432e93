using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 台股指數: the 加權 and 櫃買 indexes as tabs. The chosen tab shows its quote (Request33) and
    /// one tile per period; the chosen tile's daily closes (Request36) feed the charts.
    /// </summary>
    public class Page_2_1_1_ViewModel : Page_Base_ViewModel, INavigatingAware
    {
        // Title and number of daily bars of each quote tile, in the order of DataFridgeEnum.
        static readonly (string title, int days)[] Periods = { ("當日", 1), ("一個月", 20), ("三個月", 60), ("六個月", 120), ("一年", 240) };

        // Null until the quote arrives; StockInfo needs "" rather than null meanwhile.
        IC_O_33R.IC_O_33RData _index;
        int _quoteOrgin;
        bool _isChartLoading;
        double _chartLineMaximum = double.NaN;
        double _chartLineMinimum = double.NaN;

        public List<StockIndexTab> Tabs { get; } = new List<StockIndexTab>
        {
            new StockIndexTab { Title = "加權指數", ID = "TSE" },
            new StockIndexTab { Title = "櫃買指數", ID = "OTC" },
        };

        public int TabIndex { get; private set; }

        public StockIndexTab Tab => Tabs[TabIndex];

        /// <summary>
        /// The chosen tile of the tab; choosing one redraws the charts.
        /// </summary>
        public int QuoteOrgin
        {
            get { return _quoteOrgin; }
            set
            {
                _quoteOrgin = value;
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge((DataFridgeEnum)((int)DataFridgeEnum.dailyTAIEX + TabIndex * Periods.Length + value), string.Empty);
                Refresh();
            }
        }

        public StockIndexView Quote => Tab.QuoteList.ElementAtOrDefault(QuoteOrgin);

        public string IndexTitle => _index?.Title ?? "";
        public string IndexValue => _index?.PIndex ?? "";
        public string IndexQuote => _index?.PriceDiffFormate ?? "";
        public string Volume => _index?.TVFormate ?? "";
        public string Highest => _index?.HFormate ?? "";
        public string Lowest => _index?.LFormate ?? "";
        public string StartPrice => _index?.OFormate ?? "";
        public string ETV => _index?.ETVFormat ?? "";
        public string UpdateTime => _index?.TFormated ?? "";
        public double IndexDiff => _index?.PriceDiff ?? 0;

        public List<StockIndexView.ChartPoint> ChartList => Quote?.ChartList;
        public double ChartLineMaximum => _chartLineMaximum;
        public double ChartLineMinimum => _chartLineMinimum;
        public double ChartLineInterval => (ChartLineMaximum - ChartLineMinimum) / 4;

        /// <summary>
        /// The touch chart also covers the volume row, half as high as the price row, so its range
        /// reaches half the price range further down.
        /// </summary>
        public double ChartTouchMinimum => ChartLineMinimum - (ChartLineMaximum - ChartLineMinimum) / 2;

        public string ChartEstimate => Quote?.ChartEstimate;

        public bool IsChartLoading
        {
            get { return _isChartLoading; }
            set { SetProperty(ref _isChartLoading, value); }
        }

        public ICommand TabCommand { get; private set; }

        public Page_2_1_1_ViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "台股指數";

            // The quotes and bars are loaded once; coming back to the page keeps them.
            AppearingCommand = new DelegateCommand(async () =>
            {
                if (Tab.QuoteList.Count > 0) return;
                IsChartLoading = true;
                await Load();
                IsChartLoading = false;
                ShowTab(TabIndex);
            });

            TabCommand = new DelegateCommand<object>((obj) => ShowTab(Tabs.IndexOf(obj as StockIndexTab)));
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("Position") && parameters["Position"] is int position && position >= 0 && position < Tabs.Count)
                TabIndex = position;
        }

        /// <summary>
        /// One bar more than the longest period is asked for, as the reference close of its first
        /// day. A tab whose quote or bars do not arrive keeps no tiles.
        /// </summary>
        private async Task Load()
        {
            var quotes = await ApiCentre.GetInstance().Request33("TSE,1;OTC,1");
            if (quotes == null || !await VerifyResponse(quotes)) return;

            foreach (var tab in Tabs)
            {
                var index = quotes.dataList.FirstOrDefault(f => f.ID == tab.ID);
                var bars = await ApiCentre.GetInstance().Request36(tab.ID, "TW", "8", (Periods.Last().days + 1).ToString());
                if (index == null || bars == null || !await VerifyResponse(bars) || bars.dataList.Count < 2) continue;

                tab.Tag = index;
                tab.QuoteList = Periods.Select(p => new StockIndexView(p.title, bars.dataList.Skip(Math.Max(0, bars.dataList.Count - p.days - 1)), "預估量 " + index.ETVFormat)).ToList();
                tab.QuoteList.ForEach(q => q.PropertyChanged += (s, e) => OnPropertyChanged(nameof(ChartEstimate)));
            }
        }

        private void ShowTab(int position)
        {
            if (position < 0) return;
            TabIndex = position;
            Tab.Activate();
            _index = Tab.Tag as IC_O_33R.IC_O_33RData;
            QuoteOrgin = 0;
        }

        /// <summary>
        /// The price axis spans the tile's closes and reference close with a tenth of their range
        /// free above and below; then every binding of the page is read again.
        /// </summary>
        private void Refresh()
        {
            var prices = ChartList?.SelectMany(p => new[] { p.Price, p.PriceRef }).ToList();
            var margin = prices == null ? 0 : (prices.Max() - prices.Min()) / 10;
            _chartLineMaximum = prices == null ? double.NaN : prices.Max() + margin;
            _chartLineMinimum = prices == null ? double.NaN : prices.Min() - margin;
            OnPropertyChanged(string.Empty);
        }
    }
}
