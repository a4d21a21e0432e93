using PelbeNia.Models;
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 策略結果預覽: the chosen conditions and the stocks the strategy picks (Request21: a saved
    /// strategy's by its id, a new one's by its conditions). With show_entry the strategy can be
    /// named and saved here.
    /// </summary>
    public class Page_7_1_3_ViewModel : Page_7_1_2_ViewModel
    {
        public bool ShowEntry { get => _showEntry; set => SetProperty(ref _showEntry, value); }
        public string Match { get => _match; set => SetProperty(ref _match, value); }
        public ObservableCollection<IC_O_21R_ValueData> StockList { get => _stockList; set => SetProperty(ref _stockList, value); }

        public ICommand GridTappedCommand { get; private set; }

        private bool _showEntry;
        private string _match = "";
        private ObservableCollection<IC_O_21R_ValueData> _stockList = new ObservableCollection<IC_O_21R_ValueData>();

        public Page_7_1_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
            : base(navigationService, pageDialogService, dependencyService)
        {
            GridTappedCommand = new DelegateCommand<IC_O_21R_ValueData>(async item =>
            {
                var parameters = new NavigationParameters();
                parameters.Add("title", item.股名);
                parameters.Add("stockId", item.stockId);
                await NavigationService.NavigateAsync("Page_3_3_1", parameters);
            });
        }

        /// <summary>
        /// Shows the conditions in DataCentre as they are now and the stocks picked.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("show_entry"))
            {
                ShowEntry = (bool)parameters["show_entry"];
                DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.previewStockPickingResult, "");
            }
            if (parameters.ContainsKey("strategy_name"))
            {
                StrategyName = parameters["strategy_name"].ToString();
            }
            ShowConditions();

            if (parameters.ContainsKey("member_strategy_id"))
            {
                MemberStrategyId = parameters["member_strategy_id"].ToString();
            }
            await ShowLoading();
            var response = await ApiCentre.GetInstance().Request21(MemberStrategyId);
            if (response != null && await VerifyResponse(response, true))
            {
                // A count of 12 shows "12則符合", as on Page_7_2_3.
                Match = response.count + "則符合";
                StockList = new ObservableCollection<IC_O_21R_ValueData>(response.IC_O_21R_ValueDatas);
            }
            await HideLoading();
        }
    }
}
