using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 雲端策略: the member's saved strategies (Request22), each run in the cloud (Request21). A
    /// strategy is listed under 多 when one of its conditions is for the long or both sides (bs "1"
    /// or "0"), and under 空 when one is for the short or both sides (bs "2" or "0").
    /// </summary>
    public class Page_13_1_2_ViewModel : Page_Base_ViewModel
    {
        /// <summary>
        /// EndYMD is the trading day the result runs to (the date of the 加權指數 quote), Match how
        /// many stocks it picks. The strategies are the member's saved ones, so all are collected.
        /// </summary>
        public class Page_13_1_2_Data
        {
            public string ID { get; set; }
            public string Name { get; set; }
            public string EndYMD { get; set; }
            public string Match { get; set; }
            public int Count { get; set; }
            public bool IsCollected => true;
            public bool IsLong { get; set; }
            public bool IsShort { get; set; }
        }

        List<Page_13_1_2_Data> _strategies = new List<Page_13_1_2_Data>();

        ObservableCollection<Page_13_1_2_Data> _StrategyList = new ObservableCollection<Page_13_1_2_Data>();
        public ObservableCollection<Page_13_1_2_Data> StrategyList
        {
            get { return _StrategyList; }
            set { SetProperty(ref _StrategyList, value); OnPropertyChanged(nameof(IsListEmpty)); }
        }

        public bool IsListEmpty => StrategyList.Count == 0;

        /// <summary>
        /// false shows the 多 tab, true the 空 tab.
        /// </summary>
        bool _ViewType;
        public bool ViewType
        {
            get { return _ViewType; }
            set { SetProperty(ref _ViewType, value); ShowList(); }
        }

        public ICommand ViewTypeCommand { get; private set; }

        public Page_13_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "雲端策略";

            AppearingCommand = new DelegateCommand(async () =>
            {
                await ShowLoading();
                await Load();
                await HideLoading();
                ShowList();
            });

            // Both tabs run this with the ViewType they select, as on Page_12_2_8.
            ViewTypeCommand = new DelegateCommand<object>(type => ViewType = (bool)type);
        }

        /// <summary>
        /// A page that lists only some of the strategies overrides this.
        /// </summary>
        protected virtual bool IsListed(Page_13_1_2_Data strategy) => true;

        private void ShowList()
        {
            StrategyList = new ObservableCollection<Page_13_1_2_Data>(_strategies.Where(s => (ViewType ? s.IsShort : s.IsLong) && IsListed(s)));
        }

        /// <summary>
        /// A strategy whose run does not answer is left out; the old list stays when the strategies
        /// themselves do not arrive.
        /// </summary>
        private async Task Load()
        {
            var response = await ApiCentre.GetInstance().Request22();
            if (response == null || !await VerifyResponse(response)) return;
            var quotes = await ApiCentre.GetInstance().Request33("TSE,1");
            var endYMD = DateTime.TryParseExact(quotes?.dataList.FirstOrDefault()?.Date, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day) ? day.ToString("yyyy/MM/dd") : "";

            var strategies = new List<Page_13_1_2_Data>();
            foreach (var data in response.dataList.OrderBy(d => d.sort))
            {
                var result = await ApiCentre.GetInstance().Request21(data.memberStrategyId);
                if (result == null) continue;
                var sides = result.strategyList.SelectMany(s => s.dataList).Select(f => f.bs).ToList();
                strategies.Add(new Page_13_1_2_Data
                {
                    ID = data.memberStrategyId,
                    Name = data.name,
                    EndYMD = endYMD,
                    Match = result.count + "則符合",
                    Count = result.IC_O_21R_ValueDatas.Count,
                    IsLong = sides.Contains("1") || sides.Contains("0"),
                    IsShort = sides.Contains("2") || sides.Contains("0"),
                });
            }
            _strategies = strategies;
        }
    }
}
