// Stand-in for the game's HTTP server (rentalixWorld/*.do): takes the proxied requests on port 8001 and answers loopback only.
// Other GET requests get the file at that path in the files/ folder beside it (the uploaded moment pictures), or 404.
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Web;

var port = args.Length > 0 ? int.Parse(args[0])
    : int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out var p) ? p : 8001;

var readOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip };
var writeOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
var dataPath = Path.Combine(AppContext.BaseDirectory, "data.json");
var filesPath = Path.Combine(AppContext.BaseDirectory, "files");
var data = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(dataPath), readOptions)
    ?? throw new InvalidDataException("empty " + dataPath);

var listener = Start(port);
Console.WriteLine($"GameServer: {data.Users.Count} users, {data.Spots.Count} banana spots, listening on {string.Join(", ", listener.Prefixes)}");

while (true)
{
    var ctx = await listener.GetContextAsync();   // one request at a time: the data needs no locks
    try { Handle(ctx); }
    catch (Exception e) { Console.WriteLine($"error {ctx.Request.Url}: {e.Message}"); try { ctx.Response.Abort(); } catch { } }
}

static HttpListener Start(int port)
{
    var l = new HttpListener();
    l.Prefixes.Add($"http://*:{port}/");   // any Host: proxied requests name the game's own server
    try { l.Start(); return l; }
    catch (HttpListenerException)
    {
        l = new HttpListener();
        l.Prefixes.Add($"http://127.0.0.1:{port}/");
        l.Prefixes.Add($"http://localhost:{port}/");
        l.Start();
        return l;
    }
}

void Handle(HttpListenerContext ctx)
{
    var req = ctx.Request;
    var remote = req.RemoteEndPoint.Address;
    if (remote.IsIPv4MappedToIPv6) remote = remote.MapToIPv4();
    var fields = ReadFields(req);
    var endpoint = req.Url!.AbsolutePath.TrimEnd('/').Split('/')[^1];
    int status = 200;
    object body;
    byte[]? file = null;
    if (!IPAddress.IsLoopback(remote)) { status = 403; body = new { error = "loopback only" }; }
    else switch (endpoint)
    {
        case "getUserToolList.do":
            body = new { data = ToolsOf(fields["userId"]) };
            break;
        case "userUseTools.do":
        case "modifyToolsCount.do":
            body = new { result = UseUp(fields["userId"], fields["itemId"]) ? "1" : "0" };
            break;
        case "getUserNearToolList.do":
            if (!TryDouble(fields["latitude"], out var lat) || !TryDouble(fields["longitude"], out var lon))
            { status = 400; body = new { error = "latitude and longitude are required numbers" }; break; }
            body = new
            {
                data = data.Spots
                    .Select(s => (s, d: Haversine(lat, lon, s.Latitude, s.Longitude)))
                    .Where(x => x.d <= data.NearRadiusMetres)
                    .OrderBy(x => x.d)
                    .Select(x => new
                    {
                        itemId = x.s.ItemId, itemName = x.s.ItemName, longitude = x.s.Longitude,
                        latitude = x.s.Latitude, skillRange = x.s.SkillRange, distance = Math.Round(x.d, 1)
                    })
                    .ToList()
            };
            break;
        default:
            var local = Path.Combine(filesPath, Uri.UnescapeDataString(req.Url.AbsolutePath).TrimStart('/'));
            if (req.HttpMethod == "GET" && File.Exists(local)) { file = File.ReadAllBytes(local); body = new { file = req.Url.AbsolutePath, length = file.Length }; }
            else { status = 404; body = new { error = (req.HttpMethod == "GET" ? "no file " : "unknown endpoint ") + endpoint }; }
            break;
    }
    var json = JsonSerializer.Serialize(body, writeOptions);
    var bytes = file ?? Encoding.UTF8.GetBytes(json);
    ctx.Response.StatusCode = status;
    ctx.Response.ContentType = file != null ? "application/octet-stream" : "application/json; charset=utf-8";
    ctx.Response.ContentLength64 = bytes.Length;
    ctx.Response.OutputStream.Write(bytes);
    ctx.Response.Close();
    var shown = string.Join("&", fields.AllKeys.Select(k => $"{k}={fields[k]}"));
    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {remote} {req.HttpMethod} {req.RawUrl} [{shown}] -> {status} {(json.Length > 160 ? json[..160] + "…" : json)}");
}

// Query-string fields plus url-encoded form fields of the body (what WWWForm posts).
static NameValueCollection ReadFields(HttpListenerRequest req)
{
    var fields = HttpUtility.ParseQueryString(req.Url?.Query ?? "");
    if (req.HasEntityBody)
    {
        using var reader = new StreamReader(req.InputStream, Encoding.UTF8);
        var text = reader.ReadToEnd();
        if (!(req.ContentType ?? "").StartsWith("multipart/", StringComparison.OrdinalIgnoreCase))
            fields.Add(HttpUtility.ParseQueryString(text));
    }
    return fields;
}

List<Tool> ToolsOf(string? userId) =>
    userId != null && data.Users.TryGetValue(userId.Trim(), out var tools) ? tools : new List<Tool>();

// Removes that item from the user's tools (kept in memory while the server runs); false when the user has none.
bool UseUp(string? userId, string? itemId)
{
    var tools = ToolsOf(userId);
    var i = tools.FindIndex(t => t.ItemId == itemId?.Trim());
    if (i < 0) return false;
    tools.RemoveAt(i);
    return true;
}

static bool TryDouble(string? s, out double v) =>
    double.TryParse(s?.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) && double.IsFinite(v);

static double Haversine(double lat1, double lon1, double lat2, double lon2)
{
    const double R = 6371000.0;
    double rad(double d) => d * Math.PI / 180.0;
    var dLat = rad(lat2 - lat1);
    var dLon = rad(lon2 - lon1);
    var a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(dLon / 2), 2);
    return 2 * R * Math.Asin(Math.Min(1, Math.Sqrt(a)));
}

record Tool(string ItemId, string ItemName, int SkillRange);
record Spot(string ItemId, string ItemName, double Longitude, double Latitude, int SkillRange);
record ServerData(double NearRadiusMetres, Dictionary<string, List<Tool>> Users, List<Spot> Spots);
