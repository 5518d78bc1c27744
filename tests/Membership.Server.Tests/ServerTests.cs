/*
 * Drives the running server the way the client does. Each test gets a Browser from the shared
 * ServerFixture, signs in as staff or stays anonymous, and calls the same service classes and page
 * code the client uses. It then reads the outcome back through other endpoints, the fixture's
 * captured outgoing mail and exported files. Pages helpers register, approve, reject, renew and
 * edit members. PageRun hosts a Razor page so its handlers can be called by name and its private
 * fields set or read. All tests share one server through the "Server" collection, so lists are
 * filtered down to the test's own people rather than counted as a whole.
 */
using System.Net;
using System.Net.Http.Json;
using ClosedXML.Excel;
using Database.Core.Main;
using Membership.ViewModel;
using Membership.Client.Services;
using Membership.ViewModel.Models;
using Radzen;

namespace Membership.Server.Tests
{
    // The jobs from the API side, over the real server: each calls the URLs the client calls, as the client calls them.
    [Collection("Server")]
    public class ServerTests(ServerFixture server)
    {
        /// <summary>
        /// Plan ids used throughout. A Life registration gets its account at once, while an Annual
        /// one waits in the pending list until approved, as the approval and renewal tests show.
        /// </summary>
        private const string Life = "#ITLIFE", Annual = "#ITANNUAL";

        /// <summary>
        /// Asks the server who this browser's cookie belongs to. The POST carries no body, as the
        /// client sends it, and a state comes back even when nobody is signed in, with
        /// IsAuthenticated false.
        /// </summary>
        private static async Task<ApplicationAuthenticationState> CurrentUser(Browser browser) =>
            await (await browser.Http.PostAsync("Account/CurrentUser", null)).Content.ReadFromJsonAsync<ApplicationAuthenticationState>();

        // A grid's filter as Radzen writes it for "Name contains <text>".
        private static string NameContains(string text) => $"x => ((x.Name ?? \"\").ToLower() ?? \"\").Contains(\"{text.ToLower()}\")";

        /// <summary>
        /// Polls the fixture's captured mail for up to about five seconds (50 tries, 100 ms apart),
        /// because a message can arrive after the call that triggered it has returned. It stops
        /// once at least count messages to the address exist; a count of 2 waits for a second mail,
        /// such as the renewal after the registration.
        /// </summary>
        private async Task<string> MailTo(string email, int count = 1)
        {
            for (int i = 0; i < 50 && server.MailsTo(email).Count < count; i++)
                await Task.Delay(100);
            // Returns the newest message even if fewer than count arrived in time, or null if none
            // did, so the caller's assertion on the text is what fails.
            return server.MailsTo(email).LastOrDefault();
        }

