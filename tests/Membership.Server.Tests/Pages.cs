/*
 * Replays the client pages' registration, edit, approval, rejection, renewal, pending-continue and
 * plan-change steps against a running server, as sequences of UIServices calls that fill the same
 * models the pages fill. Person derives unique mobile, Aadhaar and e-mail values from a shared
 * counter and collects the ids the server returns. The other flows take those ids as input, so
 * Register must have run for a person first. Each save that is checked goes through Valid, which
 * fails the test with the server's error messages. Plan periods, copying party data onto an
 * account, and the ID-card mail are shared helpers.
 */
using System.Text;
using Base.Shared;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Membership.Client.Services;
using Membership.ViewModel.Models;
using Radzen;

namespace Membership.Server.Tests
{
    // Someone registering, with a mobile and Aadhaar number no one else has; the ids the server gives are kept.
    public class Person
    {
        /// <summary>
        /// Seeded from the clock so that separate runs against the same database start from
        /// different numbers. Taking the remainder by 100,000,000 keeps the starting value within
        /// nine digits.
        /// </summary>
        private static long next = DateTime.UtcNow.Ticks % 100_000_000;
        public string Name, Mobile, Aadhaar, Email, PartyMastId, BillMastId, AcMastId;

        public Person(string name)
        {
            long n = Interlocked.Increment(ref next);
            (Name, Mobile, Aadhaar, Email) = (name, "9" + n.ToString("D9"), "5" + n.ToString("D11"), $"m{n}@members.test");
        }
    }

    // The client's pages, reduced to their UIServices calls in the order the pages make them,
    // with the models filled as the pages fill them (names as in the pages).
    public static class Pages
    {
        /// <summary>
        /// GetSdid returns a list, and its first entry is the value that every
        /// GetMemShipAcNoSetting call here passes on.
        /// </summary>
        private static async Task<string> Sdid(UIServices ui) => (await ui.GetSdid())[0];

        private static EntryResponse Valid(EntryResponse response)
        {
            // Joins the error model's exceptions into the assertion message, so a refused save
            // shows the server's reasons.
            Assert.True(response.IsValid, string.Join("; ", response.ErrorModel.Exceptions));
            return response;
        }

        /// <summary>
        /// Creates every nested part that the flows write to, so no caller has to check for null.
        /// Register and Renew pass "C" as the pay code; Approve and Reject pass null.
        /// </summary>
        private static BillMastModel NewBill(string payCode) => new BillMastModel
        {
            BillMast = new BillMast { ItRef_F = new ItRef_F(), BillAdd = new BillAdd(), BillPayMode = new BillPayMode { PayCode = payCode }, NarrationX = new NarrationX() }
        };

        // The plan period, as Registration.PostBillmast and PlanChange.PostBillMast compute it.
        private static void Period(ItRef_F itRef, DateTime start, MemShipAcNoSetting setting)
        {
            itRef.AmcStartDt = start;
            // With no fixed end day and month, the end is the start plus DD days, then MM months,
            // then YY years. For example, day 10 of month 1 with DD 0, MM 6, YY 1 ends on day 10
            // of month 7 a year later. With a fixed end, the end is PlanEndDD/PlanEndMM in the
            // start year plus YY. For example, PlanEndMM 3, PlanEndDD 31, YY 1 ends on the last
            // day of month 3 of the following year.
            itRef.AmcEndDt = setting.PlanEndDD == 0 && setting.PlanEndMM == 0
                ? start.AddDays((double)setting.DD).AddMonths((int)setting.MM).AddYears((int)setting.YY)
                : new DateTime(start.Year + (int)setting.YY, (int)setting.PlanEndMM, (int)setting.PlanEndDD);
        }

        /// <summary>
        /// Copies the party's id, contact, address and family fields onto the account, so the
        /// account repeats the member's details and links back to the party through PartyMastId.
        /// </summary>
        private static void CopyParty(PartyMast party, AcMast acMast)
        {
            (acMast.PartyMastId, acMast.Name, acMast.Add1, acMast.Add2, acMast.Email, acMast.MobileNo, acMast.Post, acMast.PinCode) =
                (party.PartyMastId, party.Name, party.Add1, party.Add2, party.Email, party.MobileNo, party.Post, party.PinCode);
            (acMast.Amount, acMast.Prelation, acMast.sex, acMast.VillageId, acMast.Pname) = (party.Amount, party.Prelation, party.sex, party.VillageId, party.Pname);
        }

