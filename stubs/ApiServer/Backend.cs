// Stand-in for the app's backend (not reachable here): answers each IC_O_NN request that ApiCentre
// sends, computed from the made-up data in data/ and from the request; member changes (favourites,
// profile, watch list, saved strategies, strategy sort and delete, notification flags, bindings,
// fruit-machine draws) are kept in memory for the run.
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

sealed class ApiError(string code, string message) : Exception(message)
{
    public string Code => code;
}

sealed class Backend
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    const string NoSession = "會員憑證已失效，請重新登入";
    // Requests answered without a signed-in member: those the app also sends before sign-in (its
    // IC_O_00_LOGIN ones: login, LINE sign-in, marquee, research reports, stock view, version), the
    // stock list and the H5 token exchange.
    static readonly HashSet<string> Open = ["IC_O_02", "IC_O_26", "IC_O_39", "IC_O_40", "IC_O_41", "IC_O_49", "IC_O_60", "IC_O_66", "IC_O_69"];

    readonly JsonArray members, days, lineUsers;
    readonly JsonObject details, picking, news, videos, msgs, app;
    readonly Dictionary<string, JsonObject> stocks = [], sessions = [], h5Tokens = [];
    // Tokens of the sessions signed in with LINE.
    readonly HashSet<string> lineSessions = [];

    public Backend(string dir)
    {
        JsonNode Load(string name) => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, name + ".json")), null, new() { CommentHandling = JsonCommentHandling.Skip });
        members = Load("members").AsArray();
        lineUsers = Load("line").AsArray();
        var quotes = Load("stocks");
        days = quotes["days"].AsArray();
        foreach (var s in quotes["stocks"].AsArray()) stocks[S(s, "code")] = s.AsObject();
        details = Load("details").AsObject();
        picking = Load("picking").AsObject();
        news = Load("news").AsObject();
        videos = Load("videos").AsObject();
        msgs = Load("messages").AsObject();
        app = Load("app").AsObject();
    }

    /// <summary>The reply to POST /IC_O_NN, or null for a name no request has.</summary>
    public JsonObject Handle(string api, JsonObject q, string host)
    {
        lock (this)
        {
            var me = sessions.GetValueOrDefault(S(q, "memberToken"));
            string P(string key) => S(q, key);
            try
            {
                if (me == null && !Open.Contains(api)) throw new ApiError("912", NoSession);
                object payload = api switch
                {
                    "IC_O_02" => Login(P("idno"), P("pwd")),
                    "IC_O_04" => new { IC_O_04R_SetupDatum = Watch(me) },
                    "IC_O_05" => ChangeWatch(me["watch"].AsObject(), P("action"), P("group"), P("stock"), P("newGroup")),
                    "IC_O_06" => OrderWatch(me["watch"].AsObject(), A(q, "groupList").Select(g => S(g, "name"))),
                    "IC_O_07" => new { IC_O_07R_Datums = Basic(Code(P("stockId"))) },
                    "IC_O_08" => new { dataList = Legal(Code(P("stockId"))) },
                    "IC_O_09" => new { dataList = Margin(Code(P("stockId")), P("period")) },
                    "IC_O_10" => new { dataList = Revenue(Code(P("stockId")), P("period")) },
                    "IC_O_11" => new { dataList = Ratios(Code(P("stockId")), P("kind")) },
                    "IC_O_12" => Modules(me),
                    "IC_O_13" => ModuleFilters(me, P("moduleId")),
                    "IC_O_14" => FilterResult(P("filterId")),
                    "IC_O_17" => Favourite(me, "modules", "moduleId", P("action"), P("moduleId")),
                    "IC_O_18" => Favourite(me, "filters", "filterId", P("action"), P("filterId")),
                    "IC_O_19" => new { strategyList = Conditions(P("strategyType")) },
                    "IC_O_20" => new { strategyList = StrategyList(Strategy(me, P("memberStrategyId"))) },
                    "IC_O_21" => RunStrategy(P("memberStrategyId") == "" ? new JsonObject { ["conditions"] = Chosen(q["conditions"]) } : Strategy(me, P("memberStrategyId"))),
                    "IC_O_22" => new { dataList = A(me, "strategies").Select(s => new { memberStrategyId = S(s, "memberStrategyId"), name = S(s, "name"), sort = S(s, "sort") }) },
                    "IC_O_23" => SaveStrategy(me, P("memberStrategyId"), P("name"), Chosen(q["conditions"])),
                    "IC_O_24" => Done(me["strategies"].AsArray().Remove(Strategy(me, P("memberStrategyId")))),
                    "IC_O_26" => new { dataList = stocks.Values.Where(s => s["etf"] != null).Select(s => new { code = S(s, "code"), name = S(s, "name"), market = S(s, "market"), etf = (bool)s["etf"] }) },
                    "IC_O_27" => new { dataList = News(P("keyword"), P("category")) },
                    "IC_O_30" => Videos(P("pageIndex"), P("pageSize"), P("categoryId"), P("keyword"), true),
                    "IC_O_31" => new { dataList = A(videos, "categories").Select(c => new { id = S(c, "id"), name = S(c, "name") }) },
                    "IC_O_32" => Videos(P("pageIndex"), P("pageSize"), P("categoryId"), P("keyword"), false),
                    "IC_O_33" => new { dataList = P("stocks").Split(';').Select(f => f.Split(',')[0]).Where(stocks.ContainsKey).Select(Quote) },
                    "IC_O_36" => new { dataList = Candles(Code(P("stock")), P("cycle"), P("count")) },
                    "IC_O_37" => UpdateProfile(me, P("image"), P("email"), P("mobile"), P("birthday"), P("gender")),
                    "IC_O_38" => new { name = S(me, "name"), imageDataType = S(me, "imageDataType"), image = S(me, "image"), email = S(me, "email"), mobile = S(me, "mobile"), birthday = S(me, "birthday"), gender = S(me, "gender") },
                    "IC_O_39" => new { dataList = app["marquee"] },
                    "IC_O_40" => new { dataList = app["reports"] },
                    "IC_O_41" => Find(app, "reports", "id", P("id")),
                    "IC_O_43" => new { dataList = A(news, "categories").Select(c => new { id = S(c, "id"), name = S(c, "name") }) },
                    "IC_O_48" => Done(Strategy(me, P("memberStrategyId"))["sort"] = int.TryParse(P("sort"), out var sort) ? sort.ToString() : throw Bad()),
                    "IC_O_49" => Done(Code(P("stock"))),
                    "IC_O_50" => new { tabList = A(msgs, "tabs").Select(t => MessageTab(me, t)) },
                    "IC_O_51" => Done(me["flags"][Item(P("id"))["itemId"].ToString()] = P("flag") is "0" or "1" ? P("flag") : throw Bad()),
                    "IC_O_52" => MessageList(P("categoryId"), P("itemId")),
                    "IC_O_53" => MessageDetail(Message(P("itemId"), P("id"))),
                    "IC_O_57" => new { newsList = Strs(Message(P("itemId"), P("id")), "news").Select(RelatedNews) },
                    "IC_O_58" => new { dataList = Events(Message(P("itemId"), P("id"))) },
                    "IC_O_59" => new { detailContent = S(Message(P("itemId"), P("id")), "detail").Replace("{host}", host) },
                    "IC_O_60" => new { iosVersion = S(app, "iosVersion"), androidVersion = S(app, "androidVersion") },
                    "IC_O_62" => new { dataList = A(app, "prizes").Where(p => S(p, "image") != "").Select(p => new { image = S(p, "image"), name = S(p, "name"), RewardIcon = S(p, "icon"), RewardCount = me["rewards"][S(p, "id")]?.ToString() ?? "0" }) },
                    "IC_O_63" => new { dataList = A(me, "rewardHistory").Select(h => (p: Find(app, "prizes", "id", h[0].ToString()), date: h[1].ToString())).Select(x => new { image = S(x.p, "image"), name = S(x.p, "name"), x.date }) },
                    "IC_O_64" => new { loginType = lineSessions.Contains(P("memberToken")) ? "4" : S(me, "loginType"), bindAccount = S(me, "bindAccount"), bindFb = S(me, "bindFb"), bindLine = S(me, "bindLine") != "" ? "1" : "0" },
                    "IC_O_65" => Bind(me, P("bindType"), P("bindId")),
                    "IC_O_66" => LineLogin(P("lineId")),
                    "IC_O_69" => ExchangeH5(P("h5Token")),
                    _ => null,
                };
                if (payload == null) return null;
                var reply = new JsonObject { ["result"] = "0", ["message"] = "" };
                foreach (var (key, value) in JsonSerializer.SerializeToNode(payload).AsObject().ToList())
                    reply[key] = value?.DeepClone();
                return reply;
            }
            catch (ApiError e)
            {
                return new JsonObject { ["result"] = e.Code, ["message"] = e.Message };
            }
        }
    }

    #region data helpers
    static string S(JsonNode n, string key) => n?[key] is JsonValue v ? v.ToString() : "";
    static IEnumerable<JsonNode> A(JsonNode n, string key) => n?[key] as JsonArray ?? [];
    static IEnumerable<string> Strs(JsonNode n, string key) => A(n, key).Select(x => x.ToString());
    static string F2(double v) => v.ToString("0.00", Inv);
    static string N(double v) => v.ToString("#,0", Inv);
    static ApiError Bad(string what = "參數錯誤") => new("901", what);
    static object Done(object _) => new { };
    static JsonNode Find(JsonNode n, string key, string field, string value) =>
        A(n, key).FirstOrDefault(x => S(x, field) == value) ?? throw Bad("查無此資料");

    public string Name(string code) => S(stocks[code], "name");
    public bool IsStock(string code) => stocks.TryGetValue(code, out var s) && s["etf"] != null;
    string Code(string asked) => asked.Split(',')[0] is var c && stocks.ContainsKey(c) ? c : throw Bad("查無此股票");
    JsonNode Detail(string code) => details[code] ?? throw Bad("查無此股票資料");
    DateTime Day(int i) => DateTime.ParseExact(days[i].ToString(), "yyyyMMdd", Inv);

    /// <summary>The period a day belongs to, which is also its row label: D day, W the week's Monday,
    /// M month, Q quarter, H half year, Y year.</summary>
    static string Period(DateTime d, string p) => p switch
    {
        "D" => d.ToString("yyyy/MM/dd", Inv),
        "W" => d.AddDays(-(((int)d.DayOfWeek + 6) % 7)).ToString("yyyy/MM/dd", Inv),
        "M" => d.ToString("yyyy/MM", Inv),
        "Q" => $"{d.Year}Q{(d.Month + 2) / 3}",
        "H" => $"{d.Year}H{(d.Month + 5) / 6}",
        "Y" => $"{d.Year}",
        _ => throw Bad(),
    };

    /// <summary>Builds a row V1, Vfirst, Vfirst+1 … from the values, stepping over V{skip}.</summary>
    static JsonObject Vs(string v1, int first, IEnumerable<string> values, int skip = 0)
    {
        var row = new JsonObject { ["V1"] = v1 };
        foreach (var v in values)
        {
            if (first == skip) first++;
            row[$"V{first++}"] = v;
        }
        return row;
    }
    #endregion

    #region quotes and stock detail
    public List<(DateTime d, double o, double h, double l, double c, long v)> Bars(string code) =>
        stocks[code]["bars"].AsArray().Select((b, i) => (Day(i), (double)b[0], (double)b[1], (double)b[2], (double)b[3], (long)b[4])).ToList();

    /// <summary>Today's quote from the last daily bar, the previous close from the bar before; prices
    /// are sent scaled by 100, limits at ±10% of the previous close.</summary>
    public object Quote(string code)
    {
        var bars = Bars(code);
        var (d, o, h, l, c, v) = bars[^1];
        var pc = bars[^2].c;
        string X(double p) => Math.Round(p * 100).ToString(Inv);
        return new { ID = code, Date = d.ToString("yyyyMMdd", Inv), T = "133000", SF = "0", PC = X(pc), U = X(pc * 1.1), D = X(pc * 0.9), O = X(o), H = X(h), L = X(l), P = X(c), TV = v.ToString(), SIMT = "", SIMP = "", ETV = v.ToString() };
    }

    /// <summary>K-line bars: cycle 8 daily, 9 weekly, 10 monthly, the last count of them.</summary>
    IEnumerable<object> Candles(string code, string cycle, string count)
    {
        var p = cycle switch { "8" => "D", "9" => "W", "10" => "M", _ => throw Bad() };
        var n = int.TryParse(count, out var k) && k > 0 ? k : throw Bad();
        var bars = Bars(code).GroupBy(b => Period(b.d, p)).Select(g => new
        {
            D = g.Last().d.ToString("yyyyMMdd", Inv), O = F2(g.First().o), H = F2(g.Max(b => b.h)), L = F2(g.Min(b => b.l)), C = F2(g.Last().c), V = g.Sum(b => b.v).ToString(),
        }).ToList();
        return bars.Skip(Math.Max(0, bars.Count - n));
    }

    IEnumerable<object> Basic(string code) =>
        new[] { new { Title = "股票代號", Content = code }, new { Title = "市場別", Content = S(stocks[code], "market") == "OTC" ? "上櫃" : "上市" } }
            .Concat(A(Detail(code), "basic").Select(b => new { Title = b[0].ToString(), Content = b[1].ToString() }));

    /// <summary>Institutional trades of the last days, newest first; dealers (V6/V7) are the sum of
    /// their own (V9/V10) and hedging (V11/V12) trades.</summary>
    IEnumerable<JsonObject> Legal(string code)
    {
        var rows = A(Detail(code), "legal").Select(r => r.AsArray().Select(x => (long)x).ToArray()).ToList();
        return rows.Select((v, i) => Vs(Period(Day(days.Count - rows.Count + i), "D"), 2,
            new long[] { v[0], v[1], v[2], v[3], v[4] + v[6], v[5] + v[7], v[4], v[5], v[6], v[7] }.Select(x => N(x)), skip: 8)).Reverse();
    }

    /// <summary>Margin and short trades summed by period; balances run from the start balances and are
    /// taken at each period's last day.</summary>
    IEnumerable<JsonObject> Margin(string code, string period)
    {
        var m = Detail(code)["margin"];
        var start = m["start"].AsArray().Select(x => (long)x).ToArray();
        long margin = start[0], shorts = start[2];
        var flows = A(m, "flows").Select(r => r.AsArray().Select(x => (long)x).ToArray()).ToList();
        var rows = flows.Select((f, i) => (d: Day(days.Count - flows.Count + i), f, margin: margin += f[0] - f[1] - f[2], shorts: shorts += f[3] - f[4] - f[5])).ToList();
        return rows.GroupBy(x => Period(x.d, period)).Select(g =>
        {
            long Sum(int k) => g.Sum(x => x.f[k]);
            return Vs(g.Key, 4, new[] { Sum(0), Sum(1), Sum(2), g.Last().margin, start[1], Sum(3), Sum(4), Sum(5), g.Last().shorts, Sum(6) }.Select(x => N(x)));
        }).Reverse();
    }

    /// <summary>Revenue (V2) by month, quarter or year (whole periods only), newest first, with growth
    /// in percent on the period before (V3) and on the same period a year before (V4).</summary>
    IEnumerable<object> Revenue(string code, string period)
    {
        var size = period switch { "M" => 1, "Q" => 3, "Y" => 12, _ => throw Bad() };
        var revenue = Detail(code)["revenue"];
        if (revenue == null) return [];
        var from = DateTime.ParseExact(S(revenue, "from"), "yyyy/MM", Inv);
        var sums = A(revenue, "values").Select((v, i) => (d: from.AddMonths(i), v: (double)v))
            .GroupBy(x => Period(x.d, period)).Where(g => g.Count() == size).Select(g => (key: g.Key, sum: g.Sum(x => x.v))).ToList();
        string Growth(int i, int back) => i >= back ? F2((sums[i].sum / sums[i - back].sum - 1) * 100) : "";
        return sums.Select((s, i) => new { V1 = s.key, V2 = N(s.sum), V3 = Growth(i, 1), V4 = Growth(i, 12 / size), V5 = Name(code) })
            .Reverse().Take(12);
    }

    /// <summary>Financial ratios by quarter, or by year: ratios averaged over the year's quarters,
    /// earnings per share (V12) summed, book value per share (V13) at the last quarter.</summary>
    IEnumerable<JsonObject> Ratios(string code, string kind)
    {
        var quarters = A(Detail(code), "ratios").Select(r => (label: r[0].ToString(), v: r.AsArray().Skip(1).Select(x => (double)x).ToArray())).ToList();
        var rows = kind switch
        {
            "Q" => quarters,
            "Y" => quarters.GroupBy(q => q.label[..4]).Select(g => (label: g.Key, v: Enumerable.Range(0, 12)
                .Select(k => k == 10 ? g.Sum(q => q.v[k]) : k == 11 ? g.Last().v[k] : g.Average(q => q.v[k])).ToArray())).ToList(),
            _ => throw Bad(),
        };
        return rows.Select(r => Vs(r.label, 2, r.v.Select(F2))).Reverse();
    }
    #endregion

    #region members
    object Login(string idno, string pwd)
    {
        var m = members.FirstOrDefault(x => string.Equals(S(x, "idno"), idno, StringComparison.OrdinalIgnoreCase) && S(x, "pwd") == pwd)?.AsObject()
            ?? throw new ApiError("1", "[E001]身分證字號或密碼錯誤，請重新輸入<br/>");
        return NewSession(m);
    }

    /// <summary>Sign-in with LINE: the member whose bindLine is the LINE user.</summary>
    object LineLogin(string lineId)
    {
        var m = members.FirstOrDefault(x => lineId != "" && S(x, "bindLine") == lineId)?.AsObject()
            ?? throw new ApiError("911", "此LINE帳號尚未綁定會員，請先以會員帳號登入，再於帳號綁定綁定LINE");
        return NewSession(m, line: true);
    }

    object NewSession(JsonObject m, bool line = false)
    {
        var token = Guid.NewGuid().ToString("N");
        sessions[token] = m;
        if (line) lineSessions.Add(token);
        return new { memberToken = token, h5Token = NewH5Token(m) };
    }

    /// <summary>Binds a sign-in method to the member: type "1" a member account (bindId the token of
    /// its sign-in), "4" a LINE user of LINE's data (bindId its id).</summary>
    object Bind(JsonObject me, string type, string bindId)
    {
        if (type == "1" && sessions.ContainsKey(bindId)) me["bindAccount"] = "1";
        else if (type == "4" && LineUser(bindId) != null) me["bindLine"] = bindId;
        else throw Bad();
        return new { };
    }

    /// <summary>The LINE user signed in on the phone: the one of LINE's data (line.json) with this id,
    /// the first when none is given, null for an unknown id.</summary>
    public JsonObject LineUser(string sub) => lineUsers.FirstOrDefault(u => sub == null || S(u, "sub") == sub)?.AsObject();

    public JsonObject Member(string token) => sessions.GetValueOrDefault(token ?? "");

    string NewH5Token(JsonObject member)
    {
        var token = Guid.NewGuid().ToString("N");
        h5Tokens[token] = member;
        return token;
    }

    public JsonObject H5Member(string idno, string token) =>
        h5Tokens.GetValueOrDefault(token ?? "") is { } m && S(m, "idno") == idno ? m : null;

    object ExchangeH5(string token)
    {
        var m = h5Tokens.GetValueOrDefault(token) ?? throw new ApiError("912", NoSession);
        return new { idno = S(m, "idno"), h5Token = NewH5Token(m) };
    }

    IEnumerable<object> Watch(JsonObject me) =>
        me["watch"].AsObject().SelectMany(g => g.Value.AsArray().Select((s, i) => new { stock = s.ToString(), name = Name(s.ToString()), index = (i + 1).ToString(), group = g.Key }));

    object UpdateProfile(JsonObject me, string image, string email, string mobile, string birthday, string gender)
    {
        // A picked photo arrives as base64; an image name or address (with a dot) or nothing is a file.
        me["imageDataType"] = image == "" || image.Contains('.') ? "0" : "1";
        (me["image"], me["email"], me["mobile"], me["birthday"], me["gender"]) = (image, email, mobile, birthday, gender);
        return new { };
    }
    #endregion

    #region stock picking: modules, filters, strategies
    bool Has(JsonObject me, string list, string id) => Strs(me, list).Contains(id);

    object Modules(JsonObject me)
    {
        var all = A(picking, "modules").Select(m => new
        {
            moduleId = S(m, "moduleId"), moduleName = S(m, "moduleName"), description = S(m, "description"), img = S(m, "img"),
            IsFavorite = Has(me, "modules", S(m, "moduleId")),
            ExpiredBlock = DateTime.ParseExact(S(m, "expireDate"), "yyyy/MM/dd", Inv) < DateTime.Today,
        }).ToList();
        return new { dataList = all, favoriteList = all.Where(m => m.IsFavorite) };
    }

    object ModuleFilters(JsonObject me, string moduleId)
    {
        var m = Find(picking, "modules", "moduleId", moduleId);
        return new
        {
            moduleName = S(m, "moduleName"), description = S(m, "description"),
            dataList = Strs(m, "filters").Select(id => Find(picking, "filters", "filterId", id))
                .Select(f => new { filterId = S(f, "filterId"), filterName = S(f, "filterName"), IsFavorite = Has(me, "filters", S(f, "filterId")) }),
        };
    }

    object FilterResult(string filterId)
    {
        var f = Find(picking, "filters", "filterId", filterId);
        var codes = Strs(f, "stocks").ToList();
        return new
        {
            description = S(f, "description"), count = codes.Count.ToString(),
            fieldNameList = new[] { "代號", "股名", "收盤價" },
            fieldValueList = codes.Select(c => new[] { c, Name(c), F2(Bars(c)[^1].c) }),
        };
    }

    /// <summary>Action 0 adds the id to the member's favourites, 1 removes it.</summary>
    object Favourite(JsonObject me, string list, string idField, string action, string id)
    {
        Find(picking, list, idField, id);
        var favourites = me[list].AsArray();
        var node = favourites.FirstOrDefault(x => x.ToString() == id);
        if (action == "0" && node == null) favourites.Add(id);
        else if (action == "1" && node != null) favourites.Remove(node);
        else if (action is not ("0" or "1")) throw Bad();
        return new { };
    }

    /// <summary>A condition with its ranges; chosen values, when given, replace the defaults.</summary>
    static object Condition(JsonNode c, JsonNode chosen = null) => new
    {
        filterId = S(c, "filterId"), filterName = S(c, "filterName"), bs = S(c, "bs"),
        Range = A(c, "Range").Select((r, i) => new { Name = S(r, "Name"), Default = chosen?[i]?.ToString() ?? S(r, "Default"), Selection = S(r, "Selection") }),
    };

    IEnumerable<object> Conditions(string type)
    {
        var list = A(picking, "conditions").Where(c => S(c, "type") == type).ToList();
        return list.Count > 0 ? [new { strategyId = type, dataList = list.Select(c => Condition(c)) }] : throw Bad();
    }

    JsonObject Strategy(JsonObject me, string id) => Find(me, "strategies", "memberStrategyId", id).AsObject();

    IEnumerable<object> StrategyList(JsonObject strategy) =>
        strategy["conditions"].AsObject().Select(kv => (c: Find(picking, "conditions", "filterId", kv.Key), chosen: kv.Value))
            .GroupBy(x => S(x.c, "type")).Select(g => new { strategyId = g.Key, dataList = g.Select(x => Condition(x.c, x.chosen)) });

    /// <summary>The stocks that meet every condition of the strategy, with today's quote.</summary>
    object RunStrategy(JsonObject strategy)
    {
        var codes = strategy["conditions"].AsObject().Select(kv => Strs(Find(picking, "conditions", "filterId", kv.Key), "stocks"))
            .Aggregate((a, b) => a.Intersect(b)).ToList();
        return new
        {
            name = S(strategy, "name"), count = codes.Count.ToString(), strategyList = StrategyList(strategy),
            IC_O_21R_ValueDatas = codes.Select(c => (c, bars: Bars(c))).Select(x => new
            {
                股名 = Name(x.c), stockId = x.c, 成交 = F2(x.bars[^1].c), 漲跌 = (x.bars[^1].c > x.bars[^2].c ? "+" : "") + F2(x.bars[^1].c - x.bars[^2].c), 總量 = N(x.bars[^1].v),
            }),
        };
    }
    #endregion

    #region watch list and strategy changes
    /// <summary>Refills the watch list with these groups, in this order.</summary>
    static void Refill(JsonObject watch, List<(string name, JsonNode stocks)> groups)
    {
        watch.Clear();
        foreach (var (name, stocks) in groups) watch[name] = stocks;
    }

    /// <summary>ADD puts a listed stock at the end of the group (once), DEL takes one of its stocks
    /// out, UPD renames it in its place to newGroup (1 to 10 characters, no other group's name).</summary>
    object ChangeWatch(JsonObject watch, string action, string group, string stock, string newGroup)
    {
        var stocks = watch[group]?.AsArray() ?? throw Bad("查無此群組");
        var node = stocks.FirstOrDefault(s => s.ToString() == stock);
        switch (action)
        {
            case "ADD" when IsStock(stock):
                if (node == null) stocks.Add(stock);
                break;
            case "DEL" when node != null:
                stocks.Remove(node);
                break;
            case "UPD" when newGroup.Length is > 0 and <= 10 && watch[newGroup] == null:
                Refill(watch, watch.Select(g => (g.Key == group ? newGroup : g.Key, g.Value)).ToList());
                break;
            default:
                throw Bad();
        }
        return new { };
    }

    /// <summary>Puts the groups named first, in their order (an unknown name is refused); the others follow.</summary>
    object OrderWatch(JsonObject watch, IEnumerable<string> names)
    {
        var order = names.Select(n => watch[n] != null ? n : throw Bad("查無此群組")).Union(watch.Select(g => g.Key)).ToList();
        Refill(watch, order.Select(n => (n, watch[n])).ToList());
        return new { };
    }

    /// <summary>The conditions as sent, {filterId: [a value for each of its ranges]}: one at least, each known.</summary>
    JsonObject Chosen(JsonNode conditions)
    {
        var chosen = conditions is JsonObject { Count: > 0 } c ? c.DeepClone().AsObject() : throw Bad("請選擇一個條件");
        foreach (var (id, values) in chosen)
            if ((values as JsonArray)?.Count != A(Find(picking, "conditions", "filterId", id), "Range").Count()) throw Bad();
        return chosen;
    }

    /// <summary>A new strategy (no id) is added with no sort yet, which the list puts first; a saved one
    /// takes the name and conditions. The name must not be blank.</summary>
    object SaveStrategy(JsonObject me, string id, string name, JsonObject conditions)
    {
        if (name.Trim() == "") throw Bad("請輸入策略名稱");
        var strategy = id == "" ? new JsonObject { ["memberStrategyId"] = Guid.NewGuid().ToString("N")[..8], ["sort"] = "" } : Strategy(me, id);
        if (id == "") me["strategies"].AsArray().Add(strategy);
        (strategy["name"], strategy["conditions"]) = (name, conditions);
        return new { };
    }
    #endregion

    #region news and videos
    public JsonNode NewsItem(string keyid) => A(news, "news").FirstOrDefault(n => S(n, "keyid") == keyid);

    /// <summary>News of a category (the overview category, marked "all", or none: every category)
    /// whose title, content or related stock code or name holds the keyword.</summary>
    IEnumerable<object> News(string keyword, string category)
    {
        var all = category == "" || (bool?)Find(news, "categories", "id", category)["all"] == true;
        return A(news, "news").Where(n => (all || S(n, "category") == category)
                && (S(n, "title").Contains(keyword) || S(n, "content").Contains(keyword) || Strs(n, "stocks").Any(c => c == keyword || Name(c).Contains(keyword))))
            .Select(n => new { keyid = S(n, "keyid"), title = S(n, "title"), date = S(n, "date") });
    }

    object RelatedNews(string keyid)
    {
        var n = NewsItem(keyid);
        return new
        {
            keyid, title = S(n, "title"), date = S(n, "date"), color = "#6984A1",
            categoryName = S(Find(news, "categories", "id", S(n, "category")), "name"), dataList = StockRefs(n),
        };
    }

    /// <summary>One page (1-based) of the videos of a category (or all), featured ones only for
    /// IC_O_30, whose title holds the keyword. IC_O_30 sends the bare video id and the category name,
    /// IC_O_32 the embed address, as the app reads them.</summary>
    object Videos(string pageIndex, string pageSize, string categoryId, string keyword, bool featured)
    {
        var index = int.TryParse(pageIndex, out var i) && i > 0 ? i : throw Bad();
        var size = int.TryParse(pageSize, out var s) && s > 0 ? s : throw Bad();
        var list = A(videos, "videos").Where(v => (!featured || (bool)v["featured"]) && (categoryId == "" || S(v, "categoryId") == categoryId) && S(v, "title").Contains(keyword)).ToList();
        var page = list.Skip((index - 1) * size).Take(size);
        return new
        {
            pageIndex = index.ToString(), pageSize = size.ToString(), totalPages = ((list.Count + size - 1) / size).ToString(), totalCount = list.Count.ToString(),
            dataList = featured
                ? page.Select(v => (object)new { title = S(v, "title"), date = S(v, "date"), categoryName = S(Find(videos, "categories", "id", S(v, "categoryId")), "name"), youtubeId = S(v, "youtubeId") })
                : page.Select(v => new { id = S(v, "id"), title = S(v, "title"), date = S(v, "date"), categoryId = S(v, "categoryId"), youtubeId = "https://www.youtube.com/embed/" + S(v, "youtubeId") }),
        };
    }
    #endregion

    #region messages
    IEnumerable<object> StockRefs(JsonNode n) => Strs(n, "stocks").Select(c => new { id = c, name = Name(c) });

    JsonNode Item(string itemId) => A(msgs, "categories").SelectMany(c => A(c, "items")).FirstOrDefault(i => S(i, "itemId") == itemId) ?? throw Bad("查無此資料");

    IEnumerable<JsonNode> Messages(string itemId) => A(msgs, "messages").Where(m => S(m, "itemId") == itemId);

    JsonNode Message(string itemId, string id) => Messages(itemId).FirstOrDefault(m => S(m, "id") == id) ?? throw Bad("查無此訊息");

    /// <summary>A tab of the message centre: its categories and their items with message counts and
    /// the member's notification flag (on unless switched off).</summary>
    object MessageTab(JsonObject me, JsonNode tab)
    {
        var categories = Strs(tab, "categories").Select(id => Find(msgs, "categories", "id", id)).Select(c =>
        {
            var items = A(c, "items").Select(i => new
            {
                id = S(i, "itemId"), name = S(i, "itemName"), count = Messages(S(i, "itemId")).Count().ToString(), image = "", color = S(i, "color"),
                flag = me["flags"][S(i, "itemId")]?.ToString() ?? "1",
            }).ToList();
            return new { id = S(c, "id"), name = S(c, "name"), count = items.Sum(i => int.Parse(i.count)).ToString(), image = S(c, "image"), itemList = items };
        }).ToList();
        return new { name = S(tab, "name"), count = categories.Sum(c => int.Parse(c.count)).ToString(), categoryList = categories };
    }

    /// <summary>The items of a category and its messages, of one item when itemId is given.</summary>
    object MessageList(string categoryId, string itemId)
    {
        var items = A(Find(msgs, "categories", "id", categoryId), "items").ToList();
        if (itemId != "" && !items.Any(i => S(i, "itemId") == itemId)) throw Bad("查無此資料");
        return new
        {
            itemList = items.Select(i => new { itemId = S(i, "itemId"), itemName = S(i, "itemName"), itemImage = "", color = S(i, "color") }),
            msgList = items.Where(i => itemId == "" || S(i, "itemId") == itemId).SelectMany(i => Messages(S(i, "itemId")).Select(m => (i, m)))
                .OrderByDescending(x => S(x.m, "date")).Select(x => new
                {
                    itemId = S(x.i, "itemId"), itemName = S(x.i, "itemName"), itemImage = "", id = S(x.m, "id"), title = S(x.m, "title"),
                    content = S(x.m, "content"), date = S(x.m, "date"), color = S(x.i, "color"), dataList = StockRefs(x.m),
                }),
        };
    }

    /// <summary>The message and its stocks, each with the fields the message gives it in stockData
    /// (a G02 tag and colour, a G03 subscription price and period).</summary>
    object MessageDetail(JsonNode m) => new
    {
        id = S(m, "id"), title = S(m, "title"), content = S(m, "content"), date = S(m, "date"),
        dataList = Strs(m, "stocks").Select(c =>
        {
            var stock = m["stockData"]?[c]?.DeepClone() as JsonObject ?? [];
            (stock["id"], stock["name"]) = (c, Name(c));
            return stock;
        }),
    };

    /// <summary>The calendar events of the message's stocks, by date.</summary>
    IEnumerable<object> Events(JsonNode m) =>
        A(msgs, "events").Where(e => Strs(m, "stocks").Contains(S(e, "stock"))).OrderBy(e => S(e, "date")).Select(e => new
        {
            id = S(e, "stock"), name = Name(S(e, "stock")), itemId = S(m, "itemId"), EventName = S(e, "EventName"), date = S(e, "date"),
            dataList = new[] { new { id = S(e, "stock"), name = Name(S(e, "stock")) } },
        });
    #endregion

    #region fruit machine
    /// <summary>A prize drawn by weight, "銘謝惠顧" (no image) among them, recorded for the member: its
    /// count and, newest first, the history.</summary>
    public JsonNode Draw(JsonObject me)
    {
        var prizes = A(app, "prizes").ToList();
        var roll = Random.Shared.Next(prizes.Sum(p => (int)p["weight"]));
        var prize = prizes.First(p => (roll -= (int)p["weight"]) < 0);
        me["rewards"][S(prize, "id")] = ((int?)me["rewards"][S(prize, "id")] ?? 0) + 1;
        me["rewardHistory"].AsArray().Insert(0, new JsonArray(S(prize, "id"), DateTime.Now.ToString("yyyy/MM/dd HH:mm", Inv)));
        return prize;
    }

    public IEnumerable<(string name, string image)> Prizes => A(app, "prizes").Select(p => (S(p, "name"), S(p, "image")));
    #endregion
}
