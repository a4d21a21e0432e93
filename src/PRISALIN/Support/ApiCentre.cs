/*
 * Builds each backend request, posts it as JSON through one shared HttpClient and hands back the
 * typed reply, so callers only ever check the reply's result and message. Every RequestNN fills an
 * IC_O_NN and goes through Post, which adds the member token and device id, then either reads the
 * reply or makes one with Failed. Some calls also touch shared state: Request06 records its task
 * in _groupOrder and Request04 waits on it before reading the groups back into DataCentre, while
 * Request21 and Request23 read the chosen strategy conditions from DataCentre.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelbeNia.Models;
using PRISALIN.Models;
using Utility.Toolbox.Extensions;

namespace PRISALIN.Support
{
    /// <summary>
    /// The app's client of its backend. Each RequestNN posts the request IC_O_NN as JSON to
    /// {Settings.SourceAPIDomain}IC_O_NN and gives the reply read as IC_O_NNR, never null: when the
    /// server cannot be reached its result is "-2", when it answers with an error status or a reply
    /// that cannot be read "-3".
    /// </summary>
    public class ApiCentre
    {
        /// <summary>
        /// One ApiCentre serves the whole app; the private constructor below keeps it the only
        /// instance.
        /// </summary>
        private static readonly ApiCentre _instance = new ApiCentre();
        /// <summary>
        /// Static and shared by every Post, so all requests reuse one client and its connections
        /// instead of opening a new one per call.
        /// </summary>
        private static readonly HttpClient _client = new HttpClient();
        //最近一次的群組排序(Request06)
        private Task _groupOrder = Task.CompletedTask;

        public static ApiCentre GetInstance()
        {
            return _instance;
        }

        private ApiCentre() { }

        //加入(尚非最愛)、移除最愛
        public enum FavoriteModifyActionEnum
        {
            Add = 0,
            Remove = 1
        }

        #region 網頁
        //H5下單
        public string H5Url => Settings.SourceAPIDomain + "H5";
        //新聞內文
        public string NewsUrl => Settings.SourceAPIDomain + "News";

        //水果機，帶會員TOKEN，抽獎記在該會員
        public static string GetFruitMachineDomain()
        {
            // A null token becomes "", so the address then ends in "memberToken=" with no value;
            // EscapeDataString keeps characters such as "+" or "/" in the token from breaking the
            // query.
            return Settings.SourceAPIDomain + "FruitMachine?memberToken=" + Uri.EscapeDataString(DataCentre.GetInstance().MemberToken ?? "");
        }

        /// <summary>
        /// The request's fields as name and value (null as ""), as they are: for a web address that
        /// carries the request, after GenerateChecksum.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> GenerateRegularContent(IC_O_00 request)
        {
            // Reflection reads every public property, inherited ones such as memberToken included,
            // without filling them the way Post does; GetProperties promises no order, so nothing
            // here fixes the order of the pairs.
            return request.GetType().GetProperties()
                .Select(p => new KeyValuePair<string, string>(p.Name, p.GetValue(request)?.ToString() ?? ""));
        }
        #endregion

        #region 會員
        //登入
        public Task<IC_O_02R> Request02(string idno, string pwd) => Post<IC_O_02R>(new IC_O_02 { idno = idno, pwd = pwd });

        /// <summary>
        /// 自選股; the groups are also kept in DataCentre.UserCustomStock.
        /// </summary>
        public async Task<IC_O_04R> Request04()
        {
            // Waits for the latest Request06 so the groups come back in their new order; WhenAny
            // completes even when that task faulted, so a failed sort never stops this read.
            await Task.WhenAny(_groupOrder);
            var response = await Post<IC_O_04R>(new IC_O_04());
            // Only a successful reply replaces DataCentre's groupList; on failure the kept groups
            // stay as they were.
            if (response.ApiSuccess)
                DataCentre.GetInstance().UserCustomStock.groupList = IC_O_06Group.FromSetups(response.IC_O_04R_SetupDatum);
            return response;
        }

        //更新個人資料
        public Task<IC_O_37R> Request37(string image, string email, string mobile, string birthday, string gender) =>
            Post<IC_O_37R>(new IC_O_37 { image = image, email = email, mobile = mobile, birthday = birthday, gender = gender });

        //個人資料；memberToken為""時為登入的會員
        public Task<IC_O_38R> Request38(string memberToken) => Post<IC_O_38R>(new IC_O_38 { memberToken = memberToken });

        //登入方式與綁定；memberToken為""時為登入的會員
        public Task<IC_O_64R> Request64(string memberToken) => Post<IC_O_64R>(new IC_O_64 { memberToken = memberToken });

        //綁定登入方式；bindId為會員帳號登入的會員TOKEN或LINE的使用者ID
        public Task<IC_O_65R> Request65(LoginTypeEnum bindType, string bindId) => Post<IC_O_65R>(new IC_O_65 { bindType = bindType.GetCode(), bindId = bindId });

        //LINE登入：LINE已綁定的會員
        public Task<IC_O_66R> Request66(string lineId) => Post<IC_O_66R>(new IC_O_66 { lineId = lineId });

        //換H5 TOKEN
        public Task<IC_O_69R> Request69(string h5Token) => Post<IC_O_69R>(new IC_O_69 { h5Token = h5Token });
        #endregion

        #region 自選股
        //加入(ADD)、刪除(DEL)群組中的股票，或將群組更名(UPD)為newGroup
        public Task<IC_O_05R> Request05(IC_O_05Action action, string group, string stock, string newGroup = "") =>
            Post<IC_O_05R>(new IC_O_05 { action = action.ToString(), group = group, stock = stock, newGroup = newGroup });
        //群組排序：全部群組，依新的順序；其後的自選股查詢(Request04)等它存好
        public Task<IC_O_06R> Request06(List<IC_O_06Group> groupList)
        {
            // Post starts the request at once, and the running task is stored before it is
            // returned, so a Request04 called right after already waits for it.
            var request = Post<IC_O_06R>(new IC_O_06 { groupList = groupList });
            _groupOrder = request;
            return request;
        }
        #endregion

        #region 個股
        public Task<IC_O_07R> Request07(string stockId) => Post<IC_O_07R>(new IC_O_07 { stockId = stockId });
        public Task<IC_O_08R> Request08(string stockId) => Post<IC_O_08R>(new IC_O_08 { stockId = stockId });
        public Task<IC_O_09R> Request09(string stockId, string period) => Post<IC_O_09R>(new IC_O_09 { stockId = stockId, period = period });
        public Task<IC_O_10R> Request10(string stockId, string period) => Post<IC_O_10R>(new IC_O_10 { stockId = stockId, period = period });
        public Task<IC_O_11R> Request11(string stockId, string kind) => Post<IC_O_11R>(new IC_O_11 { stockId = stockId, kind = kind });
        //全部股票
        public Task<IC_O_26R> Request26() => Post<IC_O_26R>(new IC_O_26());
        //報價，stocks為以";"分隔的完整代號
        public Task<IC_O_33R> Request33(string stocks) => Post<IC_O_33R>(new IC_O_33 { stocks = stocks });
        //K線
        public Task<IC_O_36R> Request36(string stock, string exchange, string cycle, string count) =>
            Post<IC_O_36R>(new IC_O_36 { stock = stock, exchange = exchange, cycle = cycle, count = count });
        //瀏覽紀錄
        public Task<IC_O_49R> Request49(string stockId) => Post<IC_O_49R>(new IC_O_49 { stock = stockId });
        #endregion

        #region 選股
        public Task<IC_O_12R> Request_12() => Post<IC_O_12R>(new IC_O_12());
        public Task<IC_O_13R> Request_13(string moduleId) => Post<IC_O_13R>(new IC_O_13 { moduleId = moduleId });
        public Task<IC_O_14R> Request_14(string filterId) => Post<IC_O_14R>(new IC_O_14 { filterId = filterId });
        /// <summary>
        /// Sends the action as its number, so Add goes as "0" and Remove as "1"; Request18 below
        /// does the same for filters.
        /// </summary>
        public Task<IC_O_17R> Request17(FavoriteModifyActionEnum action, string moduleId) =>
            Post<IC_O_17R>(new IC_O_17 { action = ((int)action).ToString(), moduleId = moduleId });
        public Task<IC_O_18R> Request18(FavoriteModifyActionEnum action, string filterId) =>
            Post<IC_O_18R>(new IC_O_18 { action = ((int)action).ToString(), filterId = filterId });
        public Task<IC_O_19R> Request19(string strategyType) => Post<IC_O_19R>(new IC_O_19 { strategyType = strategyType });
        public Task<IC_O_20R> Request20(string memberStrategyId) => Post<IC_O_20R>(new IC_O_20 { memberStrategyId = memberStrategyId });
        //策略選出的股票；memberStrategyId為""時依DataCentre.StrategyStockConditions所選的條件
        public Task<IC_O_21R> Request21(string memberStrategyId) =>
            Post<IC_O_21R>(new IC_O_21 { memberStrategyId = memberStrategyId, conditions = memberStrategyId == "" ? ChosenConditions() : null });
        public Task<IC_O_22R> Request22() => Post<IC_O_22R>(new IC_O_22());
        //儲存策略：名稱與DataCentre.StrategyStockConditions所選的條件及其值；memberStrategyId為""時為新策略
        public Task<IC_O_23R> Request23(string memberStrategyId, string name) =>
            Post<IC_O_23R>(new IC_O_23 { memberStrategyId = memberStrategyId, name = name, conditions = ChosenConditions() });
        public Task<IC_O_24R> Request24(string memberStrategyId) => Post<IC_O_24R>(new IC_O_24 { memberStrategyId = memberStrategyId });
        public Task<IC_O_48R> Request48(string memberStrategyId, string sort) => Post<IC_O_48R>(new IC_O_48 { memberStrategyId = memberStrategyId, sort = sort });

        /// <summary>
        /// The conditions chosen in DataCentre.StrategyStockConditions: each one's id with its chosen values.
        /// </summary>
        private static Dictionary<string, List<string>> ChosenConditions()
        {
            var conditions = DataCentre.GetInstance().StrategyStockConditions;
            // SelectMany flattens the condition lists of every key into one sequence; ToDictionary
            // throws ArgumentException if two of them share a conditionId, and because Request21
            // and Request23 build their request before posting, that exception leaves those calls
            // before anything is sent.
            return conditions.Keys.SelectMany(k => conditions[k]).ToDictionary(c => c.conditionId, c => c.defaultValues);
        }
        #endregion

        #region 新聞、研究報告、影音
        public Task<IC_O_27R> Request27(string keyword, string category) => Post<IC_O_27R>(new IC_O_27 { keyword = keyword, category = category });
        public Task<IC_O_43R> Request43() => Post<IC_O_43R>(new IC_O_43());
        public Task<IC_O_39R> Request39() => Post<IC_O_39R>(new IC_O_39());
        public Task<IC_O_40R> Request40() => Post<IC_O_40R>(new IC_O_40());
        public Task<IC_O_41R> Request41(string id) => Post<IC_O_41R>(new IC_O_41 { id = id });
        public Task<IC_O_30R> Request30(string pageIndex, string pageSize, string categoryId, string keyword) =>
            Post<IC_O_30R>(new IC_O_30 { pageIndex = pageIndex, pageSize = pageSize, categoryId = categoryId, keyword = keyword });
        public Task<IC_O_31R> Request31() => Post<IC_O_31R>(new IC_O_31());
        public Task<IC_O_32R> Request32(string pageIndex, string pageSize, string categoryId, string keyword) =>
            Post<IC_O_32R>(new IC_O_32 { pageIndex = pageIndex, pageSize = pageSize, categoryId = categoryId, keyword = keyword });
        #endregion

        #region 訊息中心
        public Task<IC_O_50R> Request50() => Post<IC_O_50R>(new IC_O_50());
        public Task<IC_O_51R> Request51(string id, string flag) => Post<IC_O_51R>(new IC_O_51 { id = id, flag = flag });
        public Task<IC_O_52R> Request52(string categoryId, string itemId) => Post<IC_O_52R>(new IC_O_52 { categoryId = categoryId, itemId = itemId });
        public Task<IC_O_53R> Request53(string itemId, string id) => Post<IC_O_53R>(new IC_O_53 { itemId = itemId, id = id });
        public Task<IC_O_57R> Request57(string itemId, string id) => Post<IC_O_57R>(new IC_O_57 { itemId = itemId, id = id });
        public Task<IC_O_58R> Request58(string itemId, string id) => Post<IC_O_58R>(new IC_O_58 { itemId = itemId, id = id });
        public Task<IC_O_59R> Request59(string itemId, string id) => Post<IC_O_59R>(new IC_O_59 { itemId = itemId, id = id });
        #endregion

        #region 其他
        //最新版本
        public Task<IC_O_60R> Request60() => Post<IC_O_60R>(new IC_O_60());
        //獎品
        public Task<IC_O_62R> Request62() => Post<IC_O_62R>(new IC_O_62());
        //中獎紀錄
        public Task<IC_O_63R> Request63() => Post<IC_O_63R>(new IC_O_63());
        #endregion

        /// <summary>
        /// Fills the member's token and the device's id where the request has none, posts it to
        /// {SourceAPIDomain}{its class name} and reads the reply (Setup called).
        /// </summary>
        private static async Task<TResponse> Post<TResponse>(IC_O_00 request) where TResponse : IC_O_00R, new()
        {
            var dataCentre = DataCentre.GetInstance();
            // Both fields are filled only when null or empty, so Request38("") asks for the
            // logged-in member while Request38 with another token keeps that token.
            if (string.IsNullOrEmpty(request.memberToken))
                request.memberToken = dataCentre.MemberToken;
            if (string.IsNullOrEmpty(request.deviceUid))
                request.deviceUid = dataCentre.Device?.Identifier ?? "";

            HttpResponseMessage reply;
            try
            {
                // Serializing inside the try means a request that fails to serialize is also
                // reported as "-2", like an unreachable server.
                var content = new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json");
                // The address is the domain plus the request's class name, so an IC_O_38 goes to
                // {SourceAPIDomain}IC_O_38 and renaming a request class changes its endpoint.
                // ConfigureAwait(false) lets the rest of Post run off the caller's context.
                reply = await _client.PostAsync(Settings.SourceAPIDomain + request.GetType().Name, content).ConfigureAwait(false);
            }
            catch (Exception)
            {
                // Any exception from building or sending the request, a timeout included, ends
                // here with result "-2" and the network text.
                return Failed<TResponse>("-2", Message.Error_Network);
            }

            // The using disposes the reply and its content on every path out, the "-3" one
            // included.
            using (reply)
            {
                try
                {
                    // An error status skips the body and falls through to the "-3" reply below.
                    if (reply.IsSuccessStatusCode)
                    {
                        // A reply of "null" gives null, which fails on Setup like any unreadable one.
                        var response = JsonConvert.DeserializeObject<TResponse>(await reply.Content.ReadAsStringAsync().ConfigureAwait(false));
                        // Setup runs before the reply is returned, so callers always get a
                        // prepared reply; an exception from Setup also ends in "-3".
                        response.Setup();
                        return response;
                    }
                }
                catch (Exception)
                {
                }
                // Reached for an error status and for any exception while reading, parsing or
                // setting up the reply.
                return Failed<TResponse>("-3", Message.Error_ServerBusy);
            }
        }

        private static TResponse Failed<TResponse>(string result, Message message) where TResponse : IC_O_00R, new()
        {
            // The failed reply is a new TResponse with its own defaults and only result and
            // message set, so callers read it like any server reply.
            return new TResponse { result = result, message = MessageCentre.GetInstance().Get(message) };
        }
    }
}