        // Registration (AuthReg/-1/New): the form filled, a plan chosen, cash payment, "Register".
        // ProcessFlow 1 ends with the account and the ID-card mail, ProcessFlow 2 with "Approval Pending".
        public static async Task<Person> Register(UIServices ui, string plan, string name)
        {
            Person person = new Person(name);
            string sdid = await Sdid(ui);
            // Id "-1" loads the model that is then filled in as the new member.
            PartyMastModel partyMastModel = await ui.GetPartyMastById("-1");
            PartyMast party = partyMastModel.partyMast;
            (party.Name, party.Pname, party.sex, party.Prelation, party.MobileNo, party.Email, party.Add1, party.VillageId, party.OccupationId, party.AreaId) =
                (person.Name, "Ramesh Rao", "F", "D", person.Mobile, person.Email, "Tiger Circle", "#PLACEV1", "#OC2", "#AREA1");
            party.PartyExtra.AadharIdNo = person.Aadhaar;
            AcMastModel acMastModel = new AcMastModel { acMast = new AcMast() };
            BillMastModel BillMastModel = NewBill("C");
            OrderMast OrderMastModel = new OrderMast();

            MemShipAcNoSetting MemShipAcNoSetting = await ui.GetMemShipAcNoSetting(plan, sdid, 1); // OnPlanChange
            // The charge is the plan amount plus the registration amount; for example, 500 + 100
            // gives 600.
            BillMastModel.BillMast.ItRef_F.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
            BillMastModel.BillMast.ItRef_F.TradeCode = MemShipAcNoSetting.Remark;

            BillMastModel.BillMast.Shift = 1; // OnSubmit
            acMastModel.acMast.DesignationId = plan;
            // Read again with the bill's Shift, which is 1 here, as the page's submit step does.
            MemShipAcNoSetting = await ui.GetMemShipAcNoSetting(plan, sdid, BillMastModel.BillMast.Shift);
            party.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
            // Person's numbers are new, so the server must not yet know a party with this mobile
            // and Aadhaar.
            Assert.Null(await ui.GetPartyMastByNo(party.MobileNo, party.PartyExtra.AadharIdNo));
            partyMastModel = await ui.PostPartyMast(partyMastModel);
            Valid(partyMastModel.EntryResponse);
            // The new party id is kept on the person and on the bill's BillAdd, which is later
            // used to find the party from the stored bill.
            person.PartyMastId = BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;

            OrderMastModel.PartyBillNo = plan; // PostOrderMast
            OrderMastModel.PartymastId = person.PartyMastId;
            // The order is first created as Pending. The id it receives lets the second post
            // change that same order to Confirmed, with payment InProgress.
            OrderMastModel.OrderStatus = (short)OrderStatus.Pending;
            EntryResponse EntryResponse = Valid(await ui.PostOrderMast(OrderMastModel));
            BillMastModel.BillMast.BillPayMode.ServTrmastID = OrderMastModel.OrderMastId = EntryResponse.Id; // OfflinePayment
            OrderMastModel.OrderStatus = (short)OrderStatus.Confirmed;
            OrderMastModel.PaymentStatus = (short)PaymentStatus.InProgress;
            OrderMastModel.EntryEnum = EntryEnum.Edited;
            Valid(await ui.PostOrderMast(OrderMastModel));

            bool automatic = MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.StandAloneProcess; // PostBillmast
            BillMastModel.BillMast.ItRef_F.ITMastId = plan;
            // StandAloneProcess gives StockAge 1 and T 0, and the flow goes on to open the
            // account. Any other flow gives StockAge 0 and T -1 and returns right after the bill,
            // leaving the member pending approval.
            BillMastModel.BillMast.BillAdd.StockAge = (short)(automatic ? 1 : 0);
            BillMastModel.BillMast.T = (short)(automatic ? 0 : -1);
            MemShipAcNoSetting = await ui.GetMemShipAcNoSetting(plan, sdid, 1);
            // The period starts at the current UTC time.
            Period(BillMastModel.BillMast.ItRef_F, DateTime.UtcNow, MemShipAcNoSetting);
            EntryResponse = Valid(await ui.PostBillMast(BillMastModel));
            person.BillMastId = BillMastModel.BillMast.BillMastId = EntryResponse.Id;
            if (!automatic)
                return person;

            // With AcHeadId cleared, the bill is updated and its id is taken from the response.
            // The stored bill is then reloaded to find the party it was billed to.
            BillMastModel.BillMast.AcHeadId = string.Empty;
            EntryResponse = Valid(await ui.UpdateBillMast(BillMastModel));
            BillMastModel.BillMast.BillMastId = EntryResponse.Id;
            BillMast billMast = await ui.GetBillMastByBillMastId(EntryResponse.Id);
            // The party is read back through the stored bill's DispPartyMastID, so the account is
            // built from what the server saved.
            partyMastModel = await ui.GetPartyMastByPartymastId(billMast.BillAdd.DispPartyMastID);
            acMastModel.acMast.BillMastId = BillMastModel.BillMast.BillMastId;
            CopyParty(partyMastModel.partyMast, acMastModel.acMast);
            acMastModel.acMast.DesignationId = plan;
            EntryResponse = Valid(await ui.PostAcMast(acMastModel));
            // The new account id becomes the person's AcMastId and both the bill's AcSubId and
            // AcmastId.
            person.AcMastId = BillMastModel.BillMast.AcSubId = BillMastModel.BillMast.AcmastId = EntryResponse.Id;
            BillMastModel.BillMast.NarrationX.Narration = "Membership Registration";
            // The same bill is re-posted as an Update, now carrying the account and the narration.
            BillMastModel.EntryEnum = EntryEnum.Update;
            EntryResponse = Valid(await ui.PostBillMast(BillMastModel));
            // Reloaded so that the AcSubId passed to SendIdCard is the one the server stored.
            BillMastModel.BillMast = await ui.GetBillMastByBillMastId(EntryResponse.Id);
            await SendIdCard(ui, BillMastModel.BillMast.AcSubId, "New");
            return person;
        }

