/*
 * Enumerates the kinds of usage record that IDataFridgeCentre.HttpDataFridge takes as its first
 * argument. Every member carries Name("page") and a Code attribute holding a label whose
 * underscore-separated segments nest from an app area down to a screen or action within it, so
 * members of one area share a leading segment. Blank lines group the members by area: login and
 * home menu, market indices, self stocks, stock details, model picking, news, account opening,
 * strategy picking, research reports, video, luckyToday, personal settings and the message center.
 */
using Utility.Toolbox.Extensions;

namespace PelbeNia.Support
{
    /// <summary>
    /// 紀錄類型
    /// </summary>
    public enum DataFridgeEnum
    {
        /// <summary>
        /// No member has an explicit value, so accountLogin is 0 and each later member is one more.
        /// Inserting, removing or reordering a member therefore renumbers every member after it.
        /// </summary>
        [Name("page"), Code("群益客戶帳號登入成功")]
        accountLogin,
        [Name("page"), Code("Facebook帳號登入成功")]
        fbLogin,
        [Name("page"), Code("Google+帳號登入成功")]
        googleplusLogin,
        [Name("page"), Code("同意免責聲明")]
        disclaimer,
        [Name("page"), Code("填入個人資料完成")]
        profileSetting,
        [Name("page"), Code("APP首頁主選單")]
        appIndexMainMenu,
        [Name("page"), Code("跑馬燈內容")]
        marqueeClick,

        /// <summary>
        /// The TAIEX and TPEX runs mirror each other over the same five ranges, daily through
        /// yearly. Counting from accountLogin at 0, dailyTAIEX is 7, yearlyTAIEX is 11 and
        /// dailyTPEX is 12.
        /// </summary>
        [Name("page"), Code("台股指數_加權指數_當日")]
        dailyTAIEX,
        [Name("page"), Code("台股指數_加權指數_一個月")]
        monthlyTAIEX,
        [Name("page"), Code("台股指數_加權指數_三個月")]
        threeMonthTAIEX,
        [Name("page"), Code("台股指數_加權指數_六個月")]
        sixMonthTAIEX,
        [Name("page"), Code("台股指數_加權指數_一年")]
        yearlyTAIEX,
        [Name("page"), Code("台股指數_櫃買指數_當日")]
        dailyTPEX,
        [Name("page"), Code("台股指數_櫃買指數_一個月")]
        monthlyTPEX,
        [Name("page"), Code("台股指數_櫃買指數_三個月")]
        threeMonthTPEX,
        [Name("page"), Code("台股指數_櫃買指數_六個月")]
        sixMonthTPEX,
        [Name("page"), Code("台股指數_櫃買指數_一年")]
        yearlyTPEX,

        /// <summary>
        /// selfStockMainPageBlockView (17) and selfStockMainPageListView (18) carry an identical
        /// Code, so only the member itself, not its Code string, tells the two views apart.
        /// </summary>
        [Name("page"), Code("自選股主頁")]
        selfStockMainPageBlockView,
        [Name("page"), Code("自選股主頁")]
        selfStockMainPageListView,
        [Name("page"), Code("自選股_新增自選股股票完成")]
        createSelfStockList,
        [Name("page"), Code("自選股_新增自選股群組完成")]
        createSelfStockGroup,
        [Name("page"), Code("自選股_新增自選股股票_查詢個股")]
        searchStockID,
        [Name("page"), Code("自選股_編輯自選股")]
        editSelfStock,
        [Name("page"), Code("自選股_編輯自選股_修改群組名稱完成")]
        editSelfStockGroupName,
        [Name("page"), Code("自選股_編輯自選股_刪除群組完成")]
        deleteSelfStockGroup,
        [Name("page"), Code("自選股_編輯自選股_刪除清單完成")]
        deleteSelfStockID,

        /// <summary>
        /// The three K-line members differ only by period (daily, weekly, monthly), and that period
        /// is the last segment of each Code.
        /// </summary>
        [Name("page"), Code("個股資訊_K線_日K")]
        stockIDDailyKLine,
        [Name("page"), Code("個股資訊_K線_周K")]
        stockIDWeeklyKLine,
        [Name("page"), Code("個股資訊_K線_月K")]
        stockIDMonthlyKLine,
        [Name("page"), Code("個股資訊_基本")]
        stockIDBasicInfo,
        [Name("page"), Code("個股資訊_績效")]
        stockIDPerformanceInfo,
        [Name("page"), Code("個股資訊_資券")]
        stockIDCouponInfo,
        [Name("page"), Code("個股資訊_法人")]
        stockIDLegalInfo,
        /// <summary>
        /// The slash in this Code sits inside its final underscore-separated segment, as the
        /// bracketed tags in the favourite and strategy Codes further down also do.
        /// </summary>
        [Name("page"), Code("個股資訊_季報/年報")]
        stockIDFinancialInfo,
        [Name("page"), Code("個股資訊_下單")]
        stockIDOrder,
        [Name("page"), Code("個股資訊_加入自選")]
        stockIDAddSelfStock,

