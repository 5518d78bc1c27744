/*
 * Runs a member registration form: it loads lookup lists and the record being worked on, then on
 * submit checks the entry, saves the party and starts a payment for the chosen plan.
 * OnInitializedAsync sets Disable from RegPath and RegType, awaits Load, and only then sets
 * IsReadyToLoad and ViewState. Load and OnSubmit both branch on Id, where "-1" takes the new-entry
 * path, and on RegType. The models they fill (partyMastModel, acMastModel, BillMastModel,
 * OrderMastModel) are shared component state that later steps read. New and pending entries go
 * through PostOrderMast, which posts a pending order and hands off to OnlinePayment or
 * OfflinePayment; each reuses the Id in EntryResponse from the call before it.
 */
using Database.Core.Domain;
using Membership.Client.Shared.MainLayout;
using Membership.Client.Services;
using Membership.Shared.Form;
using Membership.Shared.Components;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using AutoMapper;
using Radzen.Blazor;
using Radzen;
using Membership.Shared.Service;
using Microsoft.AspNetCore.Components.Authorization;

using Base.Shared;
using Base.ViewModel;
using Microsoft.AspNetCore.Components.Forms;
using System;

namespace Membership.Client.Pages.Registration
{
    public partial class Registration : BaseComponent
    {
        /// <summary>
        /// Set true at the start of a new-entry submit and reset to false on every validation
        /// alert, duplicate-party alert and caught exception.
        /// </summary>
        protected bool isBusy = false;
        /// <summary>
        /// Filled by Load from the first entry returned by UIServices.GetSdid. Its value decides
        /// whether Load prepares the default village and whether OnSubmit requires a Valaya (values
        /// "2" and "Z").
        /// </summary>
        public string Sdid;
        [Parameter]
        public string MobileNo { get; set; }

        [Parameter]
        public string AadharIdNo { get; set; }

        [Parameter]
        public string Plan { get; set; }

        private RadzenTextBox MemPlan;

        /// <summary>
        /// Filled by Load from the second entry of the GetSdid list, and only when that list has at
        /// least two entries.
        /// </summary>
        public string Remarks;
        public short ActionCode;
        private bool busy = false;
        private bool isLoading = false;
        private bool IsChangePlan = false;
        /// <summary>
        /// Set to 1 at the end of OnInitializedAsync, after Load has returned.
        /// </summary>
        protected short ViewState { get; set; }
        /// <summary>
        /// Base paths copied from Constants for images and documents.
        /// </summary>
        protected string ui = Constants.Images_BasePath;
        protected string uj = Constants.Doc_BasePath;

        /// <summary>
        /// ReadOnly is a caller-supplied parameter. Disable is computed from RegPath and RegType in
        /// OnInitializedAsync.
        /// </summary>
        [Parameter] public bool ReadOnly { get; set; }
        private bool Disable = false;
        private DotNetObjectReference<Registration> dotNetHelper;
        private bool isChecked;
        protected string fileDataAsString;

        /// <summary>
        /// Value and ValueChanged follow Blazor's Value/ValueChanged naming, so a parent can bind a
        /// byte array two-way through this component.
        /// </summary>
        [Parameter]
        public byte[] Value { get; set; }

        [Parameter]

        public EventCallback<byte[]> ValueChanged { get; set; }

        protected IEnumerable<PLCodeMast>? PaymentMode { get; set; }

        [Inject]
        protected IJSRuntime JSRuntime { get; set; }
        [Inject]
        protected NavigationManager navigationManager { get; set; }

        [Inject]
        protected DialogService DialogService { get; set; }

        [Inject]
        protected TooltipService TooltipService { get; set; }

        [Inject]
        protected ContextMenuService ContextMenuService { get; set; }

        [Inject]
        protected NotificationService NotificationService { get; set; }

        [Inject]
        protected UIServices UIServices { get; set; }

        [Inject]
        protected StaffUIService StaffUIService { get; set; }