        /// <summary>
        /// UTF-8 bytes, then Base64, which is the form the ID-card mail request uses for encoded
        /// values.
        /// </summary>
        private static string Base64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        // Registration.GenerateIdCard: the card's data, then the mail that links to it (values encoded).
        private static async Task SendIdCard(UIServices ui, string acMastId, string RegType)
        {
            PartyMast party = await ui.GetIdCardDet(acMastId);
            // Only the mobile and Aadhaar numbers are Base64-encoded here; e-mail, RegType and
            // account id are sent as they are.
            Valid(await ui.SendMailToGetIdCard(new PartyMastModel { partyMast = new PartyMast { Email = party.Email, MobileNo = Base64(party.MobileNo), AadharIdNo = Base64(party.PartyExtra.AadharIdNo), RegType = RegType, AcMastId = party.AcMastId } }));
        }

        // Registration (AuthReg/{AcMastId}/Edit): the member loaded, changed and "Update".
        public static async Task Edit(UIServices ui, string Id, Action<PartyMast> change)
        {
            // Id is an account id here, and it is used to load both the party and the bill.
            PartyMastModel partyMastModel = await ui.GetPartyMastById(Id);
            await ui.GetBillMastById(Id);
            change(partyMastModel.partyMast);
            AcMastModel acMastModel = new AcMastModel { acMast = new AcMast { AcMastId = Id } };
            AcMast AcMast = await ui.GetAcmastDet(acMastModel.acMast.AcMastId);
            // The party id comes from the account, so the post updates the existing party instead
            // of adding one.
            partyMastModel.partyMast.PartyMastId = AcMast.PartyMastId.ToString();
            partyMastModel = await ui.PostPartyMast(partyMastModel);
            Valid(partyMastModel.EntryResponse);
            CopyParty(partyMastModel.partyMast, acMastModel.acMast);
            // The saved party's salute is copied into the account's DesignationId.
            acMastModel.acMast.DesignationId = partyMastModel.partyMast.salute;
            acMastModel.EntryEnum = EntryEnum.Edited;
            EntryResponse EntryResponse = Valid(await ui.PostAcMast(acMastModel));
            // The card mail goes to the account id returned by the save, with RegType "Edit".
            await SendIdCard(ui, EntryResponse.Id, "Edit");
        }

        // ApprovalPending: the grid's first page, as the page loads it.
        public static async Task<MemListGrid> PendingRow(UIServices ui, Person person) =>
            (await ui.GetApprovalPendingList(new LoadDataArgs { Top = 10, Skip = 0 })).Value.SingleOrDefault(i => i.MobileNo == person.Mobile);

