using Base.UIService.Http;
using Membership.Client;
using Membership.Client.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using netDumbster.smtp;
using Npgsql;

namespace Membership.Server.Tests
{
    // The real server (Program) on the PostgreSQL database membership_server_test (env MEMBERSHIP_SERVER_TEST_DB), dropped and made afresh at each run,
    // sending its mail to a netDumbster SMTP server (Tenant:port).
    public class ServerFixture : WebApplicationFactory<Program>
    {
        private const string Postgres = "Host=127.0.0.1;Port=5432;Username=postgres;Password=postgres";
        /// <summary>
        /// The name goes into the SQL unquoted, so it must be a plain PostgreSQL identifier.
        /// </summary>
        private static readonly string TestDatabase = Environment.GetEnvironmentVariable("MEMBERSHIP_SERVER_TEST_DB") ?? "membership_server_test";

        /// <summary>
        /// Started with the fixture; the port it listens on is read from its configuration and
        /// given to the server as Tenant:port.
        /// </summary>
        public SimpleSmtpServer Smtp { get; } = SimpleSmtpServer.Start();

        public ServerFixture()
        {
            Database.Data.ModelConventions.UseLegacyTimestamps(); // before Npgsql first reads its switches
            using NpgsqlConnection connection = new NpgsqlConnection(Postgres + ";Database=postgres");
            connection.Open();
            // WITH (FORCE) ends sessions still open on the old database, so the drop never waits
            // on them.
            foreach (string sql in new[] { $"DROP DATABASE IF EXISTS {TestDatabase} WITH (FORCE)", $"CREATE DATABASE {TestDatabase}" })
                new NpgsqlCommand(sql, connection).ExecuteNonQuery();
        }

        /// <summary>
        /// Added after the server's own sources, so these two keys override appsettings.json.
        /// </summary>
        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string>
            {
                ["ConnectionStrings:Membership"] = $"{Postgres};Database={TestDatabase}",
                ["Tenant:port"] = Smtp.Configuration.Port.ToString()
            }));

        /// <summary>
        /// Read from the running server's configuration, overrides included.
        /// </summary>
        public string Setting(string key) => Services.GetRequiredService<IConfiguration>()[key];

        // A browser: it keeps its cookies and follows no redirects.
        public Browser Browser() => new Browser(CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false, HandleCookies = true }));

        // A browser signed in with the staff login of appsettings.json.
        public async Task<Browser> Staff()
        {
            Browser browser = Browser();
            await browser.Login(Setting("StaffLogin:UserName"), Setting("StaffLogin:Password"), "dashboard");
            return browser;
        }

        // The mails sent to an address since the run began.
        public List<string> MailsTo(string email) => Smtp.ReceivedEmail
            .Where(i => i.ToAddresses.Any(a => a.Address == email)).Select(i => i.MessageParts[0].BodyData).ToList();

        /// <summary>
        /// The server is disposed before the SMTP server it sends mail to.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            Smtp.Dispose();
        }
    }

    /// <summary>
    /// Every class in "Server" shares one ServerFixture, and xUnit runs those classes one after
    /// another.
    /// </summary>
    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }

    // The client's own UIServices over a test HttpClient: the URLs and JSON bodies are the client's.
    // Navigation records where the client sends the browser (the export buttons).
    public class Browser
    {
        public HttpClient Http { get; }
        public Navigation Navigation { get; }
        public UIServices UI { get; }
        public StaffUIService StaffUI { get; }
        public SecurityService Security { get; }

        public Browser(HttpClient http)
        {
            Http = http;
            Navigation = new Navigation(http.BaseAddress);
            // Every service wraps the same HttpClient, so all of them share its cookies and
            // sign-in.
            UI = new UIServices(new MyHttpClient(new ClientFactory(http)), http, Navigation);
            StaffUI = new StaffUIService(new MyHttpClient(new ClientFactory(http)), http, Navigation);
            Security = new SecurityService(Navigation, new ClientFactory(http));
        }

        // The login page's form post (RadzenLogin fields) to "account/login?redirectUrl=...".
        public Task<HttpResponseMessage> Login(string userName, string password, string redirectUrl) =>
            Http.PostAsync("account/login?redirectUrl=" + redirectUrl,
                new FormUrlEncodedContent(new Dictionary<string, string> { ["Username"] = userName, ["Password"] = password }));

        private class ClientFactory(HttpClient http) : IHttpClientFactory
        {
            public HttpClient CreateClient(string name) => http;
        }
    }

    public class Navigation : NavigationManager
    {
        /// <summary>
        /// The base URI and the starting URI are both the server's address.
        /// </summary>
        public Navigation(Uri baseUri) => Initialize(baseUri.ToString(), baseUri.ToString());

        /// <summary>
        /// Navigation only records the absolute URI; nothing is requested.
        /// </summary>
        protected override void NavigateToCore(string uri, NavigationOptions options) => Uri = ToAbsoluteUri(uri).ToString();
    }
}