        protected PartyMastModel partyMastModel { get; set; }

        protected ItRef_F ItRef_F { get; set; }

        protected BillMastModel BillMastModel { get; set; }

        protected MemShipAcNoSetting MemShipAcNoSetting { get; set; }

        protected OrderMast OrderMastModel { get; set; }
        protected PartyExtra PartyExtraModel { get; set; }

        protected AcMastModel acMastModel { get; set; }

        protected PaymentDet PaymentDet { get; set; }

        /// <summary>
        /// Becomes true only after Load has finished, so anything checking it sees the lookup lists
        /// and models already populated.
        /// </summary>
        protected bool IsReadyToLoad { get; set; } = false;

        [Parameter]
        public bool hasChecked { get; set; }

        [Parameter]
        public bool RegChecked { get; set; }

        protected List<ConfigSub> ConfigSubModel { get; set; }

        protected List<LocSec> LocSecModel { get; set; }

        protected List<AllMast> AllMast { get; set; }

        protected IEnumerable<AllMast> ValayaList { get; set; }

        protected LoginModel LoginModel { get; set; }

        protected IEnumerable<ITMast>? MembershipPlan { get; set; }

        protected IEnumerable<PLCodeMast>? GenderList { get; set; }

        protected IEnumerable<AllMast>? MuttData { get; set; }

        protected IEnumerable<AllMast>? GotraData { get; set; }

        protected IEnumerable<PLCodeMast>? RelationList { get; set; }

        protected IEnumerable<AllMast>? GetOccupationList { get; set; }

        protected List<Village> GetVillageList { get; set; }

        protected List<Country> GetCountryList { get; set; }

        protected List<State> GetStateList { get; set; }

        protected List<District> GetDistrictList { get; set; }

        protected List<Taluk> GetTalukList { get; set; }

        protected List<string> DataList { get; set; }

        protected List<PinMast> GetPostList { get; set; }

        public string DefaultCountry { get; set; }

        public string DefaultState { get; set; }

        public string DefaultDistrict { get; set; }

        public string DefaultTaluk { get; set; }

        public string DefaultPaymode { get; set; }

        public string DefaultDesgId { get; set; }
        public string DefaultVillage { get; set; }

        protected TalukModel TalukModel { get; set; }
        private bool IsSubmitting { get; set; }
        private bool IsButtonDisabled { get; set; }
        /// <summary>
        /// Static, so a single value is shared by every Registration instance rather than held per
        /// component.
        /// </summary>
        public static string PaymentId { get; set; }

        protected FetchAadharResponse FetchAadharResponse { get; set; }

        protected AadhaarOTPResponse AadhaarOTPResponse { get; set; }

        protected bool FlyOTP { get; set; }

        [Parameter]
        public string RegType { get; set; }

        [Parameter]
        public string RegPath { get; set; }

        /// <summary>
        /// Any RegPath/RegType pair not listed below leaves Disable at its initial false. For
        /// example, RegPath "AuthReg" with RegType "New" stays enabled, while "AuthReg" with "Edit"
        /// is disabled.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            if (RegPath == "AuthReg" && (RegType == "New" || RegType == "PendingList" || RegType == "RegRenewal"))
            {
                Disable = false;
            }

          else  if (RegPath == "EndUserReg" && (RegType == "Edit" || RegType=="RegRenewal" || RegType == "New"))
            {
                // End-user registration is disabled for new entries, edits and renewals alike.
                Disable = true;
            }
            else if (RegPath == "AuthReg" && (RegType == "RegPlanChange" || RegType=="Edit"))
            {
                Disable = true;
            }
            else if (RegPath == "EndUserRenew" && RegType== "RegRenewal")
            {
                Disable = true;
            }

            // Load is awaited before the ready flags are set, so no list is read while it is still
            // null.
            await Load();
            IsReadyToLoad = true;
            ViewState = 1;
        }

