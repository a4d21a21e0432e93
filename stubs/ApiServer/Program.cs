// Stand-in for the app's backend (not reachable here): the server program. It listens on 127.0.0.1,
// port 5080 or the one given by --port, answers ApiCentre's IC_O_NN requests (Backend.cs), serves the
// web pages the app opens (Pages.cs) and stands in for LINE's sign-in (Line.cs). Tests start it
// in-process with ApiServerHost.Start.
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

var at = Array.IndexOf(args, "--port");
using var server = ApiServerHost.Start(at >= 0 && at + 1 < args.Length ? int.Parse(args[at + 1]) : 5080, log: true);
await server.WaitForShutdownAsync();

public sealed class ApiServerHost : IDisposable
{
    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly WebApplication app;

    static int busy;

    ApiServerHost(WebApplication app) => this.app = app;

    /// <summary>True while no request is being answered, so a test can wait for the app's replies.</summary>
    public static bool Idle => Volatile.Read(ref busy) == 0;

    /// <summary>The address it listens on, e.g. http://127.0.0.1:5080.</summary>
    public string Url => app.Urls.First();

    /// <summary>Starts the server on 127.0.0.1 at the port (0 for a free one), reading the data folder
    /// copied beside this assembly; log writes the requests to the console.</summary>
    public static ApiServerHost Start(int port, bool log = false)
    {
        var builder = WebApplication.CreateBuilder();
        builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
        if (!log) builder.Logging.ClearProviders();
        var app = builder.Build();
        var backend = new Backend(Path.Combine(Path.GetDirectoryName(typeof(ApiServerHost).Assembly.Location), "data"));
        app.Use(async (ctx, next) =>
        {
            Interlocked.Increment(ref busy);
            try { await next(); } finally { Interlocked.Decrement(ref busy); }
        });
        // POST {API address}/IC_O_NN: the last path segment names the request, so any base path works.
        app.MapPost("/{**path}", async (HttpContext ctx, string path) =>
        {
            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            var request = string.IsNullOrWhiteSpace(body) ? new JsonObject()
                : JsonNode.Parse(body, new JsonNodeOptions { PropertyNameCaseInsensitive = true }).AsObject();
            var reply = backend.Handle(path.Split('/')[^1], request, $"{ctx.Request.Scheme}://{ctx.Request.Host}");
            return reply == null ? Results.NotFound() : Results.Text(reply.ToJsonString(Json), "application/json; charset=utf-8");
        });
        Pages.Map(app, backend);
        Line.Map(app, backend);
        app.StartAsync().GetAwaiter().GetResult();
        return new ApiServerHost(app);
    }

    public Task WaitForShutdownAsync() => app.WaitForShutdownAsync();

    public void Dispose()
    {
        app.StopAsync().GetAwaiter().GetResult();
        ((IDisposable)app).Dispose();
    }
}