        /// <summary>
        /// This member's Code is a single segment that every other model-picking Code starts with.
        /// For example, deleteFavoriteModelStockPicking extends it by two more segments.
        /// </summary>
        [Name("page"), Code("模組選股")]
        modelStockPickingMainPage,
        [Name("page"), Code("模組選股_加入最愛模組完成")]
        modelStockPickingAddFavoriteModel,
        [Name("page"), Code("模組選股_我的最愛(模組)")]
        favoriteModelStockPicking,
        [Name("page"), Code("模組選股_我的最愛(策略)")]
        favoriteStrategyStockPicking,
        [Name("page"), Code("模組選股_我的最愛(模組)_刪除模組完成")]
        deleteFavoriteModelStockPicking,
        [Name("page"), Code("模組選股_我的最愛(策略)_刪除策略完成")]
        deleteFavoriteStrategyStockPicking,
        [Name("page"), Code("模組選股_模組內容")]
        modelStockPickingDetail,
        [Name("page"), Code("模組選股_模組內容_加入最愛策略完成")]
        modelStockPickingAddFavoriteStrategy,
        [Name("page"), Code("模組選股_模組內容_符合個股")]
        modelStockPickingDetailMappingStock,

        [Name("page"), Code("即時新聞列表")]
        instantNewsList,
        [Name("page"), Code("即時新聞列表_新聞內容")]
        instantNewsDetail,
        [Name("page"), Code("即時新聞列表_搜尋新聞完成")]
        instantNewsSearch,

        /// <summary>
        /// goPlusAccountOpening is the only member in its group, and its Code has just one segment.
        /// </summary>
        [Name("page"), Code("我要開戶")]
        goPlusAccountOpening,

        /// <summary>
        /// These first two strategy members use a different leading segment from the strategy-list
        /// members that follow them.
        /// </summary>
        [Name("page"), Code("策略選股無清單時選單")]
        strategyStockPickingMenu,
        [Name("page"), Code("策略選股_查看範例")]
        strategyStockPickingExample,
        [Name("page"), Code("策略清單")]
        strategyStockPickingList,
        [Name("page"), Code("策略清單_編輯清單")]
        editStrategyStockPicking,
        [Name("page"), Code("策略清單_刪除清單")]
        deleteStrategyStockPicking,
        [Name("page"), Code("策略清單_新增清單")]
        createStrategyStockPicking,
        /// <summary>
        /// These fifteen select members cover five aspects (Fundamental, Chip, Technical, Market,
        /// Financial), each listed in Both, Long, Short order. The three variants of one aspect
        /// differ only in the bracketed tag that closes their Code.
        /// </summary>
        [Name("page"), Code("策略清單_挑選策略_基本面(多/空)")]
        selectStrategyStockPickingFundamentalBothInterest,
        [Name("page"), Code("策略清單_挑選策略_基本面(多方)")]
        selectStrategyStockPickingFundamentalLongInterest,
        [Name("page"), Code("策略清單_挑選策略_基本面(空方)")]
        selectStrategyStockPickingFundamentalShortInterest,
        [Name("page"), Code("策略清單_挑選策略_籌碼面(多/空)")]
        selectStrategyStockPickingChipBothInterest,
        [Name("page"), Code("策略清單_挑選策略_籌碼面(多方)")]
        selectStrategyStockPickingChipLongInterest,
        [Name("page"), Code("策略清單_挑選策略_籌碼面(空方)")]
        selectStrategyStockPickingChipShortInterest,
        [Name("page"), Code("策略清單_挑選策略_技術面(多/空)")]
        selectStrategyStockPickingTechnicalBothInterest,
        [Name("page"), Code("策略清單_挑選策略_技術面(多方)")]
        selectStrategyStockPickingTechnicalLongInterest,
        [Name("page"), Code("策略清單_挑選策略_技術面(空方)")]
        selectStrategyStockPickingTechnicalShortInterest,
        [Name("page"), Code("策略清單_挑選策略_市場面(多/空)")]
        selectStrategyStockPickingMarketBothInterest,
        [Name("page"), Code("策略清單_挑選策略_市場面(多方)")]
        selectStrategyStockPickingMarketLongInterest,
        [Name("page"), Code("策略清單_挑選策略_市場面(空方)")]
        selectStrategyStockPickingMarketShortInterest,
        [Name("page"), Code("策略清單_挑選策略_財務面(多/空)")]
        selectStrategyStockPickingFinancialBothInterest,
        [Name("page"), Code("策略清單_挑選策略_財務面(多方)")]
        selectStrategyStockPickingFinancialLongInterest,
        [Name("page"), Code("策略清單_挑選策略_財務面(空方)")]
        selectStrategyStockPickingFinancialShortInterest,
        /// <summary>
        /// previewSaveStrategyStockPicking's Code is the three-segment prefix that
        /// reselectStrategyStockPicking and previewStockPickingResult each extend by one segment.
        /// </summary>
        [Name("page"), Code("策略清單_挑選策略_儲存策略")]
        previewSaveStrategyStockPicking,
        [Name("page"), Code("策略清單_挑選策略_儲存策略_重新選擇")]
        reselectStrategyStockPicking,
        [Name("page"), Code("策略清單_挑選策略_儲存策略_跑結果")]
        previewStockPickingResult,

