/*
 * Shows and edits the strategy conditions held in DataCentre.StrategyStockConditions, the shared
 * store that Page_7_1_4 also fills. ShowConditions reads the store into five category collections;
 * the constructor calls it, and OnNavigatedTo calls it again after taking the name and, for a
 * saved strategy, loading it with Request20. Ticking and unticking write straight back to the
 * store by category key. Condition boxes change the option's defaultValues in place. Saving checks
 * the name, then that at least one condition exists, then sends Request23. Rechoosing and viewing
 * results pass the name and MemberStrategyId on to the next page.
 */
using PelbeNia.Support;
using PelbeNia.Toolbox.Interface;
using PelbeNia.Views;
using PRISALIN.Support;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace PelbeNia.ViewModels
{
    /// <summary>
    /// 儲存策略: names the strategy and shows the conditions chosen in
    /// DataCentre.StrategyStockConditions by category (基本, 籌碼, 技術, 市場, 財務).
    /// </summary>
    public class Page_7_1_2_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        public string StrategyName { get => _strategyName; set => SetProperty(ref _strategyName, value); }
        /// <summary>
        /// Computed once from _checkBoxWidth when the view model is created; later page size
        /// changes do not update it.
        /// </summary>
        public double CheckBoxWidth { get => _checkBoxWidth; set => SetProperty(ref _checkBoxWidth, value); }

        /// <summary>
        /// Set by ShowConditions from whether each category has any condition.
        /// </summary>
        public bool BasicVisible { get => _basicVisible; set => SetProperty(ref _basicVisible, value); }
        public bool ChipVisible { get => _chipVisible; set => SetProperty(ref _chipVisible, value); }
        public bool TechVisible { get => _techVisible; set => SetProperty(ref _techVisible, value); }
        public bool MarketVisible { get => _marketVisible; set => SetProperty(ref _marketVisible, value); }
        public bool FinanceVisible { get => _financeVisible; set => SetProperty(ref _financeVisible, value); }

        /// <summary>
        /// Rebuilt by ShowConditions. CheckBoxBasicCommand finds the category key by looking up
        /// which of these collections holds the tapped option.
        /// </summary>
        public ObservableCollection<CheckBoxOptionObject> Basics { get => _basics; set => SetProperty(ref _basics, value); }
        public ObservableCollection<CheckBoxOptionObject> Chips { get => _chips; set => SetProperty(ref _chips, value); }
        public ObservableCollection<CheckBoxOptionObject> Techs { get => _techs; set => SetProperty(ref _techs, value); }
        public ObservableCollection<CheckBoxOptionObject> Market { get => _market; set => SetProperty(ref _market, value); }
        public ObservableCollection<CheckBoxOptionObject> Finance { get => _finance; set => SetProperty(ref _finance, value); }

        public ICommand CheckBoxBasicCommand { get; private set; }
        public ICommand ConditionBasicCommand { get; private set; }
        public ICommand RechooseCommand { get; private set; }
        public ICommand SaveStrategyCommand { get; private set; }
        public ICommand ResultCommand { get; private set; }

        /// <summary> 編輯既有策略時的 id，新策略為空字串 </summary>
        protected string MemberStrategyId = "";

        private string _strategyName = "";
        /// <summary>
        /// Page width minus two fontSizeMicro margins, as on Page_7_2_3.
        /// </summary>
        private double _checkBoxWidth = Application.Current.MainPage.Width - (double)Application.Current.Resources["fontSizeMicro"] * 2;
        private bool _basicVisible, _chipVisible, _techVisible, _marketVisible, _financeVisible;
        private ObservableCollection<CheckBoxOptionObject> _basics, _chips, _techs, _market, _finance;

        public Page_7_1_2_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;
            Title = "策略選股";
            // Filling the lists here means the page shows the stored conditions even before
            // OnNavigatedTo runs.
            ShowConditions();

            // Unticking drops the condition from the strategy, ticking it again puts it back; the
            // key is the category (EStrategyType as a number) whose list shows it.
            CheckBoxBasicCommand = new DelegateCommand<object>(obj =>
            {
                if (obj is OptionCheckBoxInfo info)
                {
                    // The index in this array is the key, so the array must stay in the order 基本,
                    // 籌碼, 技術, 市場, 財務 that ShowConditions uses. An option found in Techs, for
                    // example, gives key "2".
                    var key = new[] { Basics, Chips, Techs, Market, Finance }.ToList().FindIndex(c => c.Contains(info.OptionObject)).ToString();
                    // IsChecked is flipped first so the branch below follows the new state. The
                    // row stays listed after unticking until ShowConditions runs again.
                    info.IsChecked = !info.IsChecked;
                    if (info.IsChecked)
                        DataCentre.GetInstance().StrategyStockConditions.Add(key, info.OptionObject);
                    else
                        DataCentre.GetInstance().StrategyStockConditions.Delete(key, info.OptionObject);
                }
            });

            // The choices for the tapped box are one string separated by ';', as on Page_7_1_4.
            ConditionBasicCommand = new DelegateCommand<object>(async obj =>
            {
                if (obj is OptionCheckBoxInfo info)
                {
                    // LastestTappedBoxNo is set by OptionCheckBox before the command runs. For
                    // example, a box whose selectionValues entry is "A;B;C" offers the three
                    // choices A, B and C.
                    var data = info.OptionObject.selectionValues[info.LastestTappedBoxNo].Split(';');
                    string action = await ShowOptionDialog("請選擇條件", data);
                    // A null answer or the 取消 button leaves both the label and the value
                    // unchanged.
                    if (action != null && action != "取消")
                    {
                        // Both the label on screen and defaultValues are updated, so the view
                        // needs no rebuild and saving uses the new value.
                        info.CurrentLabel.Text = action;
                        info.OptionObject.defaultValues[info.LastestTappedBoxNo] = action;
                    }
                }
            });

            // Page_7_1_4 keeps the chosen conditions and comes back here with is_new.
            RechooseCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters();
                parameters.Add("is_new", false);
                parameters.Add("strategy_name", StrategyName);
                parameters.Add("member_strategy_id", MemberStrategyId);
                await NavigationService.NavigateAsync("Page_7_1_4", parameters);
            });

            // The strategy is saved (Request23; a new one when MemberStrategyId is empty), then the
            // strategy list opens over the home page and reloads its strategies (has_new). A
            // refused save stays here.
            SaveStrategyCommand = new DelegateCommand(async () =>
            {
                // The checks run in this order, and the first one that fails shows its toast and
                // stops.
                if (string.IsNullOrWhiteSpace(StrategyName))
                {
                    DataCentre.GetInstance().Device.ToastMessage("請輸入策略名稱");
                }
                else if (DataCentre.GetInstance().StrategyStockConditions.Count() == 0)
                {
                    DataCentre.GetInstance().Device.ToastMessage("請選擇一個條件");
                }
                else if (await VerifyResponse(await ApiCentre.GetInstance().Request23(MemberStrategyId, StrategyName)))
                {
                    DependencyService.Get<IDataFridgeCentre>().HttpDataFridge(DataFridgeEnum.createStrategyStockPicking, StrategyName);
                    var parameters = new NavigationParameters();
                    parameters.Add("has_new", true);
                    // The leading '/' makes Prism replace the whole navigation stack with this
                    // path.
                    await NavigationService.NavigateAsync("/NavigationPage/Page_1_1_1/Page_7_2_1", parameters);
                }
            });

            // Opens the results for the current conditions without saving them first.
            ResultCommand = new DelegateCommand(async () =>
            {
                var parameters = new NavigationParameters();
                parameters.Add("show_entry", false);
                parameters.Add("strategy_name", StrategyName);
                parameters.Add("member_strategy_id", MemberStrategyId);
                await NavigationService.NavigateAsync("Page_7_1_3", parameters);
            });
        }

        /// <summary>
        /// Lists each category's chosen conditions; a category with none is hidden.
        /// </summary>
        protected void ShowConditions()
        {
            // The local function Of looks up a category by its EStrategyType number as a string,
            // the same key CheckBoxBasicCommand derives from the array index. A key with no values
            // gives an empty list.
            var conditions = DataCentre.GetInstance().StrategyStockConditions;
            ObservableCollection<CheckBoxOptionObject> Of(DataCentre.EStrategyType type) =>
                new ObservableCollection<CheckBoxOptionObject>(conditions.CountValue(((int)type).ToString()) > 0 ? conditions[((int)type).ToString()] : new List<CheckBoxOptionObject>());

            Basics = Of(DataCentre.EStrategyType.基本);
            Chips = Of(DataCentre.EStrategyType.籌碼);
            Techs = Of(DataCentre.EStrategyType.技術);
            Market = Of(DataCentre.EStrategyType.市場);
            Finance = Of(DataCentre.EStrategyType.財務);
            BasicVisible = Basics.Any();
            ChipVisible = Chips.Any();
            TechVisible = Techs.Any();
            MarketVisible = Market.Any();
            FinanceVisible = Finance.Any();
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// From Page_7_1_4 (is_new) the conditions are already in DataCentre; a saved strategy
        /// opened from the list (member_strategy_id, strategy_name) loads them with Request20.
        /// </summary>
        public virtual async void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("strategy_name"))
            {
                StrategyName = parameters["strategy_name"].ToString();
            }
            if (parameters.ContainsKey("member_strategy_id"))
            {
                MemberStrategyId = parameters["member_strategy_id"].ToString();
                await ShowLoading();
                await DataCentre.GetInstance().Request20(MemberStrategyId);
                await HideLoading();
            }
            ShowConditions();
        }
    }
}
