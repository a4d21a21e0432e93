using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PelbeNia.Views;
using Toolbox.Interface;
using Xamarin.Forms;

namespace PRISALIN.Support
{
    /// <summary>
    /// The part of DataCentre that uses Page_Loading: the loading screen and the chosen strategy
    /// conditions (CheckBoxOptionObject).
    /// </summary>
    public partial class DataCentre
    {
        #region 讀取畫面
        private ILodingPageService _loadingPageService;

        public bool IsLoading { get; private set; }

        //讀取畫面出現的時間，Page_Loading過久時顯示重試
        public DateTime LoadingAppearingTime { get; private set; }

        /// <summary>
        /// The platform's loading service shows Page_Loading over the current page; a platform that
        /// registers none shows nothing.
        /// </summary>
        private ILodingPageService LoadingPageService
        {
            get
            {
                if (_loadingPageService == null && (_loadingPageService = DependencyService.Get<ILodingPageService>()) != null)
                    _loadingPageService.InitLoadingPage(new Page_Loading());
                return _loadingPageService;
            }
        }

        public void ShowLoading()
        {
            if (!IsLoading)
                LoadingAppearingTime = DateTime.Now;
            IsLoading = true;
            LoadingPageService?.ShowLoadingPage();
        }

        public void HideLoading()
        {
            IsLoading = false;
            LoadingPageService?.HideLoadingPage();
        }
        #endregion

        #region 選股策略
        /// <summary>
        /// The chosen conditions of the strategy being edited, keyed by ConvertStrategyType of their
        /// category, as text.
        /// </summary>
        public MultiMap<CheckBoxOptionObject> StrategyStockConditions { get; } = new MultiMap<CheckBoxOptionObject>();

        /// <summary>
        /// Replaces StrategyStockConditions by the saved conditions of the member's strategy, each
        /// chosen, with its values. A failed request leaves none.
        /// </summary>
        public async Task Request20(string memberStrategyId)
        {
            var response = await ApiCentre.GetInstance().Request20(memberStrategyId);
            StrategyStockConditions.Clear();
            foreach (var strategy in response.strategyList)
            {
                foreach (var filter in strategy.dataList)
                {
                    // "MA#_param1#日" is shown as "MA{0}日"; value k belongs to the range "_param{k}".
                    var option = new CheckBoxOptionObject
                    {
                        conditionId = filter.filterId,
                        conditionName = Regex.Replace(filter.filterName, "#_param[^#]*#", "{0}"),
                        classId = filter.bs,
                        IsChooes = "1",
                    };
                    for (int k = 1; k <= filter.Range.Count; k++)
                    {
                        var range = filter.Range.FirstOrDefault(x => x.Name == $"_param{k}");
                        option.defaultValues.Add(range?.Default ?? "");
                        option.selectionValues.Add(range?.Selection ?? "");
                    }
                    StrategyStockConditions.Add(ConvertStrategyType(strategy.strategyId).ToString(), option);
                }
            }
        }
        #endregion
    }
}