        // The mobile number a mailed card link carries, decoded as the card page decodes it.
        private static string LinkMobile(string mail) =>
            System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(System.Text.RegularExpressions.Regex.Match(mail, "MobileNo=([^&\"]*)").Groups[1].Value)));

        [Fact]
        public async Task SignIn_SeededLoginIsAuthenticated_WrongPasswordRefused_StaffApiIs401WhenAnonymous()
        {
            Browser browser = server.Browser();
            // Before any login the staff grid endpoint must answer 401.
            Assert.Equal(HttpStatusCode.Unauthorized, (await browser.Http.GetAsync("api/PartyMast/GetMemListGrid")).StatusCode);

            // A wrong password still redirects, but back to the login page with an error in the
            // query, and it leaves no signed-in session behind.
            HttpResponseMessage refused = await browser.Login(server.Setting("StaffLogin:UserName"), "wrong-password", "dashboard");
            Assert.Equal(HttpStatusCode.Redirect, refused.StatusCode);
            Assert.StartsWith("/login?error=", refused.Headers.Location.OriginalString);
            Assert.False((await CurrentUser(browser)).IsAuthenticated);

            // An empty return path sends staff to the dashboard. The next two logins show that a
            // bare page name and one behind an encoded backslash ("%5C") both normalise to the
            // local path "/MemberList".
            HttpResponseMessage signedIn = await browser.Login(server.Setting("StaffLogin:UserName"), server.Setting("StaffLogin:Password"), ""); // the public menu's "Staff Login"
            Assert.Equal(HttpStatusCode.Redirect, signedIn.StatusCode);
            Assert.Equal("/dashboard", signedIn.Headers.Location.OriginalString);
            Assert.Equal("/MemberList", (await browser.Login(server.Setting("StaffLogin:UserName"), server.Setting("StaffLogin:Password"), "MemberList")).Headers.Location.OriginalString);
            Assert.Equal("/MemberList", (await browser.Login(server.Setting("StaffLogin:UserName"), server.Setting("StaffLogin:Password"), "%5CMemberList")).Headers.Location.OriginalString);
            // Once signed in, the current user carries the login name, and the grid call that gave
            // 401 now gives 200.
            ApplicationAuthenticationState state = await CurrentUser(browser);
            Assert.True(state.IsAuthenticated);
            Assert.Equal(server.Setting("StaffLogin:UserName"), state.Name);
            Assert.Equal(HttpStatusCode.OK, (await browser.Http.GetAsync("api/PartyMast/GetMemListGrid")).StatusCode);
        }

        [Fact]
        public async Task StaffUser_RefusedPasswordShowsIdentitysMessage_ResetFindsTheUserByEmail()
        {
            Browser staff = await server.Staff();
            // The user name is built from the digits of a new Person's mobile number, and the
            // email from that name.
            string name = "clerk" + new Person("").Mobile;
            ApplicationUser user = new ApplicationUser { UserName = name, Name = "Clerk", Email = name + "@staff.test", Password = "abc", ConfirmPassword = "abc" };
            // A three-character password breaks Identity's length rule. The client raises the
            // server's message as an exception, and the message must start with Identity's own
            // wording.
            Exception refused = await Assert.ThrowsAnyAsync<Exception>(() => staff.Security.CreateUser(user));
            Assert.StartsWith("Passwords must be at least 6 characters.", refused.Message);

            // With a password that passes the rules, creation returns the saved user.
            user.Password = user.ConfirmPassword = "Clerk@12345";
            Assert.Equal(name, (await staff.Security.CreateUser(user)).UserName);
            // The reset is requested anonymously by email alone. The new password is taken from
            // the bold text of the mailed message and must work for a new login that lands on the
            // dashboard.
            await server.Browser().Security.ResetPassword(user.Email);
            string password = System.Text.RegularExpressions.Regex.Match(await MailTo(user.Email), "<b>(.*)</b>").Groups[1].Value;
            Assert.Equal("/dashboard", (await server.Browser().Login(name, password, "")).Headers.Location.OriginalString);
        }

        [Fact]
        public async Task PaymentSignature_IsCheckedByTheServer_WhichHandsOutNoSecret()
        {
            Browser browser = server.Browser(); // the public registration's success callback, signed in or not
            string secret = server.Setting("Razorpay:Secret"); // what Razorpay signs with (the tenant's host row holds the same)
            using System.Security.Cryptography.HMACSHA256 hmac = new System.Security.Cryptography.HMACSHA256(System.Text.Encoding.UTF8.GetBytes(secret));
            // Builds the expected signature: HMAC-SHA256 over the order id and payment id joined
            // by "|", keyed with the secret and written as lowercase hex.
            string signature = Convert.ToHexStringLower(hmac.ComputeHash(System.Text.Encoding.UTF8.GetBytes("order_T1|pay_T1")));

            // The server accepts the matching pair and refuses the same signature offered for
            // another payment id, so its check depends on both ids.
            Assert.True(await browser.StaffUI.VerifyPaymentSignature("order_T1", "pay_T1", signature));
            Assert.False(await browser.StaffUI.VerifyPaymentSignature("order_T1", "pay_T2", signature));
            // Fetched without signing in, the secret endpoint's response must not contain the
            // secret.
            Assert.DoesNotContain(secret, await browser.Http.GetStringAsync("api/FentetorUser/GetPaymtSecret"));
        }

        // The registration page itself (AuthReg/-1/New), filled for someone on a plan, paying cash; "Register" not yet clicked.
        private static async Task<PageRun<Membership.Client.Pages.Registration.Registration>> RegistrationPage(Browser staff, Person person, string plan)
        {
            // PageRun is used to set the route parameters, run OnInitializedAsync and handlers by
            // name, and read or write the page's private fields.
            PageRun<Membership.Client.Pages.Registration.Registration> run = new(staff);
            (run.Page.Id, run.Page.RegPath, run.Page.RegType) = ("-1", "AuthReg", "New");
            await run.Call("OnInitializedAsync");
            // The form's model is read only after initialization, then filled with the person's
            // details and a seeded village.
            PartyMast party = ((PartyMastModel)run.Get("partyMastModel")).partyMast;
            (party.Name, party.Pname, party.sex, party.Prelation, party.MobileNo, party.Email, party.Add1, party.VillageId) =
                (person.Name, "Ramesh Rao", "F", "D", person.Mobile, person.Email, "Tiger Circle", "#PLACEV1");
            party.PartyExtra.AadharIdNo = person.Aadhaar;
            // The plan is written to the bound field and then OnPlanChange is called with it, the
            // same two steps as picking a plan. The bill that the cash pay code goes on is read
            // after that.
            run.Set("ItMastId", plan);
            await run.Call("OnPlanChange", plan);
            ((BillMastModel)run.Get("BillMastModel")).BillMast.BillPayMode.PayCode = "C";
            return run;
        }

        [Fact]
        public async Task CashRegistration_GivesBillAccountMemberNumberAndCard_AndMailsTheCardLink()
        {
            Browser staff = await server.Staff();
            // Pages.Register returns a Person carrying the ids of the new party, account and bill,
            // which the lookups below use.
            Person person = await Pages.Register(staff.UI, Life, "Asha Rao");

            // The bill is found by account id. A cash Life registration gives a bill on the
            // member's own party with pay code C and the Life fee of 1100.
            BillMast bill = await staff.UI.GetBillMastById(person.AcMastId);
            Assert.Equal((person.BillMastId, person.PartyMastId, "C", 1100m), (bill.BillMastId, bill.BillAdd.DispPartyMastID, bill.BillPayMode.PayCode, bill.ItRef_F.Amount));
            // A Life plan opens exactly one account with no approval step.
            AcMast account = Assert.Single(await staff.UI.GetMemPlanDet(person.PartyMastId));
            Assert.Equal((person.AcMastId, Life), (account.AcMastId, account.DesignationId));
            MemberShipView member = await staff.UI.GetMemIdData(person.Mobile, person.AcMastId);
            // The account is LM/ plus the series number padded to five digits, and the trade code
            // uses the same number unpadded. For example, vcno 42 gives LM/00042 and KRMSO/LM/42.
            Assert.Equal(("Asha Rao", "LM/" + member.vcno.ToString().PadLeft(5, '0'), "KRMSO/LM/" + member.vcno), (member.Name, member.Account, member.TradeCode));
            PartyMast card = await staff.UI.GetIdCardDet(person.AcMastId);
            Assert.Equal((person.AcMastId, "Asha Rao", person.Mobile, person.Aadhaar), (card.AcMastId, card.Name, card.MobileNo, card.PartyExtra.AadharIdNo));

            // The registration mail holds the card download link, and its MobileNo parameter must
            // decode back to the member's mobile.
            string mail = await MailTo(person.Email);
            Assert.Contains("Download Id Card", mail);
            Assert.Equal(person.Mobile, LinkMobile(mail)); // as the card page reads it
            // The second element that GetSdid returns must equal the tenant's configured terms
            // text.
            Assert.Equal(server.Setting("Tenant:Terms"), (await staff.UI.GetSdid())[1]); // the form's terms and conditions

            Person other = new Person("Kavya Rao"); // the registration page itself, Life plan, cash
            // This time the page's own OnSubmit does the work, so the fee comes from the page's
            // plan change rather than from Pages.Register.
            await (await RegistrationPage(staff, other, Life)).Call("OnSubmit");
            DataResult<MemListGrid> accounts = await staff.UI.GetMemPendingListGrid(new LoadDataArgs { Filter = $"x => x.MobileNo == \"{other.Mobile}\"" });
            // The amount comes back as text with decimals, so only the whole part before the dot
            // is compared.
            Assert.Equal("1100", Assert.Single(accounts.Value).Amount.Split('.')[0]); // the account keeps the plan's fee (Payment Pending List)
        }

        [Fact]
        public async Task Registration_OnAnApprovalPlanOfSomeoneAlreadyRegistered_SaysSo()
        {
            Browser staff = await server.Staff();
            Person person = await Pages.Register(staff.UI, Life, "Kiran Acharya");
            // The same person, already a Life member, is filled in again on the Annual plan.
            PageRun<Membership.Client.Pages.Registration.Registration> run = await RegistrationPage(staff, person, Annual); // ProcessFlow 2

            await run.Call("OnSubmit");
            // Exactly one dialog is shown, the existing-party message, and nothing else is
            // reported.
            Assert.Equal(new[] { "Message: Party Already Exists" }, run.Dialogs);
            Assert.False((bool)run.Get("isBusy")); // the Register button is back
        }

        [Fact]
        public async Task Edit_ChangesTheMember()
        {
            Browser staff = await server.Staff();
            Person person = await Pages.Register(staff.UI, Life, "Bhavana Shetty");

            // Only the name and the first address line are changed. The checks below confirm the
            // mobile is untouched and that the membership view picks up the new name.
            await Pages.Edit(staff.UI, person.AcMastId, party => (party.Name, party.Add1) = ("Bhavana S Shetty", "Car Street"));

            PartyMast party = (await staff.UI.GetPartyMastById(person.AcMastId)).partyMast;
            Assert.Equal(("Bhavana S Shetty", "Car Street", person.Mobile), (party.Name, party.Add1, party.MobileNo));
            Assert.Equal("Bhavana S Shetty", (await staff.UI.GetMemIdData(person.Mobile, person.AcMastId)).Name);
        }

        [Fact]
        public async Task Approval_ApprovedGetsAnAccount_RejectedIsListedAndMailedTheReason()
        {
            Browser staff = await server.Staff();
            Person approved = await Pages.Register(staff.UI, Annual, "Chetan Nayak");
            Person rejected = await Pages.Register(staff.UI, Annual, "Deepa Kamath");
            // An Annual registration has no account before approval.
            Assert.Empty(await staff.UI.GetMemPlanDet(approved.PartyMastId));

            // Approval turns the pending row into exactly one Annual account on the HO/AM/ series
            // and takes the row off the pending list.
            await Pages.Approve(staff.UI, await Pages.PendingRow(staff.UI, approved));
            AcMast account = Assert.Single(await staff.UI.GetMemPlanDet(approved.PartyMastId));
            Assert.Equal(Annual, account.DesignationId);
            Assert.StartsWith("HO/AM/", (await staff.UI.GetMemIdData(approved.Mobile, account.AcMastId)).Account);
            Assert.Null(await Pages.PendingRow(staff.UI, approved));
            DateOnly today = DateOnly.FromDateTime(DateTime.UtcNow); // the Membership Due List: an annual membership ends in a year
            // The window runs seven days either side of one year ahead, so the check does not
            // depend on the exact end day.
            DataResult<MemListGrid> due = await staff.UI.GetMemExpiryList(new LoadDataArgs(), today.AddYears(1).AddDays(-7), today.AddYears(1).AddDays(7), null);
            Assert.Contains(due.Value, i => i.MobileNo == approved.Mobile);

            // Rejection removes the pending row without opening an account. It lists the party in
            // the reject list with its 550 fee and mails the reason given.
            await Pages.Reject(staff.UI, await Pages.PendingRow(staff.UI, rejected), "Not a member of the community");
            Assert.Null(await Pages.PendingRow(staff.UI, rejected));
            Assert.Empty(await staff.UI.GetMemPlanDet(rejected.PartyMastId));
            RejectMemList row = Assert.Single(await staff.UI.GetRejectMemList(new LoadDataArgs { Filter = $"x => x.Mobileno == \"{rejected.Mobile}\"" }));
            Assert.Equal(("Deepa Kamath", rejected.Email, 550m), (row.NAme, row.Email, row.totcr));
            Assert.Contains("Reason: Not a member of the community", await MailTo(rejected.Email));
        }

        [Fact]
        public async Task Renewal_ExtendsThePlan_AndPlanChangeToALowerPriorityIsRefused()
        {
            Browser staff = await server.Staff();
            Person person = await Pages.Register(staff.UI, Life, "Ganesh Bhat");
            BillMast first = await staff.UI.GetBillMastById(person.AcMastId);

            // Renewing a Life member makes a new bill for the same account. The new period starts
            // where the old one ended and ends 99 years after it, and a second card mail follows.
            await Pages.Renew(staff.UI, person, Life);
            BillMast renewal = await staff.UI.GetBillMastById(person.AcMastId);
            Assert.NotEqual(first.BillMastId, renewal.BillMastId);
            Assert.Equal(first.ItRef_F.AmcEndDt, renewal.ItRef_F.AmcStartDt);
            Assert.Equal(first.ItRef_F.AmcEndDt.Value.AddYears(99), renewal.ItRef_F.AmcEndDt);
            Assert.Equal(person.Mobile, LinkMobile(await MailTo(person.Email, 2))); // the renewal's card link

            // The refusal is the page's own test of PlanPriority (1 life, 2 annual): a life member can't move to annual,
            // an annual member can move to life.
            Assert.True(await Pages.PlanChangeRefused(staff.UI, person, Annual));
            // A second person joins on Annual and is approved. The new account id is stored on the
            // Person so the later helpers act on that account.
            Person annual = await Pages.Register(staff.UI, Annual, "Harini Pai");
            await Pages.Approve(staff.UI, await Pages.PendingRow(staff.UI, annual));
            annual.AcMastId = (await staff.UI.GetMemPlanDet(annual.PartyMastId)).Single().AcMastId;
            // Moving from Annual to Life is allowed, unlike the Life-to-Annual move refused above.
            Assert.False(await Pages.PlanChangeRefused(staff.UI, annual, Life));

            // An annual renewal waits for approval; approved, the bill stays on the member's account and the end date moves on.
            BillMast annualBill = await staff.UI.GetBillMastById(annual.AcMastId);
            // The renewal goes through the pending list like a new Annual registration. Approving
            // it must not open a second account, and the end date moves one year past the previous
            // bill's end.
            await Pages.Renew(staff.UI, annual, Annual);
            await Pages.Approve(staff.UI, await Pages.PendingRow(staff.UI, annual));
            Assert.Single(await staff.UI.GetMemPlanDet(annual.PartyMastId));
            Assert.Equal(annualBill.ItRef_F.AmcEndDt.Value.AddYears(1), (await staff.UI.GetMemIdData(annual.Mobile, annual.AcMastId)).AmcEndDt);
        }

        [Fact]
        public async Task PlanChange_OpensTheNewAccountWithTheChosenPlansFee()
        {
            Browser staff = await server.Staff();
            Person person = await Pages.Register(staff.UI, Annual, "Lakshmi Prabhu");
            await Pages.Approve(staff.UI, await Pages.PendingRow(staff.UI, person));
            string annualAccount = (await staff.UI.GetMemPlanDet(person.PartyMastId)).Single().AcMastId;
            PageRun<Membership.Client.Pages.Registration.PlanChange> run = new(staff); // the edit page's ChangePlan: AuthRenew/{Id}/{mobile}/{aadhaar}/RegPlanChange/{plan}/
            (run.Page.Id, run.Page.RegPath, run.Page.RegType, run.Page.MobileNo, run.Page.AadharIdNo, run.Page.Plan) = (annualAccount, "AuthRenew", "RegPlanChange", person.Mobile, person.Aadhaar, Annual);
            // Initialization reads the route values above, which name the member's approved Annual
            // account.
            await run.Call("OnInitializedAsync");
            run.Set("ItMastId", Life); // the plan chosen, then "Register" with cash
            await run.Call("OnPlanChange", Life);
            await run.Call("OnSubmit");

            // The only dialog is the mail-sent success message.
            Assert.Equal(new[] { "Success: The Email has been sent to the User" }, run.Dialogs);
            // After the change the party has its old Annual account and a new Life one. The old
            // one is closed (IsClosed 1) and the new one is open (0).
            string lifeAccount = (await staff.UI.GetMemPlanDet(person.PartyMastId)).Single(i => i.DesignationId == Life).AcMastId;
            Assert.Equal((1, 0), ((await staff.UI.GetAcmastDet(annualAccount)).IsClosed, (await staff.UI.GetAcmastDet(lifeAccount)).IsClosed));
            DataResult<MemListGrid> accounts = await staff.UI.GetMemPendingListGrid(new LoadDataArgs { Filter = $"x => x.MobileNo == \"{person.Mobile}\"" });
            // TryParse skips rows whose Amount is not a number, and at least one row must carry
            // the Life fee of 1100.
            Assert.Contains(accounts.Value, i => decimal.TryParse(i.Amount, out decimal amount) && amount == 1100m); // the account's amount (Payment Pending List): the life plan's fee
        }

        [Fact]
        public async Task PendingListContinue_UpdatesTheMembersOwnAccount()
        {
            Browser staff = await server.Staff();
            Person person = await Pages.Register(staff.UI, Life, "Ishaan Hegde");
            // Continue on the member's pending row saves onto the existing account, returns its id
            // and opens no second account.
            Assert.Equal(person.AcMastId, (await Pages.Continue(staff.UI, person, Life)).Id);
            Assert.Single(await staff.UI.GetMemPlanDet(person.PartyMastId));
        }

        [Fact]
        public async Task CardLookup_UnknownMemberFindsNothing()
        {
            UIServices ui = server.Browser().UI; // Member Login (gencard) -> DownloadIdCard.Load, as the page calls them
            // An unknown mobile with an empty second argument gives no card rows. The party lookup
            // still returns an object, and its id then gives a null status.
            Assert.Empty(await ui.GetIdInf("9000000001", ""));
            PartyAll party = await ui.GetPartyInf("9000000001");
            Assert.Null(await ui.GetIdStatus(party.PartyMastId));
        }

        [Fact]
        public async Task Lists_FilterAndPage()
        {
            Browser staff = await server.Staff();
            await Pages.Register(staff.UI, Life, "Listed Anand");
            await Pages.Register(staff.UI, Life, "Listed Bindu");
            // Both new members match "listed", so sorting by Name descending gives Bindu then
            // Anand, and Skip 1 with Top 1 leaves Anand. Count is the number of matching rows
            // before paging, which must be 2.
            LoadDataArgs args = new LoadDataArgs { Filter = NameContains("listed"), Top = 1, Skip = 1, OrderBy = "Name desc" };

            // The same arguments run against the member list, the pending list, and the area list
            // filtered by three place levels and then by the first level alone.
            foreach (DataResult<MemListGrid> list in new[] { await staff.UI.GetMemListGrid(args), await staff.UI.GetMemPendingListGrid(args),
                await staff.UI.MemAreaListGrid(args, "#PLACED219", "#PLACET3162", "#AREA1"), await staff.UI.MemAreaListGrid(args, "#PLACED219", null, null) })
            {
                Assert.Equal(2, list.Count);
                Assert.Equal("Listed Anand", Assert.Single(list.Value).Name);
            }
        }

        [Fact]
        public async Task AreaExport_CsvAndExcelHoldTheMember()
        {
            Browser staff = await server.Staff();
            Person person = await Pages.Register(staff.UI, Life, "Exported Kavya");
            await Pages.Register(staff.UI, Life, "Kept Out Mohan"); // same area, not matched by the filter
            // Select fixes which columns the export writes and in what order; the header checks
            // below rely on that order.
            Query query = new Query { Filter = NameContains("exported"), Expand = "", Select = "Name,MobileNo,Email,AadharIdNo,Accountk,MemberPlan" };

            // The export call does not return the file. It navigates, and the test downloads the
            // URL the navigation manager was sent to, with the same signed-in client.
            await staff.UI.ExportCompanydetsToCSV(query, "Member Area list", "#PLACED219", "#PLACET3162", "#AREA1");
            HttpResponseMessage csv = await staff.Http.GetAsync(staff.Navigation.Uri);
            Assert.Equal("text/csv", csv.Content.Headers.ContentType.MediaType);
            // Rows are split on CRLF. A header plus one member gives exactly two pieces, so the
            // last row carries no trailing CRLF.
            string[] lines = (await csv.Content.ReadAsStringAsync()).Split("\r\n");
            Assert.Equal(2, lines.Length);
            Assert.StartsWith("\"Name\",\"MobileNo\",\"Email\",\"AadharIdNo\"", lines[0]);
            Assert.StartsWith($"\"Exported Kavya\",\"{person.Mobile}\",\"{person.Email}\",\"{person.Aadhaar}\"", lines[1]);

            // A filter value holding "&", as typed into the grid's filter, reaches the server whole.
            Query ampersand = new Query { Filter = "x => x.Name == \"Exported Kavya\" || x.Name == \"R&D\"", Expand = "", Select = query.Select };
            // The filter value containing an ampersand must still reach the server whole, giving
            // the header and the one member.
            await staff.UI.ExportCompanydetsToCSV(ampersand, "Member Area list", "#PLACED219", "#PLACET3162", "#AREA1");
            HttpResponseMessage csvAmpersand = await staff.Http.GetAsync(staff.Navigation.Uri);
            Assert.Equal(HttpStatusCode.OK, csvAmpersand.StatusCode);
            Assert.Equal(2, (await csvAmpersand.Content.ReadAsStringAsync()).Split("\r\n").Length);

            await staff.UI.ExportCompanydetsToExcel(query, "Member Area list", "#PLACED219", "#PLACET3162", "#AREA1");
            using XLWorkbook workbook = new XLWorkbook(await staff.Http.GetStreamAsync(staff.Navigation.Uri));
            IXLWorksheet sheet = workbook.Worksheet(1); // filtered like the grid: the header and the one member
            Assert.Equal(("Name", "MobileNo"), (sheet.Cell(1, 1).GetString(), sheet.Cell(1, 2).GetString()));
            // RowsUsed counts only rows with content, so 2 means the header plus the one member.
            Assert.Equal(2, sheet.RowsUsed().Count());
            Assert.Contains(sheet.RowsUsed(), row => row.Cell(1).GetString() == "Exported Kavya" && row.Cell(2).GetString() == person.Mobile);
        }
    }
}