        /// <summary>
        /// Builds empty models first, so later property writes have somewhere to land. It then
        /// replaces partyMastModel from the service and branches on Id: "-1" loads the address
        /// dropdowns from the default ids, and any other Id loads the saved bill and derives the
        /// address chain from the saved village. The shared lookup lists are loaded on both paths.
        /// isLoading is true for the whole run.
        /// </summary>
        protected async Task Load()
        {
            DataList = await UIServices.GetSdid();
            // Guards the indexing below. With fewer than two entries, Sdid and Remarks keep their
            // current values.
            if (DataList.Count >= 2)
            {
                Sdid = DataList[0];
                Remarks = DataList[1];
            }
            isLoading = true;

            // Default place ids used to pre-select country, state, district and taluk on a new
            // entry. They are passed to the services as they are.
            DefaultCountry = "#PLACEC1";

            DefaultState = "#PLACES15";

            DefaultDistrict = "#PLACED219";

            DefaultTaluk = "#PLACET3162";

            // Only used when RegPath is "EndUserReg", where it is written into BillPayMode.PayCode
            // at the end of Load.
            DefaultPaymode = "L";
            DefaultDesgId = "00086";

            // Nested objects are created up front so that bindings and the assignments in OnSubmit
            // do not meet null children. Note that partyMastModel is overwritten a few lines below
            // by the service result.
            partyMastModel = new PartyMastModel()
            {
                partyMast = new PartyMast() { Village = new Village(), PartyExtra = new PartyExtra(), PhotoMast = new PhotoMast() }
            };

            acMastModel = new AcMastModel()
            {
                acMast = new AcMast()
            };

            BillMastModel = new BillMastModel()
            {
                BillMast = new BillMast() { ItRef_F = new ItRef_F(), BillAdd = new BillAdd(), BillPayMode = new BillPayMode(), NarrationX = new NarrationX() }
            };

            OrderMastModel = new OrderMast();

            // Pending entries are fetched by PartyMastId. Every other RegType fetches by Id
            // through GetPartyMastById.
            if (RegType == "PendingList")
            {
                partyMastModel = await UIServices.GetPartyMastByPartymastId(Id);
            }
            else
            {
                partyMastModel = await UIServices.GetPartyMastById(Id);
            }

            // New entry: each dropdown list is fetched for the parent id chosen just before it, in
            // the order country, then state, then district.
            if (Id == "-1")
            {
                GetCountryList = await UIServices.GetCountryList();
                CountryId = DefaultCountry;
                GetStateList = await UIServices.GetStateList(CountryId);
                StateId = DefaultState;
                GetDistrictList = await UIServices.GetDistrictList(StateId);
               
                // Only when Sdid is "2" does the chain continue to taluk and village, with an
                // UNKNOWN village selected by default.
                if (Sdid == "2")
                {
                    DistrictId = DefaultDistrict;
                    GetTalukList = await UIServices.GetTalukList(DistrictId);
                    TalukId = DefaultTaluk;
                    GetVillageList = await UIServices.GetVillageList(TalukId);
                    TalukModel = new TalukModel()
                    {
                        Taluk = new Taluk()
                    };
                    // Checks whether the default taluk already has a village named UNKNOWN. If it
                    // has none, one is posted with PostPlaceMast and the list is reloaded, so the
                    // lookup below can find it.
                    if ((GetVillageList.Where(i => i.talukid == TalukId && i.PlaceName=="UNKNOWN").ToList()).Count() < 1)
                    {
                        TalukModel.Taluk.TalukId = TalukId;
                        TalukModel.Taluk.VillageName = "UNKNOWN";
                        // A failed post only shows an alert; the code continues and reloads the
                        // village list anyway.
                        if (!(await UIServices.PostPlaceMast(TalukModel)).IsValid)
                        {
                            await DialogService.Alert("Village not added", "Not Found", new AlertOptions() { OkButtonText = "OK" });
                        }
                        GetVillageList = await UIServices.GetVillageList(TalukId);
                    }
                    // Takes the first UNKNOWN village in the taluk list. If there is none, the
                    // null-conditional leaves VillageId null instead of throwing.
                    partyMastModel.partyMast.VillageId = GetVillageList.Where(i => i.PlaceName == "UNKNOWN").FirstOrDefault()?.VillageId;

                }
            }
            else
            {
                if (RegType != "PendingList") 
                {
                    // If GetBillMastById returns null, the empty BillMast built above is kept, so
                    // the nested BillPayMode and ItRef_F are still there for later writes.
                    BillMastModel.BillMast = await UIServices.GetBillMastById(Id) ?? BillMastModel.BillMast;  
                    // ItMastId, the selected plan, is taken from the saved bill only when the bill
                    // has an ItRef_F.
                    if (BillMastModel.BillMast != null && BillMastModel.BillMast.ItRef_F!=null)
                    { 
                    ItMastId = BillMastModel.BillMast.ItRef_F.ITMastId;
                    } 
                }
                
                // For a saved village, GetVillageListAll returns rows that carry the full place
                // chain. Country, state, district and taluk are read from the first row, and each
                // dropdown is loaded for that single id.
                if (!string.IsNullOrEmpty(partyMastModel.partyMast.VillageId))
                {
                    GetVillageList = await UIServices.GetVillageListAll(partyMastModel.partyMast.VillageId);
                    CountryId = GetVillageList.FirstOrDefault().CountryId;
                    GetCountryList = await UIServices.GetCountryList();
                    StateId = GetVillageList.FirstOrDefault().StateId;
                    GetStateList = await UIServices.GetStateListById( StateId);
                    DistrictId = GetVillageList.FirstOrDefault().DistrictId;
                    GetDistrictList = await UIServices.GetDistrictListById(DistrictId);
                    TalukId = GetVillageList.FirstOrDefault().talukid;
                    GetTalukList = await UIServices.GetTalukListById(TalukId);
                }
                // Marks the entry as an existing record, for both pending and saved entries.
                IsChangePlan = true;

            }             

                // Lookup lists loaded on every path, new or existing.
                GenderList = await UIServices.GetGenderList();

                GetOccupationList = await UIServices.GetOccupationList();

                MembershipPlan = await UIServices.GetMemTypes();

                RelationList = await UIServices.GetPrelationList();

                PaymentMode = await UIServices.GetPaymentMode();

                ValayaList = await UIServices.GetValayaList();

                // Mutt and gotra lists are both fetched through GetMuttGotraById, keyed by MuttId
                // and GotraId as they stand at this point.
                MuttData = await UIServices.GetMuttGotraById(MuttId);

                GotraData = await UIServices.GetMuttGotraById(GotraId);

                // End-user registration always starts with the default pay code, even if a saved
                // bill supplied another one.
                if (RegPath == "EndUserReg")
                {
                    BillMastModel.BillMast.BillPayMode.PayCode = DefaultPaymode;
                }
            isLoading = false;
        }