        // ApprovalPending.OnApproveClick on a row: a renewal of the member's account, or a new member.
        public static async Task Approve(UIServices ui, MemListGrid res)
        {
            AcMastModel AcMastModel = new AcMastModel { acMast = new AcMast() };
            BillMastModel BillMastModel = NewBill(null);
            PartyMastModel PartyMastModel = new PartyMastModel { partyMast = new PartyMast() };
            // GetAcmastRecord looks for the party's account under the plan settings' AcmastID. A
            // hit means a renewal; a miss means a new account is opened.
            MemShipAcNoSetting MemShipAc = await ui.GetMemShipAcNoSetting(res.ItMastId, await Sdid(ui), 1);
            AcMast check = await ui.GetAcmastRecord(MemShipAc.AcmastID, res.PartyMastId);
            AcMast acMast = AcMastModel.acMast;
            EntryResponse EntryResponse;
            if (check != null) // "RegRenewal": the bill stays on the member's account
                (acMast.BillMastId, BillMastModel.BillMast.AcSubId) = (res.BillMastId, check.AcMastId);
            else // "RegPlanChange": the account is opened
            {
                // If an area is set, it is mapped to its RefNo through the area list. First throws
                // if the area is not in that list.
                if (!string.IsNullOrEmpty(res.AreaId))
                    acMast.RefAcmastId = (await ui.GetValayaList()).First(i => i.AllMastId == res.AreaId).RefNo;
                (acMast.Name, acMast.Add1, acMast.Add2, acMast.AcMastId, acMast.BillMastId, acMast.DesignationId, acMast.Email, acMast.MobileNo) =
                    (res.Name, res.Add1, res.Add2, res.AcMastId, res.BillMastId, res.ItMastId, res.Email, res.MobileNo);
                (acMast.PartyMastId, acMast.Pname, acMast.Prelation, acMast.sex, acMast.Post, acMast.PinCode) = (res.PartyMastId, res.Pname, res.Prelation, res.Sex, res.Post, res.PinCode);
                // The account is posted and its id used as the bill's AcSubId before Valid checks
                // the response, in the order the page follows.
                EntryResponse = await ui.PostAcMast(AcMastModel);
                BillMastModel.BillMast.AcSubId = EntryResponse.Id;
                // The stored account supplies the member id, parent id and mobile that the party
                // update at the end carries.
                AcMast AcHead = await ui.GetAcmastDet(EntryResponse.Id);
                (PartyMastModel.partyMast.MemId, PartyMastModel.partyMast.MemHdId, PartyMastModel.partyMast.MobileNo) = (AcHead.AcMastId, AcHead.AcParentId, AcHead.MobileNo);
                Valid(EntryResponse);
                (acMast.PartyMastId, acMast.AcMastId, acMast.IsClosed) = (AcHead.PartyMastId, EntryResponse.Id, 1);
                AcMastModel.EntryEnum = EntryEnum.Update;
                Valid(await ui.PostAcMast(AcMastModel));
            }

            // In both branches, the bill is updated with an empty AcHeadId and the returned id is
            // kept.
            BillMastModel.BillMast.AcHeadId = string.Empty;
            BillMastModel.BillMast.BillMastId = acMast.BillMastId;
            EntryResponse = Valid(await ui.UpdateBillMast(BillMastModel));
            BillMastModel.BillMast.BillMastId = EntryResponse.Id;
            // Approval marks the bill with T 0, StockAge 1 and the narration "Approved".
            BillMastModel.BillMast.T = 0;
            BillMastModel.BillMast.NarrationX.Narration = "Approved";
            BillMastModel.BillMast.BillAdd.StockAge = 1;
            // Only a newly opened account passes the party model on; a renewal passes null, so
            // only the bill is posted.
            await PostBillMast(ui, BillMastModel, check == null ? PartyMastModel : null);
        }

        // ApprovalPending.OnCancelClick, a refund head chosen and the reason typed, then btnContinueClick.
        public static async Task Reject(UIServices ui, MemListGrid res, string reason)
        {
            BillMastModel BillMastModel = NewBill(null);
            MemShipAcNoSetting MemShipAc = await ui.GetMemShipAcNoSetting(res.ItMastId, await Sdid(ui), 1);
            // The heads under the settings' RejectAcmastID are listed, and the first one is used
            // as the chosen refund head.
            List<AcMast> AcMastList = await ui.GetAcmast(MemShipAc.RejectAcmastID);
            BillMastModel.BillMast.NarrationX.Narration = reason;
            BillMastModel.BillMast.BillMastId = res.BillMastId;
            BillMastModel.BillMast.AcHeadId = AcMastList.First().AcMastId;
            Valid(await ui.UpdateBillMast(BillMastModel));
            // A rejection sets T 1 and StockAge 2, compared with T 0 and StockAge 1 for an
            // approval, and T -1 and StockAge 0 while the bill is pending.
            BillMastModel.BillMast.T = 1;
            BillMastModel.BillMast.BillAdd.StockAge = 2;
            // An empty party model makes PostBillMast post the party as well, after the bill.
            await PostBillMast(ui, BillMastModel, new PartyMastModel { partyMast = new PartyMast() });
            // The typed reason is sent with the reject mail to the row's e-mail address.
            Valid(await ui.SendRejectMail(res.Email, BillMastModel.BillMast.NarrationX.Narration));
        }