        [Name("page"), Code("研究報告清單")]
        researchReportList,
        [Name("page"), Code("研究報告清單_報告內容")]
        researchReportDetail,

        [Name("page"), Code("影音專區清單")]
        videoAreaList,
        [Name("page"), Code("影音專區清單_影音播放")]
        videoAreaPlay,
        [Name("page"), Code("影音專區清單_搜尋影音完成")]
        videoAreaSearch,

        /// <summary>
        /// All four luckyToday Codes begin with its one-segment label. The two detail members share
        /// a second segment and differ only in the bracketed tag.
        /// </summary>
        [Name("page"), Code("幸運的今日")]
        luckyToday,
        [Name("page"), Code("幸運的今日_拉霸")]
        luckyTodayLottery,
        [Name("page"), Code("幸運的今日_詳細(我的歷史幸運)")]
        luckyTodayHistory,
        [Name("page"), Code("幸運的今日_詳細(兌換說明)")]
        luckyTodayDescription,

        /// <summary>
        /// Only personalInformationSettingFinish, contactUsPhone and contactUsEmail reach a third
        /// segment. The rest of this group stop at two segments, or one for personalSetting.
        /// </summary>
        [Name("page"), Code("個人設定")]
        personalSetting,
        [Name("page"), Code("個人設定_登出")]
        signOut,
        [Name("page"), Code("個人設定_更換相片")]
        changePhoto,
        [Name("page"), Code("個人設定_加入Line@好友")]
        addLineFriend,
        [Name("page"), Code("個人設定_我的設定")]
        personalInformationSetting,
        [Name("page"), Code("個人設定_我的設定_儲存")]
        personalInformationSettingFinish,
        [Name("page"), Code("個人設定_聯絡我們")]
        contactUs,
        [Name("page"), Code("個人設定_聯絡我們_撥打電話")]
        contactUsPhone,
        [Name("page"), Code("個人設定_聯絡我們_發送Email")]
        contactUsEmail,

        /// <summary>
        /// Message-center Codes nest up to four segments deep, as in
        /// messageCenterStockMarketMsgDetail, and each detail Code extends the matching list Code.
        /// </summary>
        [Name("page"), Code("訊息中心")]
        messageCenter,
        [Name("page"), Code("訊息中心_市場脈動")]
        messageCenterMarketPulsation,
        [Name("page"), Code("訊息中心_核心關注")]
        messageCenterCoreConcern,
        [Name("page"), Code("訊息中心_市場脈動_股市訊息清單")]
        messageCenterStockMarketMsgList,
        [Name("page"), Code("訊息中心_市場脈動_股市訊息清單_股市訊息內容")]
        messageCenterStockMarketMsgDetail,
        [Name("page"), Code("訊息中心_市場脈動_生活資訊清單")]
        messageCenterLifeInformationList,
        [Name("page"), Code("訊息中心_市場脈動_生活資訊清單_生活資訊內容")]
        messageCenterLifeInformationDetail,
        [Name("page"), Code("訊息中心_核心關注_核心關注清單")]
        messageCenterCoreConcernList,
        [Name("page"), Code("訊息中心_核心關注_核心關注清單_下單")]
        messageCenterCoreConcernListOrder,
        /// <summary>
        /// C# allows the trailing comma, so a new member can be appended below without editing this
        /// line. Appending at the end is the only change that keeps every existing numeric value.
        /// </summary>
        [Name("page"), Code("訊息中心_核心關注_核心關注清單(相關新聞)_核心關注內容")]
        messageCenterCoreConcernRelatedNewsList,
    }
}
