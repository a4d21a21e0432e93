// Stand-in for the app's backend (not reachable here): the plain web pages the app's web views open,
// from the same data: the H5 order page and its Login.aspx (ApiCentre.H5Url = {server}/H5), a news
// article by keyid (NewsUrl = {server}/News) and the fruit machine (GetFruitMachineDomain() =
// {server}/FruitMachine), whose draw answers with the icslot:// address the app's web view reads.
using System.Net;
using System.Text.Json;

static class Pages
{
    static string E(string s) => WebUtility.HtmlEncode(s);

    static IResult Html(string title, string body) => Results.Content(
        $"<!DOCTYPE html><html lang=\"zh-Hant\"><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>{E(title)}</title></head><body><h1>{E(title)}</h1>{body}</body></html>",
        "text/html; charset=utf-8");

    static IResult LoginForm(string error) => Html("會員登入",
        (error == "" ? "" : $"<p>{E(error)}</p>") +
        "<form method=\"post\" action=\"/H5/Login.aspx?source=z2\"><p>身分證字號 <input name=\"idno\"></p><p>密碼 <input name=\"pwd\" type=\"password\"></p><button>登入</button></form>");

    /// <summary>The order page for the member the H5 token belongs to; a posted order is checked and
    /// confirmed.</summary>
    static IResult Order(Backend backend, Func<string, string> value, bool posted)
    {
        lock (backend)
        {
            var member = backend.H5Member(value("IdNo"), value("ToKen"));
            if (member == null)
                return Html("交易下單", "<p>登入憑證無效或已逾時，請重新登入。</p><p><a href=\"/H5/Login.aspx?source=z2\">重新登入</a></p>");
            var code = value("StockID");
            var known = backend.IsStock(code);
            var close = known ? backend.Bars(code)[^1].c : 0;
            var result = "";
            if (posted)
                result = known && value("Side") is "B" or "S" && int.TryParse(value("Qty"), out var qty) && qty > 0 && double.TryParse(value("Price"), out var price) && price > 0
                    ? $"<p>委託已送出：{(value("Side") == "B" ? "買進" : "賣出")} {E(code)} {E(backend.Name(code))} {qty} 張，價格 {price}</p>"
                    : "<p>委託內容有誤，請重新輸入。</p>";
            var quote = known ? $"<p>{E(code)} {E(backend.Name(code))} 成交 {close:0.00}</p>" : "";
            return Html("交易下單", $"<p>{E(member["name"].ToString())} 您好</p>{result}{quote}" +
                $"<form method=\"post\" action=\"/H5\"><input type=\"hidden\" name=\"IdNo\" value=\"{E(value("IdNo"))}\"><input type=\"hidden\" name=\"ToKen\" value=\"{E(value("ToKen"))}\">" +
                $"<p>股票代號 <input name=\"StockID\" value=\"{E(code)}\"></p><p><select name=\"Side\"><option value=\"B\">買進</option><option value=\"S\">賣出</option></select></p>" +
                $"<p>價格 <input name=\"Price\" value=\"{(known ? close.ToString("0.00") : "")}\"></p><p>張數 <input name=\"Qty\" value=\"1\"></p><button>送出委託</button></form>");
        }
    }

    public static void Map(WebApplication app, Backend backend)
    {
        app.MapGet("/H5", (HttpRequest r) => Order(backend, k => r.Query[k].ToString(), false));
        app.MapPost("/H5", async (HttpRequest r) =>
        {
            var form = await r.ReadFormAsync();
            return Order(backend, k => form[k].ToString(), true);
        });
        app.MapGet("/H5/Login.aspx", () => LoginForm(""));
        app.MapPost("/H5/Login.aspx", async (HttpRequest r) =>
        {
            var form = await r.ReadFormAsync();
            lock (backend)
            {
                var member = backend.CheckLogin(form["idno"].ToString(), form["pwd"].ToString());
                return member == null ? LoginForm("身分證字號或密碼錯誤，請重新輸入")
                    : Results.Redirect($"/H5?IdNo={Uri.EscapeDataString(member["idno"].ToString())}&Source=z2&ToKen={backend.NewH5Token(member)}");
            }
        });
        app.MapGet("/News", (HttpRequest r) =>
        {
            lock (backend)
            {
                var news = backend.NewsItem(r.Query["keyid"].ToString());
                if (news == null) return Html("即時新聞", "<p>查無此新聞</p>");
                var stocks = news["stocks"].AsArray().Select(s => $"{s} {backend.Name(s.ToString())}").ToList();
                return Html(news["title"].ToString(), $"<p>{E(news["date"].ToString())}</p><p>{E(news["content"].ToString())}</p>" +
                    (stocks.Count > 0 ? $"<p>相關個股：{E(string.Join("、", stocks))}</p>" : ""));
            }
        });
        app.MapGet("/FruitMachine", () => Html("幸運水果機",
            "<ul>" + string.Concat(backend.Prizes.Where(p => p.image != "").Select(p => $"<li>{E(p.name)}</li>")) + "</ul><p><a href=\"/FruitMachine/Draw\">開始</a></p>"));
        app.MapGet("/FruitMachine/Draw", () =>
        {
            var prize = backend.Draw();
            var won = prize["image"].ToString() != "";
            var reward = JsonSerializer.Serialize(new
            {
                type = won ? "1" : "0", title = won ? "恭喜中獎" : "銘謝惠顧", img = prize["image"].ToString(),
                msg = won ? "恭喜您抽中獎品！" : "再接再厲，明天再來！", prizeName = prize["name"].ToString(),
            });
            return Results.Redirect("icslot://" + Uri.EscapeDataString(reward));
        });
    }
}