        // ApprovalPending.PostBillMast: the bill, then the party (with its new account for an approval; none for a renewal).
        private static async Task PostBillMast(UIServices ui, BillMastModel BillMastModel, PartyMastModel PartyMastModel)
        {
            // Every final bill post uses Shift 1 and Update. The results of these two posts are
            // not passed through Valid.
            BillMastModel.BillMast.Shift = 1;
            BillMastModel.EntryEnum = EntryEnum.Update;
            await ui.PostBillMast(BillMastModel);
            if (PartyMastModel == null)
                return; // a renewal: the page goes back to the member list
            PartyMastModel.EntryEnum = EntryEnum.Update;
            await ui.PostPartyMast(PartyMastModel);
        }

        // PlanChange (AuthRenew/{AcMastId}/{mobile}/{aadhaar}/RegRenewal/{plan}/{area}), the staff choosing cash, "Register".
        public static async Task Renew(UIServices ui, Person person, string Plan)
        {
            // Id is the member's account id, and RegType is fixed to "RegRenewal" for the card
            // mail at the end.
            string Sdid = await Pages.Sdid(ui), Id = person.AcMastId, ItMastId = Plan, RegType = "RegRenewal";
            AcMastModel AcMastModel = new AcMastModel { acMast = new AcMast() };
            BillMastModel BillMastModel = NewBill("C");
            BillMastModel.BillMast.NarrationX.Narration = "Registration";
            OrderMast OrderMastModel = new OrderMast();
            IEnumerable<ITMast> MembershipPlan = await ui.GetMemTypes();

            PartyMastModel partyMastModel = await ui.GetPartyMastById(Id); // OnSubmit
            if (!string.IsNullOrEmpty(partyMastModel.partyMast.AreaId))
                AcMastModel.acMast.RefAcmastId = (await ui.GetValayaList()).First(i => i.AllMastId == partyMastModel.partyMast.AreaId).RefNo;
            // A renewal requires the member's account not to be closed, that is, IsClosed not
            // equal to 1.
            Assert.NotEqual(1, (await ui.GetAcmastDet(Id)).IsClosed);
            // This read uses Shift 2, where registration reads with 1.
            MemShipAcNoSetting MemShipAcNoSetting = await ui.GetMemShipAcNoSetting(ItMastId, Sdid, 2);
            BillMastModel.BillMast.ItRef_F.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
            Assert.Equal(ItMastId, MemShipAcNoSetting.ITMastId);
            // AcSubId is set twice: first the settings' account, for the prefix lookup, then the
            // account found by the member's mobile.
            BillMastModel.BillMast.AcSubId = MemShipAcNoSetting.AcmastID;
            await ui.GetAcMastPfixById(BillMastModel.BillMast.AcSubId);
            BillMastModel.BillMast.AcSubId = (await ui.GetMemIdData(person.Mobile, "")).AcMastId;

            OrderMastModel.PartyBillNo = ItMastId; // OfflinePayment
            OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;
            EntryResponse EntryResponse = Valid(await ui.PostOrderMast(OrderMastModel));
            OrderMastModel.OrderMastId = EntryResponse.Id;
            (OrderMastModel.OrderStatus, OrderMastModel.DeliStatus, OrderMastModel.PaymentStatus, OrderMastModel.EntryEnum) = (1, 1, 1, EntryEnum.Modified);
            Valid(await ui.PostOrderMast(OrderMastModel));

            List<AcMast> PlanList = await ui.GetMemPlanDet(partyMastModel.partyMast.PartyMastId); // PostBillMast
            AcMastModel.acMast.DesignationId = ItMastId;
            BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
            BillMastModel.BillMast.Shift = 1;
            Assert.Contains(MembershipPlan, i => i.ITMastId == ItMastId);
            BillMastModel.BillMast.ItRef_F.ITMastId = MemShipAcNoSetting.ITMastId;
            MemShipAcNoSetting = await ui.GetMemShipAcNoSetting(BillMastModel.BillMast.ItRef_F.ITMastId, Sdid, BillMastModel.BillMast.Shift);
            // ProcessFlow 2 leaves the bill pending with T -1 and returns after the first post.
            // Any other flow gives T 0 and completes the bill and the mail.
            BillMastModel.BillMast.T = (short)(MemShipAcNoSetting.ProcessFlow == 2 ? -1 : 0);
            // The new period starts where the current plan ends. The first plan row's account id
            // loads the bill whose AmcEndDt becomes the start.
            BillMast billMast = await ui.GetBillMastById(PlanList.First().AcMastId);
            Period(BillMastModel.BillMast.ItRef_F, billMast.ItRef_F.AmcEndDt.Value, MemShipAcNoSetting);
            EntryResponse = Valid(await ui.PostBillMast(BillMastModel));
            BillMastModel.BillMast.BillMastId = EntryResponse.Id;
            if (MemShipAcNoSetting.ProcessFlow == 2)
                return; // "Approval Pending"
            BillMastModel.BillMast.AcHeadId = string.Empty;
            EntryResponse = Valid(await ui.UpdateBillMast(BillMastModel));
            BillMastModel.BillMast.BillMastId = EntryResponse.Id;
            BillMastModel.BillMast.NarrationX.Narration = "Membership Registration";
            // Modified is the entry type for this final post of the renewed bill.
            BillMastModel.EntryEnum = EntryEnum.Modified;
            Valid(await ui.PostBillMast(BillMastModel));

            (partyMastModel.partyMast.MobileNo, partyMastModel.partyMast.AadharIdNo, partyMastModel.partyMast.RegType) = (Base64(person.Mobile), Base64(person.Aadhaar), Base64(RegType));
            // The whole loaded party is sent, with mobile, Aadhaar and RegType all Base64-encoded.
            Valid(await ui.SendMailToGetIdCard(partyMastModel));
        }