        /// <summary>
        /// Has three paths. Id "-1" is a new registration, RegType "PendingList" completes a
        /// pending one, and anything else updates an existing account. Any exception is caught at
        /// the end: it clears isBusy and is shown in an "Invalid" alert.
        /// </summary>
        protected async Task OnSubmit()
        {
            try
            {
                if (Id == "-1")
                {
                    isBusy = true;
                    // A pay code is required before anything is posted, because PostOrderMast
                    // later chooses online or offline payment from it.
                    if (string.IsNullOrEmpty(BillMastModel.BillMast.BillPayMode.PayCode))
                    {
                        await DialogService.Alert("Select Paymode", "Required", new AlertOptions() { OkButtonText = "OK" });
                        isBusy = false;
                        return;
                    }
                    // When Sdid is "2" or "Z", a Valaya (stored in AreaId) must also be chosen.
                    if (Sdid == "2" || Sdid == "Z")
                    {
                        if (string.IsNullOrEmpty(partyMastModel.partyMast.AreaId))
                        {
                            await DialogService.Alert("Select Valaya", "Required", new AlertOptions() { OkButtonText = "OK" });
                            isBusy = false;
                            return;
                        }
                    }
                    // The branch is chosen from the MemShipAcNoSetting held before this call.
                    // Inside the branch that object is replaced by the setting fetched for the
                    // plan and shift.
                    if (MemShipAcNoSetting.ProcessFlow ==(short)ProcessFlow.StandAloneProcess)
                    {
                        BillMastModel.BillMast.Shift = 1;
                        var ITMast = MembershipPlan.FirstOrDefault(i => i.ITMastId == ItMastId);
                        acMastModel.acMast.DesignationId = ITMast.ITMastId;
                        // Loads the setting for the selected plan, Sdid and shift 1.
                        MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(ItMastId, Sdid,BillMastModel.BillMast.Shift);
                        // The amount is the plan amount plus the registration amount, for example
                        // 500 + 100 = 600.
                        partyMastModel.partyMast.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
                        // Looks up an existing party by mobile number and Aadhar number. Only a
                        // null result counts as a new party; any match stops with the "Party
                        // Already Exists" alert.
                        PartyModel = await UIServices.GetPartyMastByNo(partyMastModel.partyMast.MobileNo, partyMastModel.partyMast.PartyExtra.AadharIdNo);
                        if (PartyModel == null)
                        {
                            IsButtonDisabled = true;
                            IsSubmitting = true;
                            // The posted model replaces partyMastModel, so the PartyMastId
                            // assigned by the service is what gets written into the bill and order
                            // below.
                            partyMastModel = await UIServices.PostPartyMast(partyMastModel);
                            // An invalid post result is reported with the same "Party Already
                            // Exists" alert as a found duplicate.
                            if (partyMastModel.EntryResponse.IsValid)
                            {
                                BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
                                OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;
                                // salute is set to the plan id on the returned model after the
                                // party has been saved.
                                partyMastModel.partyMast.salute = ITMast.ITMastId;
                                await PostOrderMast();
                            }
                            else
                            {
                                await DialogService.Alert("Party Already Exists", "Message");
                                isBusy = false;
                                return;
                            }
                        }
                        else
                        {
                            await DialogService.Alert("Party Already Exists", "Message");
                            isBusy = false;
                            return;
                        }
                    }

                    else if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.Authentication)
                    {
                        // Same steps as the stand-alone branch, except that salute is not set
                        // before the order is posted.
                        BillMastModel.BillMast.Shift = 1;
                        var ITMast = MembershipPlan.FirstOrDefault(i => i.ITMastId == ItMastId);
                        acMastModel.acMast.DesignationId = ITMast.ITMastId;
                        MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(ItMastId, Sdid,BillMastModel.BillMast.Shift);
                        partyMastModel.partyMast.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
                        PartyModel = await UIServices.GetPartyMastByNo(partyMastModel.partyMast.MobileNo, partyMastModel.partyMast.PartyExtra.AadharIdNo);
                        if (PartyModel == null)
                        {
                            IsButtonDisabled = true;
                            IsSubmitting = true;
                            partyMastModel = await UIServices.PostPartyMast(partyMastModel);
                            if (partyMastModel.EntryResponse.IsValid)
                            {
                                BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
                                acMastModel.acMast.DesignationId = ITMast.ITMastId;
                                await PostOrderMast();
                            }
                            else
                            {
                                await DialogService.Alert("Party Already Exists", "Message");
                                isBusy = false;
                                return;
                            }
                        }
                        else
                        {
                            await DialogService.Alert("Party Already Exists", "Message");
                            isBusy = false;
                            return;
                        }
                    }
                }
                else
                {
                    // Completes a pending registration, with the same pay code and Valaya checks
                    // as a new entry.
                    if (RegType == "PendingList")
                    {
                        if (string.IsNullOrEmpty(BillMastModel.BillMast.BillPayMode.PayCode))
                        {
                            await DialogService.Alert("Select Paymode", "Required", new AlertOptions() { OkButtonText = "OK" });
                            isBusy = false;
                            return;
                        }
                        if (Sdid == "2" || Sdid == "Z")
                        {
                            if (string.IsNullOrEmpty(partyMastModel.partyMast.AreaId))
                            {
                                await DialogService.Alert("Select Valaya", "Required", new AlertOptions() { OkButtonText = "OK" });
                                isBusy = false;
                                return;
                            }
                        }
                        BillMastModel.BillMast.Shift = 1;
                        var ITMast = MembershipPlan.FirstOrDefault(i => i.ITMastId == ItMastId);
                        MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(ItMastId, Sdid, BillMastModel.BillMast.Shift);
                        partyMastModel.partyMast.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
                        acMastModel.acMast.DesignationId = ITMast.ITMastId;
                        PartyModel = await UIServices.GetPartyMastByNo(partyMastModel.partyMast.MobileNo, partyMastModel.partyMast.PartyExtra.AadharIdNo);
                        // If the party found by mobile and Aadhar already has an account id, only
                        // the pending record is updated through UpdatePending, and no order or
                        // payment is started.
                        if(!string.IsNullOrEmpty(PartyModel?.AcMastId))
                        {
                            partyMastModel.EntryEnum = EntryEnum.Edited;
                            acMastModel.acMast.PartyMastId = PartyModel.PartyMastId;
                            acMastModel.acMast.DesignationId = ITMast.ITMastId;
                            EntryResponse = await UIServices.UpdatePending(acMastModel);
                        }
                         else
                        {
                            // No account yet: the plan id goes into salute, and the chosen
                            // Valaya's RefNo becomes the account's RefAcmastId.
                            partyMastModel.partyMast.salute = ITMast.ITMastId;
                            if (!string.IsNullOrEmpty(partyMastModel.partyMast.AreaId))
                            {
                                // Reloads the Valaya list and takes the entry whose AllMastId
                                // matches the selected AreaId.
                                var valaya = (await UIServices.GetValayaList()).Where(i => i.AllMastId == partyMastModel.partyMast.AreaId).FirstOrDefault();
                                acMastModel.acMast.RefAcmastId = valaya.RefNo;
                            }
                            // For the stand-alone flow, the account fields are copied from the
                            // party before the order is posted. The authentication flow skips this
                            // copy.
                            if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.StandAloneProcess)
                            {
                                acMastModel.acMast.PartyMastId = partyMastModel.partyMast.PartyMastId;
                                acMastModel.acMast.Name = partyMastModel.partyMast.Name;
                                acMastModel.acMast.Add1 = partyMastModel.partyMast.Add1;
                                acMastModel.acMast.Add2 = partyMastModel.partyMast.Add2;
                                acMastModel.acMast.Email = partyMastModel.partyMast.Email;
                                acMastModel.acMast.MobileNo = partyMastModel.partyMast.MobileNo;
                                acMastModel.acMast.DesignationId = partyMastModel.partyMast.salute;
                                acMastModel.acMast.Post= partyMastModel.partyMast.Post;
                                acMastModel.acMast.PinCode= partyMastModel.partyMast.PinCode;
                                acMastModel.acMast.Amount = partyMastModel.partyMast.Amount;
                                acMastModel.acMast.Prelation = partyMastModel.partyMast.Prelation;
                                acMastModel.acMast.sex = partyMastModel.partyMast.sex;
                                acMastModel.acMast.VillageId= partyMastModel.partyMast.VillageId;
                                acMastModel.acMast.Pname=partyMastModel.partyMast.Pname;
                                BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
                                OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;
                                await PostOrderMast();
                            }
                            else if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.Authentication)
                            {
                                BillMastModel.BillMast.BillAdd.DispPartyMastID = partyMastModel.partyMast.PartyMastId;
                                await PostOrderMast();
                            }
                        }
                    }
                    else
                    {
                        // Updates an existing account: Id is used as the AcMastId, and the
                        // account's PartyMastId is fetched and put on the party model before the
                        // party is posted again.
                        acMastModel.acMast.AcMastId = Id;
                        var AcMast = await UIServices.GetAcmastDet(acMastModel.acMast.AcMastId);
                        partyMastModel.partyMast.PartyMastId = AcMast.PartyMastId.ToString();
                        // The returned party model replaces the current one. The account fields
                        // below are copied from it, with salute supplying DesignationId.
                        partyMastModel = await UIServices.PostPartyMast(partyMastModel);
                        acMastModel.acMast.PartyMastId = partyMastModel.partyMast.PartyMastId;
                        acMastModel.acMast.Name = partyMastModel.partyMast.Name;
                        acMastModel.acMast.Add1 = partyMastModel.partyMast.Add1;
                        acMastModel.acMast.Add2 = partyMastModel.partyMast.Add2;
                        acMastModel.acMast.Email = partyMastModel.partyMast.Email;
                        acMastModel.acMast.MobileNo = partyMastModel.partyMast.MobileNo;
                        acMastModel.acMast.DesignationId = partyMastModel.partyMast.salute;
                        acMastModel.acMast.Post = partyMastModel.partyMast.Post;
                        acMastModel.acMast.PinCode = partyMastModel.partyMast.PinCode;
                        acMastModel.acMast.Amount = partyMastModel.partyMast.Amount;
                        acMastModel.acMast.Prelation = partyMastModel.partyMast.Prelation;
                        acMastModel.acMast.sex = partyMastModel.partyMast.sex;
                        acMastModel.acMast.VillageId = partyMastModel.partyMast.VillageId;
                        acMastModel.acMast.Pname = partyMastModel.partyMast.Pname;
                        // The account is sent as an edit. The returned Id is stored on the bill as
                        // AcSubId before validity is checked.
                        acMastModel.EntryEnum = EntryEnum.Edited;
                        EntryResponse = await UIServices.PostAcMast(acMastModel);
                        BillMastModel.BillMast.AcSubId = EntryResponse.Id;
                        // GenerateIdCard runs only when the account post succeeded. Otherwise
                        // nothing more happens and no message is shown here.
                        if (EntryResponse.IsValid)
                        {
                            await GenerateIdCard();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any failure in the steps above lands here: the busy flag is cleared and the
                // exception message is shown.
                isBusy = false;
                await DialogService.Alert(Ex.Message, "Invalid", new AlertOptions() { OkButtonText = "OK" });
            }
        }

