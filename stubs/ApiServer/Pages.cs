// Stand-in for the app's backend (not reachable here): the plain web pages the app's web views open,
// from the same data: the H5 order page (ApiCentre.H5Url = {server}/H5), a news
// article by keyid (NewsUrl = {server}/News) and the fruit machine (GetFruitMachineDomain() =
// {server}/FruitMachine?memberToken=…), whose draw is recorded for the member and answers with the
// icslot:// address the app's web view reads.
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

static class Pages
{
    static string E(string s) => WebUtility.HtmlEncode(s);

    static IResult Html(string title, string body) => Results.Content(
        $"<!DOCTYPE html><html lang=\"zh-Hant\"><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\"><title>{E(title)}</title></head><body><h1>{E(title)}</h1>{body}</body></html>",
        "text/html; charset=utf-8");

    /// <summary>The order page for the member the H5 token belongs to, with the stock's last close.</summary>
    static IResult Order(Backend backend, Func<string, string> value)
    {
        lock (backend)
        {
            var member = backend.H5Member(value("IdNo"), value("ToKen"));
            if (member == null)
                return Html("交易下單", "<p>登入憑證無效或已逾時，請重新登入。</p>");
            var code = value("StockID");
            var quote = backend.IsStock(code) ? $"<p>{E(code)} {E(backend.Name(code))} 成交 {backend.Bars(code)[^1].c:0.00}</p>" : "";
            return Html("交易下單", $"<p>{E(member["name"].ToString())} 您好</p>{quote}");
        }
    }

    public static void Map(WebApplication app, Backend backend)
    {
        app.MapGet("/H5", (HttpRequest r) => Order(backend, k => r.Query[k].ToString()));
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
        app.MapGet("/FruitMachine", (HttpRequest r) => Html("幸運水果機",
            "<ul>" + string.Concat(backend.Prizes.Where(p => p.image != "").Select(p => $"<li>{E(p.name)}</li>")) +
            $"</ul><p><a href=\"/FruitMachine/Draw?memberToken={Uri.EscapeDataString(r.Query["memberToken"].ToString())}\">開始</a></p>"));
        app.MapGet("/FruitMachine/Draw", (HttpRequest r) =>
        {
            JsonNode prize;
            lock (backend)
            {
                var me = backend.Member(r.Query["memberToken"]);
                if (me == null)
                    return Html("幸運水果機", "<p>會員憑證已失效，請重新登入</p>");
                prize = backend.Draw(me);
            }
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