        // Registration (AuthReg/{PartyMastId}/PendingList), cash, "Continue": a member with an account has it updated.
        public static async Task<EntryResponse> Continue(UIServices ui, Person person, string ItMastId)
        {
            PartyMastModel partyMastModel = await ui.GetPartyMastByPartymastId(person.PartyMastId);
            AcMastModel acMastModel = new AcMastModel { acMast = new AcMast { DesignationId = ItMastId } };
            await ui.GetMemShipAcNoSetting(ItMastId, await Sdid(ui), 1);
            // Finds the party by mobile and Aadhaar. It must already have an account, which
            // UpdatePending then updates for the chosen plan.
            PartyModel PartyModel = await ui.GetPartyMastByNo(partyMastModel.partyMast.MobileNo, partyMastModel.partyMast.PartyExtra.AadharIdNo);
            Assert.False(string.IsNullOrEmpty(PartyModel.AcMastId), "the page would open a second account");
            partyMastModel.EntryEnum = EntryEnum.Edited;
            acMastModel.acMast.PartyMastId = PartyModel.PartyMastId;
            return Valid(await ui.UpdatePending(acMastModel));
        }

        // PlanChange.OnSubmit (RegPlanChange): whether the page refuses the plan chosen, from what the server gives it.
        public static async Task<bool> PlanChangeRefused(UIServices ui, Person person, string ItMastId)
        {
            string Sdid = await Pages.Sdid(ui);
            PartyMastModel partyMastModel = await ui.GetPartyMastById(person.AcMastId);
            List<AcMast> PlanList = await ui.GetMemPlanDet(partyMastModel.partyMast.PartyMastId);
            // The first plan row is taken as the member's active plan.
            MemShipAcNoSetting ActivePriority = await ui.GetMemShipAcNoSetting(PlanList.First().DesignationId, Sdid, 1);
            MemShipAcNoSetting selected = await ui.GetMemShipAcNoSetting(ItMastId, Sdid, 1);
            // Refused if the member already holds the chosen plan, or if the active priority is
            // not greater than the chosen one. For example, active 2 and chosen 3 is refused,
            // while active 3 and chosen 2 is allowed.
            return PlanList.Any(i => i.DesignationId == ItMastId) || ActivePriority.PlanPriority <= selected.PlanPriority;
        }
    }
}
