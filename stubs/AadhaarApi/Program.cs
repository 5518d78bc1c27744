// Local stand-in for the Aadhaar KYC API (Gridlines "boson" OTP flow) that
// Membership.Service.AadharService calls: POST {base}/aadhaar-api/boson/generate-otp and
// {base}/aadhaar-api/boson/submit-otp. It issues a random one-time code per transaction
// (printed to this log), checks it on submit and answers with the holder's details from
// identities.json (made-up test people). Any X-API-Key is accepted.
// Listens on http://127.0.0.1:5100 unless --urls / ASPNETCORE_URLS say otherwise.
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
    builder.WebHost.UseUrls("http://127.0.0.1:5100");
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
var app = builder.Build();

var identities = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "identities.json"))).AsObject();
var pending = new ConcurrentDictionary<string, (string Aadhaar, string Otp)>();

static object Envelope(HttpContext http, object data) => new
{
    request_id = Guid.NewGuid().ToString(),
    status = 200,
    data,
    timestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
    path = http.Request.Path.Value
};

app.MapPost("/aadhaar-api/boson/generate-otp", (HttpContext http, JsonObject body) =>
{
    var aadhaar = body["aadhaar_number"]?.ToString();
    if (aadhaar == null || !identities.ContainsKey(aadhaar))
        return Results.Json(Envelope(http, new { code = "1008", message = "Aadhaar number does not exist." }));

    var transactionId = Guid.NewGuid().ToString();
    var otp = RandomNumberGenerator.GetInt32(0, 1000000).ToString("D6");
    pending[transactionId] = (aadhaar, otp);
    Console.WriteLine($"Aadhaar stand-in: OTP {otp} for Aadhaar {aadhaar}, transaction {transactionId}");
    http.Response.Headers["X-Transaction-ID"] = transactionId;
    return Results.Json(Envelope(http, new { code = "1001", message = "OTP has been sent to the mobile number linked to this Aadhaar.", transaction_id = transactionId }));
});

app.MapPost("/aadhaar-api/boson/submit-otp", (HttpContext http, JsonObject body) =>
{
    var transactionId = http.Request.Headers["X-Transaction-ID"].ToString();
    var otp = body["otp"]?.ToString();
    if (!pending.TryGetValue(transactionId, out var entry) || entry.Otp != otp)
        return Results.Json(Envelope(http, new { code = "1003", message = "Invalid OTP or transaction." }));

    pending.TryRemove(transactionId, out _);
    Console.WriteLine($"Aadhaar stand-in: transaction {transactionId} verified for Aadhaar {entry.Aadhaar}");
    return Results.Json(Envelope(http, new { code = "1002", message = "Aadhaar data fetched successfully.", aadhaar_data = identities[entry.Aadhaar] }));
});

app.Run();