        /// <summary>
        /// Posts the order as Pending, using the plan id as PartyBillNo and the saved party's id.
        /// The returned Id is stored as the bill's ServTrmastID and left in EntryResponse, where
        /// OnlinePayment and OfflinePayment read it as the order id.
        /// </summary>
        protected async Task PostOrderMast()
        {
            OrderMastModel.PartyBillNo = ItMastId;
            OrderMastModel.PartymastId = partyMastModel.partyMast.PartyMastId;
            OrderMastModel.OrderStatus = (short)OrderStatus.Pending;
            EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
            BillMastModel.BillMast.BillPayMode.ServTrmastID = EntryResponse.Id;
            if (EntryResponse.IsValid)
            {
                // Any pay code other than "C" goes to OnlinePayment. "C" goes to OfflinePayment.
                if(BillMastModel.BillMast.BillPayMode.PayCode!="C") 
                {
                    await OnlinePayment();
                }
                else
                {
                    await OfflinePayment();
                }
            }
            else
            {
                // A failed order post opens ErrorPopup with the response's ErrorModel, and no
                // payment step runs.
                await this.DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object> { { "Errors", EntryResponse.ErrorModel } }, new Radzen.DialogOptions());
            }
        }

        /// <summary>
        /// Sends the order id from EntryResponse, the party's contact details and the plan amount
        /// to UIServices.Payments. It then re-posts the same order as Edited and Confirmed, with
        /// the returned payment OrderId stored in Extcode.
        /// </summary>
        protected async Task OnlinePayment()
        {
            registrationModel.OrderId = EntryResponse.Id;
            registrationModel.Email = partyMastModel.partyMast.Email;
            registrationModel.Mobile = partyMastModel.partyMast.MobileNo;
            registrationModel.Name = partyMastModel.partyMast.Name;
            // The amount sent is ItRef_F.Amount from the bill, not the Amount computed into the
            // party in OnSubmit.
            registrationModel.Amount = BillMastModel.BillMast.ItRef_F.Amount;

            var res = await UIServices.Payments(registrationModel);
            OrderMastModel.Extcode = res.OrderId;
            OrderMastModel.OrderStatus = (short)OrderStatus.Confirmed;
            // EntryResponse.Id is read here before the post below replaces EntryResponse, so
            // OrderMastId is still the id of the order posted in PostOrderMast.
            OrderMastModel.OrderMastId = EntryResponse.Id;
            // Nothing further happens when the payment response's OrderId is empty. The order
            // stays as posted in PostOrderMast.
            if (OrderMastModel.Extcode != "")
                {
                OrderMastModel.EntryEnum = EntryEnum.Edited;
                EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
                // Both process flows end the same way: a valid update calls the script, and an
                // invalid one opens ErrorPopup.
                if(MemShipAcNoSetting.ProcessFlow==(short)ProcessFlow.StandAloneProcess)
                {
                    if (EntryResponse.IsValid)
                    {
                        if (EntryResponse.IsValid)
                        {
                            // Calls the JavaScript function openRazorpayUI with the payment
                            // response and a newly created DotNetObjectReference, so the script
                            // can call back into this component.
                            await JSRuntime.InvokeVoidAsync("openRazorpayUI", res, DotNetObjectReference.Create(this));
                        }
                        else
                        {
                            await this.DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object> { { "Errors", EntryResponse.ErrorModel } }, new Radzen.DialogOptions());
                        }
                    }

                    else
                    {
                        await this.DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object> { { "Errors", EntryResponse.ErrorModel } }, new Radzen.DialogOptions());
                    }
                }
                else if (EntryResponse.IsValid)
                {
                    await JSRuntime.InvokeVoidAsync("openRazorpayUI", res, DotNetObjectReference.Create(this));
                }
                else
                {
                    await this.DialogService.OpenAsync<ErrorPopup>("Info", new Dictionary<string, object> { { "Errors", EntryResponse.ErrorModel } }, new Radzen.DialogOptions());
                }
            }
        }

        /// <summary>
        /// Marks the order posted in PostOrderMast as Confirmed with payment in progress and
        /// re-posts it as Edited. PostBillmast runs only if that update is valid.
        /// </summary>
        protected async Task OfflinePayment()
        {
            OrderMastModel.OrderMastId= EntryResponse.Id;
            OrderMastModel.OrderStatus = (short)OrderStatus.Confirmed;
            OrderMastModel.PaymentStatus= (short)PaymentStatus.InProgress;
            OrderMastModel.EntryEnum = EntryEnum.Edited;
            EntryResponse = await UIServices.PostOrderMast(OrderMastModel);
            // On failure, the error is passed to ErrorPopup under the key "Error", while the other
            // popups in this class use "Errors".
            if (EntryResponse.IsValid)
            {
                await PostBillmast();
            }
            else
            {
                await this.DialogService.OpenAsync<ErrorPopup>("Error", new Dictionary<string, object> { { "Error", EntryResponse.ErrorModel } }, new Radzen.DialogOptions());
            }
        }

    }
}
