/*
 * Shows one saved strategy read-only: its name, its match count, its conditions grouped into five
 * categories and the stocks it matches. When the page is reached with member_strategy_id,
 * OnNavigatedTo shows loading, calls Request21 to fill the name, count, condition groups and stock
 * list, then awaits DataCentre's Request20 for the same id. RefreshStrategy then replaces each
 * group for which DataCentre's StrategyStockConditions has entries. Each group has a visibility
 * flag that starts false and is only ever set to true. InfoCommand toggles the strategy panel's
 * height, and tapping a stock opens that stock's page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Commands;
using Prism.Services;
using PRISALIN.Support;
using PelbeNia.Models;
using PelbeNia.Views;


namespace PelbeNia.ViewModels
{
    public class Page_7_2_3_ViewModel : Page_Base_ViewModel, INavigatedAware
    {
        /// <summary>
        /// Expanded height of the strategy panel, read once from the fontSizeLargeX8 resource; the
        /// unboxing cast requires that resource to be a double.
        /// </summary>
        private double _fixStrategyHeight = (double)Application.Current.Resources["fontSizeLargeX8"];

        /// <summary>
        /// Zero means the panel is collapsed; it starts at 0, and InfoCommand switches it between 0
        /// and _fixStrategyHeight.
        /// </summary>
        public double StrategyHeight
        {
            get => this._strategyHeight;
            set => this.SetProperty(ref this._strategyHeight, value);
        }
        /// <summary>
        /// Starts as the main page's width less two fontSizeMicro margins, taken at construction;
        /// for example, width 360 with fontSizeMicro 10 gives 340.
        /// </summary>
        public double CheckBoxWidth
        {
            get => this._checkBoxWidth;
            set => this.SetProperty(ref this._checkBoxWidth, value);
        }

        public string StrategyName
        {
            get => this._strategyName;
            set => this.SetProperty(ref this._strategyName, value);
        }
        /// <summary>
        /// Holds the response's count followed by the fixed suffix, for example "12則符合".
        /// </summary>
        public string Match
        {
            get => this._match;
            set => this.SetProperty(ref this._match, value);
        }

        /// <summary>
        /// Each group's flag turns true when its collection is filled by SetStrategyData or
        /// RefreshStrategy, and nothing in this class sets it back to false.
        /// </summary>
        public bool BasicVisible
        {
            get => this._basicVisible;
            set => this.SetProperty(ref this._basicVisible, value);
        }
        public bool ChipVisible
        {
            get => this._chipVisible;
            set => this.SetProperty(ref this._chipVisible, value);
        }
        public bool TechVisible
        {
            get => this._techVisible;
            set => this.SetProperty(ref this._techVisible, value);
        }
        public bool MarketVisible
        {
            get => this._marketVisible;
            set => this.SetProperty(ref this._marketVisible, value);
        }
        public bool FinanceVisible
        {
            get => this._financeVisible;
            set => this.SetProperty(ref this._financeVisible, value);
        }

        /// <summary>
        /// The group collections are replaced wholesale with new collections rather than changed in
        /// place, so views follow them through the property change.
        /// </summary>
        public ObservableCollection<CheckBoxOptionObject> Basics
        {
            get => this._basics;
            set => this.SetProperty(ref this._basics, value);
        }
        public ObservableCollection<CheckBoxOptionObject> Chips
        {
            get => this._chips;
            set => this.SetProperty(ref this._chips, value);
        }
        public ObservableCollection<CheckBoxOptionObject> Techs
        {
            get => this._techs;
            set => this.SetProperty(ref this._techs, value);
        }
        public ObservableCollection<CheckBoxOptionObject> Market
        {
            get => this._market;
            set => this.SetProperty(ref this._market, value);
        }
        public ObservableCollection<CheckBoxOptionObject> Finance
        {
            get => this._finance;
            set => this.SetProperty(ref this._finance, value);
        }

        public ObservableCollection<IC_O_21R_ValueData> StockList
        {
            get => this._stockList;
            set => this.SetProperty(ref this._stockList, value);
        }

        public ICommand InfoCommand { get; private set; }  
        public ICommand GridTappedCommand { get; private set; }
        // 已儲存策略的條件僅供檢視，勾選與條件值不可在此修改
        public ICommand CheckBoxBasicCommand { get; } = new DelegateCommand<object>(obj => { });
        public ICommand ConditionBasicCommand { get; } = new DelegateCommand<object>(obj => { });

        private double _strategyHeight;
        private double _checkBoxWidth = Application.Current.MainPage.Width - (double)Application.Current.Resources["fontSizeMicro"] * 2;

        private string _strategyName = "";
        private string _match = "";

        private bool _basicVisible;
        private bool _chipVisible;
        private bool _techVisible;
        private bool _marketVisible;
        private bool _financeVisible;

        private ObservableCollection<IC_O_21R_ValueData> _stockList;

        private ObservableCollection<CheckBoxOptionObject> _basics = new ObservableCollection<CheckBoxOptionObject>();
        private ObservableCollection<CheckBoxOptionObject> _chips = new ObservableCollection<CheckBoxOptionObject>();
        private ObservableCollection<CheckBoxOptionObject> _techs = new ObservableCollection<CheckBoxOptionObject>();
        private ObservableCollection<CheckBoxOptionObject> _market = new ObservableCollection<CheckBoxOptionObject>();
        private ObservableCollection<CheckBoxOptionObject> _finance = new ObservableCollection<CheckBoxOptionObject>();
        private Dictionary<string, ObservableCollection<CheckBoxOptionObject>> _strategyContainers = new Dictionary<string, ObservableCollection<CheckBoxOptionObject>>();

        public Page_7_2_3_ViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IDependencyService dependencyService)
        {
            NavigationService = navigationService;
            PageDialogService = pageDialogService;
            DependencyService = dependencyService;

            this.Title = "策略選股";

            _strategyContainers.Add(DataCentre.EStrategyType.基本.ToString(), Basics);
            _strategyContainers.Add(DataCentre.EStrategyType.市場.ToString(), Market);
            _strategyContainers.Add(DataCentre.EStrategyType.技術.ToString(), Techs);
            _strategyContainers.Add(DataCentre.EStrategyType.籌碼.ToString(), Chips);
            _strategyContainers.Add(DataCentre.EStrategyType.財務.ToString(), Finance);

            this.DisappearingCommand = new DelegateCommand(() =>
            {
            });
            this.InfoCommand = new DelegateCommand(() =>
            {
                // A magnitude under 0.0001 counts as collapsed, which avoids an exact comparison
                // of doubles; 0 expands to _fixStrategyHeight, and any other value collapses to 0.
                if(Math.Abs(this.StrategyHeight) < 0.0001)
                {
                    this.StrategyHeight = this._fixStrategyHeight;
                }
                else
                {
                    this.StrategyHeight = 0;
                }
            });

            this.GridTappedCommand = new DelegateCommand<object>(async (object obj) =>
            {
                // Parameters that are not stock rows are ignored; a stock row opens Page_3_3_1
                // with its stock name as the title and its stockId.
                var item = obj as IC_O_21R_ValueData;
                if (item != null)
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("title", item.股名);
                    parameters.Add("stockId", item.stockId);
                    await this.NavigationService.NavigateAsync("Page_3_3_1", parameters);
                }
            });
        }

        #region INavigatedAware Members
        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }
        public async void OnNavigatedTo(NavigationParameters parameters)
        {
            // Request21's result is not checked, so Request20 and RefreshStrategy still run after
            // a failed load. Because RefreshStrategy runs last, any group that
            // StrategyStockConditions has entries for replaces the one Request21 set.
            if (parameters.ContainsKey("member_strategy_id"))
            {
                await ShowLoading();
                await Request21(parameters["member_strategy_id"].ToString());

                await DataCentre.GetInstance().Request20(parameters["member_strategy_id"].ToString());

                RefreshStrategy();

                await HideLoading();
            }
        }
        #endregion

        /// <summary>
        /// For each category, the key is the enum value written as an integer string, for example
        /// "2" for a value of 2. When CountValue reports entries under that key, the list is copied
        /// into a new collection and the group is shown. Groups with no entries keep whatever
        /// Request21 set; note that these keys are numeric while SetStrategyData matches category
        /// names.
        /// </summary>
        private void RefreshStrategy()
        {
            int typeId = (int)DataCentre.EStrategyType.基本;
            if (DataCentre.GetInstance().StrategyStockConditions.CountValue(typeId.ToString()) > 0)
            {
                var item = DataCentre.GetInstance().StrategyStockConditions[typeId.ToString()];
                this.Basics = new ObservableCollection<CheckBoxOptionObject>(DataCentre.GetInstance().StrategyStockConditions[typeId.ToString()]);
                BasicVisible = true;
            }
            
            typeId = (int)DataCentre.EStrategyType.籌碼;
            if (DataCentre.GetInstance().StrategyStockConditions.CountValue(typeId.ToString()) > 0)
            {
                this.Chips = new ObservableCollection<CheckBoxOptionObject>(DataCentre.GetInstance().StrategyStockConditions[typeId.ToString()]);
                ChipVisible = true;
            }
            
            typeId = (int)DataCentre.EStrategyType.技術;
            if (DataCentre.GetInstance().StrategyStockConditions.CountValue(typeId.ToString()) > 0)
            {
                this.Techs = new ObservableCollection<CheckBoxOptionObject>(DataCentre.GetInstance().StrategyStockConditions[typeId.ToString()]);
                TechVisible = true;
            }           

            typeId = (int)DataCentre.EStrategyType.市場;
            if (DataCentre.GetInstance().StrategyStockConditions.CountValue(typeId.ToString()) > 0)
            {
                this.Market = new ObservableCollection<CheckBoxOptionObject>(DataCentre.GetInstance().StrategyStockConditions[typeId.ToString()]);
                this.MarketVisible = true;
            }
            
            typeId = (int)DataCentre.EStrategyType.財務;
            if (DataCentre.GetInstance().StrategyStockConditions.CountValue(typeId.ToString()) > 0)
            {
                this.Finance = new ObservableCollection<CheckBoxOptionObject>(DataCentre.GetInstance().StrategyStockConditions[typeId.ToString()]);
                this.FinanceVisible = true;
            }
        }
        /// <summary>
        /// Matches the category by name, replaces that group with a new collection built from datas
        /// and shows it. A strategyId that matches none of the five names falls through, so its
        /// conditions are dropped.
        /// </summary>
        private void SetStrategyData(string strategyId, List<CheckBoxOptionObject> datas)
        {
            switch (strategyId)
            {
                case "基本":
                    this.BasicVisible = true;
                    this.Basics = new ObservableCollection<CheckBoxOptionObject>(datas);
                    break;
                case "籌碼":
                    this.ChipVisible = true;
                    this.Chips = new ObservableCollection<CheckBoxOptionObject>(datas);
                    break;
                case "技術":
                    this.TechVisible = true;
                    this.Techs = new ObservableCollection<CheckBoxOptionObject>(datas);
                    break;
                case "市場":
                    this.MarketVisible = true;
                    this.Market = new ObservableCollection<CheckBoxOptionObject>(datas);
                    break;
                case "財務":
                    this.FinanceVisible = true;
                    this.Finance = new ObservableCollection<CheckBoxOptionObject>(datas);
                    break;
            }
        }

        #region API
        /// <summary>
        /// Turns each filter in each strategy group into a CheckBoxOptionObject, collects them by
        /// strategyId, then hands each group to SetStrategyData. Any exception returns false, and
        /// the name or Match already set before the throw remain.
        /// </summary>
        private async Task<bool> Request21(string memberStrategyId)
        {
            try
            {
                IC_O_21R response = await ApiCentre.GetInstance().Request21(memberStrategyId);
                // Collects conditions under their strategyId, so each key's list keeps the
                // response's filter order; the loop over Keys then makes one SetStrategyData call
                // per category.
                MultiMap<CheckBoxOptionObject> StrategyList = new MultiMap<CheckBoxOptionObject>();

                bool isSuccess = await VerifyResponse(response, true);
                if (isSuccess)
                {
                    this.StrategyName = response.name;
                    this.Match = response.count + "則符合";

                    for (int i = 0; i < response.strategyList.Count; i++)
                    {
                        for (int j = 0; j < response.strategyList[i].dataList.Count; j++)
                        {
                            CheckBoxOptionObject tmpData = new CheckBoxOptionObject();
                            tmpData.conditionId = response.strategyList[i].dataList[j].filterId;
                            tmpData.conditionName = response.strategyList[i].dataList[j].filterName;
                            // Replaces each "#_param…#" placeholder with "{0}" until none remain,
                            // and every placeholder gets the same index; for example, "A #_param1#
                            // to #_param2#" becomes "A {0} to {0}". Replace also swaps any repeats
                            // of the same placeholder in one pass.
                            while (true)
                            {
                                int paramHeadIndex = tmpData.conditionName.IndexOf("#_param" , 0);
                                // When no head is found, the tail search starts at index 0, but
                                // the check below breaks on the head anyway; a head with no
                                // closing '#' also ends the loop, leaving the text unchanged.
                                int paramTailIndex = tmpData.conditionName.IndexOf("#", paramHeadIndex+1);
                                if (paramHeadIndex < 0 || paramTailIndex < 0)
                                {
                                    break;
                                }
                                string param = tmpData.conditionName.Substring(paramHeadIndex, paramTailIndex + 1- paramHeadIndex);
                                tmpData.conditionName = tmpData.conditionName.Replace(param, "{0}");
                            }
                            
                            tmpData.classId = response.strategyList[i].dataList[j].bs;
                            // Looks up each parameter by the name _param1, _param2 and so on, up
                            // to Range.Count. Both lists therefore always get exactly Range.Count
                            // entries, ordered by parameter number, with empty strings for missing
                            // names. For example, ranges named _param2 and _param1 give [p1, p2],
                            // while _param1 and _param3 give [p1, ""].
                            for (int k = 0; k < response.strategyList[i].dataList[j].Range.Count; k++)
                            {
                                IC_O_21R_Range tmpParam = response.strategyList[i].dataList[j].Range.Where(x => x.Name == $"_param{k + 1}").FirstOrDefault();
                                if (tmpParam != null)
                                {
                                    tmpData.defaultValues.Add(tmpParam.Default);
                                    tmpData.selectionValues.Add(tmpParam.Selection);
                                }
                                else
                                {
                                    tmpData.defaultValues.Add("");
                                    tmpData.selectionValues.Add("");
                                }
                            }
                            StrategyList.Add(response.strategyList[i].strategyId, tmpData);
                        }
                    }

                    foreach (var item in StrategyList.Keys)
                    {
                        SetStrategyData(item, StrategyList[item]);
                    }

                    // The matched stock rows come from the same response as the count shown in
                    // Match.
                    this.StockList = new ObservableCollection<IC_O_21R_ValueData>(response.IC_O_21R_ValueDatas);

                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch (Exception)
            {
                // Any exception, from the request or from parsing the conditions, is reported to
                // the caller as a failure.
                return false;
            }
        }

        #endregion
    }
}
