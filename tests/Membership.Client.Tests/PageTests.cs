/*
 * These tests drive the member list, approval and area list pages through subclasses. The
 * subclasses set the page services by hand and expose protected handlers. Every HTTP call goes to
 * an in-process handler that records each request URI. Each test sets answers by path prefix, runs
 * a handler, then checks the page's state or which requests were sent and with what query.
 */
using System.Net;
using System.Net.Http.Json;
using System.Reflection;
using Base.UIService.Http;
using Base.ViewModel.Entry;
using Membership.Client.Pages.Registration;
using Membership.Client.Services;
using Membership.ViewModel;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Radzen;

namespace Membership.Client.Tests
{
    // Pages' own handlers over UIServices and a fake server that answers each path with a set object (204 when none is set).
    public class PageTests
    {
        /// <summary>
        /// One object serves as both the message handler and the client factory, so every client it
        /// creates shares the same answers and request log.
        /// </summary>
        private class Server : HttpMessageHandler, IHttpClientFactory
        {
            /// <summary>
            /// Keys are path prefixes, and each value is sent as JSON.
            /// </summary>
            public readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
            /// <summary>
            /// Records every request URI in send order, including those answered with 204.
            /// </summary>
            public readonly List<Uri> Requests = new List<Uri>();

            /// <summary>
            /// Passing false keeps the shared handler alive when a client it was given is disposed.
            /// </summary>
            public HttpClient CreateClient(string name) => new HttpClient(this, false) { BaseAddress = new Uri("http://localhost/") };

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Requests.Add(request.RequestUri);
                // Matching uses the path only, and the longest matching key wins. For example, the
                // key /api/PartyMast/GetMemShipAcNoSetting/ serves a request for
                // /api/PartyMast/GetMemShipAcNoSetting/5.
                string key = Answers.Keys.Where(request.RequestUri.AbsolutePath.StartsWith).OrderByDescending(k => k.Length).FirstOrDefault();
                // Serializing by the runtime type sends the whole object, not just what object
                // exposes.
                return Task.FromResult(key == null ? new HttpResponseMessage(HttpStatusCode.NoContent)
                    : new HttpResponseMessage(HttpStatusCode.OK) { Content = JsonContent.Create(Answers[key], Answers[key].GetType()) });
            }

            /// <summary>
            /// Each page's UIServices talks to this handler through MyHttpClient.
            /// </summary>
            public UIServices UI() => new UIServices(new MyHttpClient(this), null, new Navigation());

            // The query of the last request to a path.
            public Dictionary<string, string> LastQuery(string path) => Microsoft.AspNetCore.WebUtilities.QueryHelpers
                .ParseQuery(Requests.Last(i => i.AbsolutePath == path).Query).ToDictionary(i => i.Key, i => i.Value.ToString());
        }

        private class Navigation : NavigationManager
        {
            /// <summary>
            /// A NavigationManager must be initialized before use, so both the base and current URI
            /// are set to the site root.
            /// </summary>
            public Navigation() => Initialize("http://localhost/", "http://localhost/");
        }

        // Records the dialogs a page opens and closes each at once.
        private class Dialogs : DialogService
        {
            /// <summary>
            /// Holds dialog titles in the order OpenAsync was called.
            /// </summary>
            public readonly List<string> Opened = new List<string>();

            public Dialogs() : base(null, null) { }

            public override Task<dynamic> OpenAsync<T>(string title, Dictionary<string, object> parameters = null, DialogOptions options = null)
            {
                Opened.Add(title);
                // Completes at once with a null result, so a page that awaits the dialog continues
                // without a choice.
                return Task.FromResult<dynamic>(null);
            }
        }

        /// <summary>
        /// Builds a valid grid result whose Count equals the number of names. Rows() gives an
        /// empty, valid result with Count 0.
        /// </summary>
        private static DataResult<MemListGrid> Rows(params string[] names) =>
            new DataResult<MemListGrid> { IsValid = true, Count = names.Length, Value = names.Select(n => new MemListGrid { Name = n, MobileNo = "9000000000" }).ToList() };

        /// <summary>
        /// Sets the page's services by hand and exposes its protected load handler, grid and count.
        /// </summary>
        private class TestMemberList : MemberList
        {
            public readonly Dialogs Dialogs = new Dialogs();

            public TestMemberList(UIServices ui)
            {
                UIServices = ui;
                DialogService = Dialogs;
                NotificationService = new NotificationService();
            }

            public Task LoadGrid(LoadDataArgs args) => MemListGridLoadData(args);
            public IEnumerable<MemListGrid> Grid => MemberListGrid;
            public int Count => MemberCount;
        }

        [Fact]
        public async Task MemberList_SearchMatchingNoMemberEmptiesTheGrid()
        {
            Server server = new Server();
            TestMemberList page = new TestMemberList(server.UI());
            server.Answers["/api/PartyMast/GetMemListGrid"] = Rows("Asha Rao", "Bhavana Shetty");
            // The first load fills the grid with two rows, so the later emptying can be observed.
            await page.LoadGrid(new LoadDataArgs());
            Assert.Equal(2, page.Count);

            // The server now answers with no rows, as a search that matches nobody would.
            server.Answers["/api/PartyMast/GetMemListGrid"] = Rows();
            await page.LoadGrid(new LoadDataArgs { Filter = "x => x.Name == \"Nobody\"" });

            // An empty but valid result must clear both the grid and the count, and it must open
            // no dialog.
            Assert.Empty(page.Grid);
            Assert.Equal(0, page.Count);
            Assert.Empty(page.Dialogs.Opened);
        }

