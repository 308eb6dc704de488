// Stand-in for the company's web service, which can't be had here. It has only the endpoints that
// JalbeVel.Clases.ApiRest calls and keeps everything in memory, seeded from seed.json: one company
// user, the language texts, the company's sync settings and its column mapping rows.
// Start it with: dotnet run --project stubs/ApiServer -- --urls http://127.0.0.1:5187
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();

var seed = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")))!;
var users = seed["users"]!.AsArray();
var langs = seed["langs"]!;
var settings = seed["settings"]!.AsArray().ToDictionary(s => (long)s!["company_id"]!, s => s!);
var tables = seed["tables"]!.AsArray().Select(t => t!.AsObject()).ToList();
var tokens = new Dictionary<string, long>();
// "company/kind" -> group key -> row key -> row
var stored = new Dictionary<string, Dictionary<string, Dictionary<string, JsonNode>>>();
var gate = new object();

object Reply(JsonNode? data, string messaje = "OK") => new { status = 1, messaje, data };
long CompanyOf(HttpContext ctx) => (long)ctx.Items["company"]!;

// Every endpoint but the login needs a token that the login gave; the token tells the company.
app.Use(async (ctx, next) =>
{
    if (ctx.Request.Path != "/api/login")
    {
        string header = ctx.Request.Headers.Authorization.ToString();
        long company;
        bool known;
        lock (gate) known = tokens.TryGetValue(header.StartsWith("Bearer ") ? header[7..] : "", out company);
        if (!known)
        {
            ctx.Response.StatusCode = 401;
            return;
        }
        ctx.Items["company"] = company;
    }
    await next();
});

app.MapPost("/api/login", (JsonObject body) =>
{
    var user = users.FirstOrDefault(u => string.Equals((string?)u!["email"], (string?)body["email"], StringComparison.OrdinalIgnoreCase));
    if (user == null || (string?)user["password"] != (string?)body["password"])
        return Results.Ok(new { status = 0, messaje = "Invalid email or password", data = (object?)null });
    string token = Guid.NewGuid().ToString("N");
    lock (gate) tokens[token] = (long)user["company_id"]!;
    var usuario = user.DeepClone().AsObject();
    usuario.Remove("password");
    usuario["token"] = token;
    return Results.Ok(Reply(new JsonObject { ["token"] = token, ["usuario"] = usuario }));
});

app.MapGet("/api/langs", () => Results.Ok(Reply(langs)));

app.MapGet("/api/syncsettings", (HttpContext ctx) =>
{
    lock (gate) return Results.Ok(Reply(settings.GetValueOrDefault(CompanyOf(ctx))?.DeepClone()));
});

app.MapPost("/api/syncsettings", (HttpContext ctx, JsonObject body) =>
{
    body["company_id"] = CompanyOf(ctx);
    lock (gate) settings[CompanyOf(ctx)] = body;
    return Results.Ok(Reply(null, "Settings saved"));
});

app.MapGet("/api/synctables", (HttpContext ctx) =>
{
    lock (gate)
        return Results.Ok(Reply(new JsonArray(tables.Where(t => (long)t["company_id"]! == CompanyOf(ctx))
            .OrderBy(t => (int)t["tabla"]!).ThenBy(t => (int)t["columnId"]!)
            .Select(t => t.DeepClone()).ToArray())));
});

// Each row replaces the company's row with the same tabla and columnId.
app.MapPost("/api/synctables", (HttpContext ctx, JsonArray body) =>
{
    lock (gate)
    {
        foreach (var row in body.Select(r => r!.DeepClone().AsObject()))
        {
            row["company_id"] = CompanyOf(ctx);
            tables.RemoveAll(t => (long)t["company_id"]! == CompanyOf(ctx) && (int)t["tabla"]! == (int)row["tabla"]! && (int)t["columnId"]! == (int)row["columnId"]!);
            tables.Add(row);
        }
    }
    return Results.Ok(Reply(null, "Tables saved"));
});

// Rows are kept under their group key and, within it, their row key; a key sent again replaces
// its row. The reply's data is the number of rows stored by this call.
IResult Store(HttpContext ctx, JsonArray rows, string kind, string groupField, string? keyField)
{
    lock (gate)
    {
        string name = CompanyOf(ctx) + "/" + kind;
        if (!stored.TryGetValue(name, out var groups))
            stored[name] = groups = new();
        var keys = new HashSet<(string, string)>();
        foreach (var row in rows)
        {
            string group = (string?)row?[groupField] ?? "", key = keyField == null ? "" : (string?)row?[keyField] ?? "";
            if (!groups.TryGetValue(group, out var lines))
                groups[group] = lines = new();
            lines[key] = row!.DeepClone();
            keys.Add((group, key));
        }
        return Results.Ok(Reply(keys.Count));
    }
}

app.MapPost("/api/sync/customers", (HttpContext ctx, JsonArray rows) => Store(ctx, rows, "customers", "code", null));
app.MapPost("/api/sync/products", (HttpContext ctx, JsonArray rows) => Store(ctx, rows, "products", "sku", null));
app.MapPost("/api/sync/orders", (HttpContext ctx, JsonArray rows) => Store(ctx, rows, "orders", "orderno", null));
app.MapPost("/api/sync/orderdetails", (HttpContext ctx, JsonArray rows) => Store(ctx, rows, "orderdetails", "orderno", "sku"));

app.Run();
