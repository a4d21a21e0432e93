using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PelbeNia;
using PelbeNia.Models;
using PelbeNia.Views;
using Toolbox.Interface;
using Utility.Toolbox.Extensions;
using Xamarin.Forms;

namespace PRISALIN.Support
{
    /// <summary>
    /// The app's shared state for this run: the session, the platform services, the data several
    /// pages read. What must outlive the run is in Settings.
    /// </summary>
    public class DataCentre
    {
        private static readonly DataCentre _instance = new DataCentre();

        public static DataCentre GetInstance()
        {
            return _instance;
        }

        private DataCentre() { }

        /// <summary>
        /// 選股策略類別; the value, as text, keys StrategyStockConditions.
        /// </summary>
        public enum EStrategyType
        {
            基本,
            籌碼,
            技術,
            市場,
            財務
        }

        #region 會員
        //本次執行已檢查過版本
        public bool VersonUpdateChecked { get; set; }
        //以儲存的TOKEN自動登入
        public bool AutoLogin { get; set; }
        public string MemberToken { get; set; } = "";
        //null為無到期日
        public DateTime? OpenIDExpiryDate { get; set; }

        public bool OpenIDexpired => OpenIDExpiryDate?.IsDateExpire() ?? false;

        public LoginInfoObject LoginInfo { get; } = new LoginInfoObject();
        //新功能(登入方式)開啟
        public bool IsNewFeature { get; set; } = true;
        #endregion

        #region 平台服務
        public IDevice Device { get; set; }
        public IGoogleManager GoogleManager { get; set; }
        public IFileHelper FileHelper { get; set; }
        public IDeviceCalendar DeviceCalendar { get; set; }

        //以375寬為1的比例
        public double BasicSpaceExtent { get; set; } = 1;
        public double BasicFontExtent { get; set; } = 1;
        #endregion

        #region 資料
        //全部股票(Request26)
        public IC_O_26R StockData { get; set; }

        public IEnumerable<IC_O_26_Stock> Stocks => StockData?.dataList ?? Enumerable.Empty<IC_O_26_Stock>();

        //加權、櫃買指數
        public IC_O_33R IndexData { get; set; }

        //我的策略(Request22)
        public List<IC_O_22R_Data> OptionStrategyList { get; set; } = new List<IC_O_22R_Data>();

        /// <summary>
        /// 自選股群組, as the last Request04 gave them.
        /// </summary>
        public UserCustomStockObject UserCustomStock { get; } = new UserCustomStockObject();

        public class UserCustomStockObject
        {
            public List<IC_O_06Group> groupList { get; set; } = new List<IC_O_06Group>();
        }
        #endregion

        /// <summary>
        /// The EStrategyType value of a category name ("基本" gives 0), or -1 for an unknown name.
        /// </summary>
        public int ConvertStrategyType(string strategyId)
        {
            return Enum.TryParse(strategyId, out EStrategyType type) ? (int)type : -1;
        }

        /// <summary>
        /// True when the server's version is newer than the device's. Versions are compared part by
        /// part as numbers ("1.10" is newer than "1.9"); a missing part counts as 0.
        /// </summary>
        public bool RunCompareVersion(string deviceVersion, string serverVersion)
        {
            var device = (deviceVersion ?? "").Split('.');
            var server = (serverVersion ?? "").Split('.');
            for (int i = 0; i < Math.Max(device.Length, server.Length); i++)
            {
                int d = i < device.Length ? device[i].GetInt(0) : 0;
                int s = i < server.Length ? server[i].GetInt(0) : 0;
                if (d != s)
                    return s > d;
            }
            return false;
        }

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

        /// <summary>
        /// Writes the size resources (spaceSize*, fontSize*) again from the device's current width,
        /// as App does at start.
        /// </summary>
        public static void SetupSizeResources()
        {
            (Application.Current as App)?.SetupSize();
        }

        public void ToastMessage(string message)
        {
            Device?.ToastMessage(message);
        }
    }
}