        private class TestApprovalPending : ApprovalPendingList
        {
            public TestApprovalPending(UIServices ui)
            {
                UIServices = ui;
                DialogService = new Dialogs();
                NotificationService = new NotificationService();
                // This page also takes a navigation manager, set here by hand.
                navigationManager = new Navigation();
            }

            public Task LoadGrid() => MemListGridLoadData(new LoadDataArgs());
            public Task Approve(MemListGrid row) => OnApproveClick(row);
        }

        [Fact]
        public async Task ApprovalPending_AccountRefusedStopsTheApproval()
        {
            Server server = new Server();
            server.Answers["/api/PartyMast/GetSdid"] = new List<string> { "1", "Terms" };
            MemListGrid row = new MemListGrid { Name = "Chetan Nayak", MobileNo = "9000000001", ItMastId = "#ITANNUAL", PartyMastId = "2", BillMastId = "7" };
            server.Answers["/api/PartyMast/GetApprovalPendingList"] = new DataResult<MemListGrid> { IsValid = true, Count = 1, Value = new[] { row } };
            // The trailing slash makes this key match any GetMemShipAcNoSetting path that has an
            // id after it.
            server.Answers["/api/PartyMast/GetMemShipAcNoSetting/"] = new MemShipAcNoSetting { AcmastID = "#ACMASANNUAL" };
            // This one answer serves every PostAcMast call, so each account post comes back with
            // IsValid false.
            server.Answers["/api/AcMast/PostAcMast"] = new EntryResponse { IsValid = false }; // GetAcmastRecord: none, a new member
            TestApprovalPending page = new TestApprovalPending(server.UI());
            await page.LoadGrid();

            await page.Approve(row);

            // The account post is attempted, but neither the account detail fetch nor the bill
            // update follows. StartsWith also covers those paths when ids come after them.
            Assert.Contains(server.Requests, i => i.AbsolutePath == "/api/AcMast/PostAcMast");
            Assert.DoesNotContain(server.Requests, i => i.AbsolutePath.StartsWith("/api/AcMast/GetAcmastDet") || i.AbsolutePath.StartsWith("/api/PartyMast/UpdateBillMast"));
        }

        private class TestMemAreaList : MemAreaList
        {
            public TestMemAreaList(UIServices ui)
            {
                UIServices = ui;
                DialogService = new Dialogs();
            }

            // The drop-downs' ValueChanged handlers.
            public Task Choose(string handler, string value) =>
                (Task)typeof(MemAreaList).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, new object[] { value });
        }

        /// <summary>
        /// Answers every lookup the area page makes with empty lists or rows, so only the GetSdid
        /// strings differ between tests.
        /// </summary>
        private static Server AreaServer(params string[] sdid)
        {
            Server server = new Server();
            server.Answers["/api/PartyMast/GetSdid"] = sdid.ToList();
            server.Answers["/api/AcMast/GetDistrictList/"] = new List<District>();
            server.Answers["/api/AcMast/GetTalukList/"] = new List<Taluk>();
            server.Answers["/api/PartyMast/GetValayaList"] = new List<AllMast>();
            server.Answers["/api/PartyMast/MemAreaListGrid"] = Rows();
            return server;
        }

        [Fact]
        public async Task MemAreaList_LoadsWithASingleSiteId()
        {
            TestMemAreaList page = new TestMemAreaList(AreaServer("1").UI());
            // With a single GetSdid entry, loading must leave DefaultState at "#PLACES15".
            await page.Load();
            Assert.Equal("#PLACES15", page.DefaultState);
        }

        [Fact]
        public async Task MemAreaList_ClearingTheDistrictDropsItsFilter()
        {
            Server server = AreaServer("1", "Terms");
            TestMemAreaList page = new TestMemAreaList(server.UI());
            // Choosing a district reloads the grid with DistrictId in its query.
            await page.Choose("OnDistrictValueChanged", "#PLACED219");
            Assert.Equal("#PLACED219", server.LastQuery("/api/PartyMast/MemAreaListGrid")["DistrictId"]);

            // A null choice must send an empty DistrictId instead of keeping the old one.
            await page.Choose("OnDistrictValueChanged", null);
            Assert.Equal("", server.LastQuery("/api/PartyMast/MemAreaListGrid")["DistrictId"]);
        }

        [Fact]
        public async Task MemAreaList_AnotherDistrictDropsTheTalukFilter()
        {
            Server server = AreaServer("1", "Terms");
            TestMemAreaList page = new TestMemAreaList(server.UI());
            await page.Choose("OnDistrictValueChanged", "#PLACED219");
            // A taluk chosen under the first district is sent as TalukId.
            await page.Choose("OnTalukValueChanged", "#PLACET3162");
            Assert.Equal("#PLACET3162", server.LastQuery("/api/PartyMast/MemAreaListGrid")["TalukId"]);

            // Switching districts must send the new DistrictId with an empty TalukId, and both are
            // checked together as one tuple.
            await page.Choose("OnDistrictValueChanged", "#PLACED220");
            Dictionary<string, string> query = server.LastQuery("/api/PartyMast/MemAreaListGrid");
            Assert.Equal(("#PLACED220", ""), (query["DistrictId"], query["TalukId"]));
        }
    }
}
