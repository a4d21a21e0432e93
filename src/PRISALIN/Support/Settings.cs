/*
 * Exposes the app's stored settings as static properties, each one a thin pair of Get and Set
 * calls on CrossSettings.Current. The default passed to Get is what a property returns until
 * something is stored, and its type picks the string, bool or DateTime overload. Reads and writes
 * go straight to the store; nothing is cached here.
 */
using System;
using System.Runtime.CompilerServices;
using Plugin.Settings;

namespace PRISALIN.Support
{
    /// <summary>
    /// 本機設定: kept through CrossSettings, so every value survives a restart. Each value is stored
    /// under its property's name.
    /// </summary>
    public static class Settings
    {
        #region 會員
        //會員TOKEN
        public static string MemberToken { get => Get(""); set => Set(value); }
        //OpenID到期日，DateTime.MinValue為無到期日
        public static DateTime OpenIDExpiryDate { get => Get(DateTime.MinValue); set => Set(value); }
        //H5綁定TOKEN
        public static string H5Token { get => Get(""); set => Set(value); }
        //記住的帳號(已編碼)
        public static string Account { get => Get(""); set => Set(value); }
        //是否記住帳號
        public static bool IsKeepUser { get => Get(false); set => Set(value); }
        public static string MemberID { get => Get(""); set => Set(value); }
        //未同意免責聲明前為true
        public static bool ShowDisclaimerState { get => Get(true); set => Set(value); }
        #endregion

        #region 閱讀紀錄
        //已讀新聞，以";"分隔
        public static string NewsReadRecord { get => Get(""); set => Set(value); }
        //已讀訊息，以","分隔
        public static string MessageReadRecord { get => Get(""); set => Set(value); }
        #endregion

        #region 導覽(已看過為true)
        /// <summary>
        /// Each flag is stored under its full property name, such as "Guide_MainPage_1", and reads
        /// false until set, so every guide counts as unseen on a fresh install.
        /// </summary>
        public static bool Guide_MainPage_1 { get => Get(false); set => Set(value); }
        public static bool Guide_OptionStock_3 { get => Get(false); set => Set(value); }
        public static bool Guide_OptionStockModify_3_1 { get => Get(false); set => Set(value); }
        public static bool Guide_StockModule_4 { get => Get(false); set => Set(value); }
        public static bool Guide_StrategyAdd_7_1 { get => Get(false); set => Set(value); }
        public static bool Guide_Strategy_7 { get => Get(false); set => Set(value); }
        #endregion

        //iOS已詢問過相機權限
        public static bool CameraPermisionSet { get => Get(false); set => Set(value); }

        /// <summary>
        /// API位址, ending in "/": every request goes to {SourceAPIDomain}IC_O_NN, and the web pages
        /// the app opens lie under it too.
        /// </summary>
        public static string SourceAPIDomain { get => Get("http://127.0.0.1:5080/"); set => Set(value); }

        /// <summary>
        /// LINE登入的認證及取得TOKEN位址 (預設為LINE的位址)
        /// </summary>
        public static string LineAuthorizeUri { get => Get("https://access.line.me/oauth2/v2.1/authorize"); set => Set(value); }
        /// <summary>
        /// Like LineAuthorizeUri, a value once Set replaces this default in the store until it is
        /// Set again.
        /// </summary>
        public static string LineTokenUri { get => Get("https://api.line.me/oauth2/v2.1/token"); set => Set(value); }

        /// <summary>
        /// CallerMemberName fills key with the name of the property whose accessor calls, so
        /// MemberToken's getter reads the key "MemberToken"; renaming a property therefore loses
        /// what was stored under its old name.
        /// </summary>
        private static string Get(string defaultValue, [CallerMemberName] string key = null) => CrossSettings.Current.GetValueOrDefault(key, defaultValue);
        private static bool Get(bool defaultValue, [CallerMemberName] string key = null) => CrossSettings.Current.GetValueOrDefault(key, defaultValue);
        private static DateTime Get(DateTime defaultValue, [CallerMemberName] string key = null) => CrossSettings.Current.GetValueOrDefault(key, defaultValue);
        /// <summary>
        /// The setters pass their property name the same way, so each property reads back exactly
        /// the key it writes.
        /// </summary>
        private static void Set(string value, [CallerMemberName] string key = null) => CrossSettings.Current.AddOrUpdateValue(key, value);
        private static void Set(bool value, [CallerMemberName] string key = null) => CrossSettings.Current.AddOrUpdateValue(key, value);
        private static void Set(DateTime value, [CallerMemberName] string key = null) => CrossSettings.Current.AddOrUpdateValue(key, value);
    }
}
