/*
 * Event handlers for the membership registration page, sharing state on the component
 * (partyMastModel, BillMastModel, OrderMastModel, acMastModel, MemShipAcNoSetting, RegType,
 * RegPath) across calls. The payment script calls back through the object reference made on first
 * render. A verified success updates the order and runs PostBillmast. In the stand-alone flow,
 * PostBillmast posts the bill, creates the account and re-posts the bill, then ends in
 * GenerateIdCard, which mails the card and navigates. The other handlers run the location cascade
 * from country to village, the two-step Aadhaar OTP fill-in, photo conversion between bytes and
 * data URLs, and navigation to the renewal and plan-change routes.
 */
using AutoMapper;
using AutoMapper.Configuration;
using Base.Shared;
using Database.Core.Main;
using Membership.Client.Services;
using Membership.Client.Shared.Components;
using Membership.ViewModel.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;

namespace Membership.Client.Pages.Registration
{
    public partial class Registration : Membership.Shared.Components.BaseComponent
    {
        #region Generating IdCard && Post BillMast

        /// <summary>
        /// Loads card details for BillMast.AcSubId, which PostBillmast sets to the account id from
        /// PostAcMast, so it must run after that step. It then stamps RegType and PaymentId on the
        /// result, mails the card link and navigates by RegPath and RegType.
        /// </summary>
        public async Task GenerateIdCard()
        {
            isBusy = false;
            partyMastModel.partyMast = await UIServices.GetIdCardDet(BillMastModel.BillMast.AcSubId);
            partyMastModel.partyMast.RegType = RegType;
            partyMastModel.partyMast.ExtCode = PaymentId;
            // MobileNo and AadharIdNo are overwritten with Base64 of their UTF-8 bytes, for
            // example "98" becomes "OTg=". Base64 can hold '+', '/' and '=', so every use in a URL
            // below goes through Uri.EscapeDataString.
            MobileNo = Convert.ToBase64String(Encoding.UTF8.GetBytes(partyMastModel.partyMast.MobileNo));
            AadharIdNo =  Convert.ToBase64String(Encoding.UTF8.GetBytes(partyMastModel.partyMast.PartyExtra.AadharIdNo));
            // The mailed card link carries the values encoded, as PlanChange.GenerateIdCard sends them.
            var mailResponse = await UIServices.SendMailToGetIdCard(new PartyMastModel { partyMast = new PartyMast { Email = partyMastModel.partyMast.Email, MobileNo = MobileNo, AadharIdNo = AadharIdNo, RegType = RegType, ExtCode = PaymentId, AcMastId = partyMastModel.partyMast.AcMastId } });
            // Only the alert text depends on the mail result; the navigation below runs whether or
            // not the mail was sent.
            if (mailResponse.IsValid)
            {
                await DialogService.Alert("The Email has been sent to the User", "Success");
            }
            else
            {
                await DialogService.Alert("The Email not sent", "Failed");
            }

            if ((RegType == "Staff" || RegType == "PendingList" || RegType == "New" || RegType == "Edit") && RegPath == "AuthReg")
            {
                if (RegPath == "AuthReg")
                {
                    navigationManager.NavigateTo($"GenAuthIdCard?MobileNo={Uri.EscapeDataString(MobileNo)}&AadharIdNo={Uri.EscapeDataString(AadharIdNo)}&AcMastId={Uri.EscapeDataString(partyMastModel.partyMast.AcMastId)}&RegType={Uri.EscapeDataString(RegType)}");
                }
            }
            // End-user registrations go to a different card page. OrderMastModel.PaymentId is
            // replaced by its Base64 form here, so after this point the order model no longer
            // holds the raw payment id. RegType is also changed to "EndUser" in the shared field.
            if (RegPath == "EndUserReg" && RegType == "New")
            {
                var AadharNoBytes = Encoding.UTF8.GetBytes(partyMastModel.partyMast.PartyExtra.AadharIdNo);
                var PaymentNoBytes = Encoding.UTF8.GetBytes(OrderMastModel.PaymentId);
                AadharIdNo = Convert.ToBase64String(AadharNoBytes);
                OrderMastModel.PaymentId = Convert.ToBase64String(PaymentNoBytes);
                RegType = "EndUser";
                navigationManager.NavigateTo($"GenEndUserIdCard?MobileNo={Uri.EscapeDataString(MobileNo)}&AadharIdNo={Uri.EscapeDataString(AadharIdNo)}&PaymentId={Uri.EscapeDataString(OrderMastModel.PaymentId)}&RegType={Uri.EscapeDataString(RegType)}&AcMastId={Uri.EscapeDataString(partyMastModel.partyMast.AcMastId)}");
            }
        }  

        /// <summary>
        /// Stamps the plan, approval flags and plan dates onto the bill, posts it, and then follows
        /// one of two branches. In the stand-alone branch it updates the bill, creates the account,
        /// re-posts the bill and issues the card; otherwise it reports approval pending and resets
        /// the form. Every exception is shown as an alert.
        /// </summary>
        protected async Task<string> PostBillmast()
        {
            try
            {
                BillMastModel.BillMast.ItRef_F.ITMastId = ItMastId;
                // This check reads the MemShipAcNoSetting already held on the component, normally
                // loaded by OnPlanChange, because the reload for the plan happens after it.
                if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.StandAloneProcess)
                {
                    BillMastModel.BillMast.BillAdd.StockAge = 1;
                    BillMastModel.BillMast.T = 0; //No Approval Enum
                }
                else
                {
                    BillMastModel.BillMast.BillAdd.StockAge = 0;
                    BillMastModel.BillMast.T = -1; //Approval Enum
                }

                //PlanEndDateUpdate
                MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(BillMastModel.BillMast.ItRef_F.ITMastId, Sdid, 1);
                // With both PlanEndDD and PlanEndMM at zero, the term is relative: DD days, then
                // MM months, then YY years are added to the start. For example, 0, 0 and 1 gives
                // the same day one year later. Casting a null DD, MM or YY throws, and the catch
                // below turns that into an alert.
                if (MemShipAcNoSetting.PlanEndDD == 0 && MemShipAcNoSetting.PlanEndMM == 0)
                {
                    BillMastModel.BillMast.ItRef_F.AmcStartDt = System.DateTime.UtcNow;
                    BillMastModel.BillMast.ItRef_F.AmcEndDt = BillMastModel.BillMast.ItRef_F.AmcStartDt.Value.AddDays((double)MemShipAcNoSetting.DD!).AddMonths((int)MemShipAcNoSetting.MM!).AddYears((int)MemShipAcNoSetting.YY!);
                }
                else
                {
                    // Otherwise the end is a fixed day and month in the start year plus YY. The
                    // pair must form a real date in that year: day 29 with month 2 in a non-leap
                    // year throws ArgumentOutOfRangeException, which ends in the catch.
                    BillMastModel.BillMast.ItRef_F.AmcStartDt = System.DateTime.UtcNow;
                    BillMastModel.BillMast.ItRef_F.AmcEndDt = new DateTime(BillMastModel.BillMast.ItRef_F.AmcStartDt.Value.Year + (int)MemShipAcNoSetting.YY!, (int)MemShipAcNoSetting.PlanEndMM!, (int)MemShipAcNoSetting.PlanEndDD!);
                }
                #region reg Section
                // BillMastId is taken from the response before its validity is checked, so it
                // holds whatever id the post returned, even on failure.
                EntryResponse = await UIServices.PostBillMast(BillMastModel);
                BillMastModel.BillMast.BillMastId = EntryResponse.Id;
                if (EntryResponse.IsValid)
                {
                    if (MemShipAcNoSetting.ProcessFlow == (short)ProcessFlow.StandAloneProcess)
                    {
                        // Only the stand-alone branch clears AcHeadId before updating the bill.
                        BillMastModel.BillMast.AcHeadId = string.Empty;
                        EntryResponse = await UIServices.UpdateBillMast(BillMastModel);
                        BillMastModel.BillMast.BillMastId = EntryResponse.Id;

                        if (EntryResponse.IsValid)
                        {
                            // The party is reloaded through the saved bill's DispPartyMastID, and
                            // the account fields are copied from that reloaded party rather than
                            // from the form.
                            BillMast billMast = await UIServices.GetBillMastByBillMastId(EntryResponse.Id);
                            partyMastModel = await UIServices.GetPartyMastByPartymastId(billMast.BillAdd.DispPartyMastID);
                            acMastModel.acMast.BillMastId = BillMastModel.BillMast.BillMastId;
                            acMastModel.acMast.PartyMastId = partyMastModel.partyMast.PartyMastId;
                            acMastModel.acMast.Name = partyMastModel.partyMast.Name;
                            acMastModel.acMast.Add1 = partyMastModel.partyMast.Add1;
                            acMastModel.acMast.Add2 = partyMastModel.partyMast.Add2;
                            acMastModel.acMast.Email = partyMastModel.partyMast.Email;
                            acMastModel.acMast.MobileNo = partyMastModel.partyMast.MobileNo;
                            acMastModel.acMast.DesignationId = ItMastId;
                            acMastModel.acMast.Post = partyMastModel.partyMast.Post;
                            acMastModel.acMast.PinCode = partyMastModel.partyMast.PinCode;
                            acMastModel.acMast.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount; // the plan's fee: the reloaded party carries none
                            acMastModel.acMast.Prelation = partyMastModel.partyMast.Prelation;
                            acMastModel.acMast.sex = partyMastModel.partyMast.sex;
                            acMastModel.acMast.VillageId = partyMastModel.partyMast.VillageId;
                            acMastModel.acMast.Pname = partyMastModel.partyMast.Pname;
                            // The new account id becomes the bill's AcSubId and AcmastId and the
                            // order's AcmastId. The bill is then posted again as an Update, so it
                            // carries the account link.
                            EntryResponse = await UIServices.PostAcMast(acMastModel);
                            BillMastModel.BillMast.AcSubId = EntryResponse.Id;
                            OrderMastModel.AcmastId=EntryResponse.Id;
                            BillMastModel.BillMast.AcmastId = EntryResponse.Id;
                            BillMastModel.BillMast.NarrationX.Narration = "Membership Registration";
                            BillMastModel.EntryEnum = Base.ViewModel.EntryEnum.Update;
                            EntryResponse = await UIServices.PostBillMast(BillMastModel);
                        }
                        // EntryResponse.Id comes from whichever call ran last: the update, or the
                        // re-post. GenerateIdCard then reads AcSubId from this reloaded bill.
                        BillMastModel.BillMast = await UIServices.GetBillMastByBillMastId(EntryResponse.Id);
                        if (EntryResponse.IsValid)
                        {
                            await GenerateIdCard();
                        }
                    }
                    else
                    {
                        // In the approval flow, Id is set to "-1", RegType and the chosen plan are
                        // cleared, and Load runs again, so the page returns to a blank
                        // registration.
                        await DialogService.Alert("Approval Pending", "Pending", new AlertOptions() { OkButtonText = "Ok" });
                        Id = "-1";
                        RegType = string.Empty;
                        await Load();
                        isBusy = false;
                        ItMastId = string.Empty;
                    }
                }//end Valid-If
                else
                {
                    // The ErrorModel from the failed post is passed to the popup under the "Error"
                    // key.
                    await DialogService.OpenAsync<Membership.Shared.Form.ErrorPopup>("Error", new Dictionary<string, object> { { "Error", EntryResponse.ErrorModel } }, new DialogOptions());
                }
                #endregion
            }
            catch (Exception ex)
            {
                await DialogService.Alert(ex.Message, "Error", new AlertOptions() { OkButtonText = "Ok" });
            }

            // Callers get null on every path; outcomes are reported through dialogs and navigation
            // only.
            return null;
        }

        #endregion Generating IdCard && Post BillMast

        #region Protected Methods

        protected async Task OnCancelClick()
        {
            navigationManager.NavigateTo("/", false, false);
        }

        #region Payment Gateway

        /// <summary>
        /// The reference is created once, on the first render. Instance methods marked JSInvokable
        /// can be called from JavaScript only through such a reference.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                dotNetHelper = DotNetObjectReference.Create(this);
            }
        }

        /// <summary>
        /// Nothing happens when the signature is null. Otherwise the order id, payment id and
        /// signature are checked through StaffUIService before any order or bill is written.
        /// </summary>
        [JSInvokable]
        public async Task GetSuccessStatus(string paymentId, string orderId, string signature)
        {
            if (signature != null)
            {
                if (await StaffUIService.VerifyPaymentSignature(orderId, paymentId, signature))
                {
                    // The fee recorded on the order and on the bill comes from the payment details
                    // fetched by payment id, not from the plan amount.
                    PaymentDet = await UIServices.GetPaymentsDet(paymentId);
                    //Fill OrderMast
                    OrderMastModel.PaymentId = paymentId;
                    OrderMastModel.PaySign = signature;
                    OrderMastModel.Extcode = orderId;
                    OrderMastModel.PaymentStatus = (short)PaymentStatus.InProgress;
                    OrderMastModel.PayFee = PaymentDet.TotalAmt;
                    OrderMastModel.remark = "Successful";
                    OrderMastModel.EntryEnum = Base.ViewModel.EntryEnum.Update;
                    await UIServices.PostOrderMast(OrderMastModel);

                    BillMastModel.BillMast.ItRef_F.OtherAmt = PaymentDet.TotalAmt;

                    // A verified payment is what starts the whole bill, account and card chain.
                    await PostBillmast();
                }
                else
                {
                    await DialogService.Alert("Unauthorized Payment Detected", "Message");
                }
            }
        }

        /// <summary>
        /// A failed payment only updates the order and alerts; no bill is posted. For example,
        /// reason "x" and description "y" give the remark "Reason :x. Description :y".
        /// </summary>
        [JSInvokable]
        public async Task GetFailedStatus(string description, string reason, string order_id, string payment_id)
        {
            OrderMastModel.PaymentId = payment_id;
            OrderMastModel.remark = "Reason :" + reason + ". Description :" + description;
            OrderMastModel.Extcode = order_id;
            OrderMastModel.PaymentStatus = 1;
            OrderMastModel.EntryEnum = Base.ViewModel.EntryEnum.Update;
            await UIServices.PostOrderMast(OrderMastModel);
            await DialogService.Alert("Payment Failed, Try again!", "Message");
        }

        #endregion Payment Gateway

        #region Dropdownlist

        /// <summary>
        /// Ticking the box shows the Remarks text as the terms before the flag stays set; unticking
        /// clears it without a dialog.
        /// </summary>
        protected async Task CheckChanged(bool value)
        {
            RegChecked = value;
            if (RegChecked)
            {
                await DialogService.Alert(Remarks, "Terms & Conditions", new AlertOptions() { OkButtonText = "OK" });
                RegChecked = true;
            }
            else
            {
                RegChecked = false;
            }
        }

        /// <summary>
        /// Each level of the cascade reloads the list for the level below it from the chosen id.
        /// </summary>
        protected async Task OnCountryValueChanged(string CountryId)
        {
            this.CountryId = CountryId;
            GetStateList = await UIServices.GetStateList(CountryId);
        }

        protected async Task OnStateValueChanged(string StateId)
        {
            this.StateId = StateId;
            GetDistrictList = await UIServices.GetDistrictList(StateId);
        }

        /// <summary>
        /// Any chosen taluk is cleared first. An emptied district empties the taluk list and
        /// reloads the districts for the current StateId. A chosen district loads both its taluks
        /// and its post offices.
        /// </summary>
        protected async Task OnDistrictValueChanged()
        {
            TalukId = null;
            if (string.IsNullOrEmpty(DistrictId))
            {
                GetTalukList = new List<Taluk>();
                GetDistrictList = await UIServices.GetDistrictList(StateId);
            }
            else
            {
                GetTalukList = await UIServices.GetTalukList(DistrictId);
                GetPostList = await UIServices.GetPostList(DistrictId);
            }
        }

        /// <summary>
        /// The village is cleared, then defaulted to the taluk's "UNKNOWN" place. If that place
        /// does not exist yet it is created, so every chosen taluk ends up with such a place to
        /// select when the post succeeds.
        /// </summary>
        protected async Task OnTalukValueChanged()
        {
            partyMastModel.partyMast.VillageId = null;

            if (string.IsNullOrEmpty(TalukId))
            {
                GetVillageList = new List<Village>();
            }
            else
            {
                GetVillageList = await UIServices.GetVillageList(TalukId);
                TalukModel = new TalukModel()
                {
                    Taluk = new Taluk()
                };
                // The check for an existing place matches on both taluk id and name. The default
                // below matches on name alone within the list already loaded for this taluk.
                var unknownVillages = GetVillageList.ToList().Where(i => i.talukid == TalukId && i.PlaceName == "UNKNOWN").ToList();
                if (unknownVillages.Count() < 1)
                {
                    TalukModel.Taluk.TalukId = TalukId;
                    TalukModel.Taluk.VillageName = "UNKNOWN";
                    var Talukdata = await UIServices.PostPlaceMast(TalukModel);
                    if (!Talukdata.IsValid)
                        await DialogService.Alert("Village not added", "Not Found", new AlertOptions() { OkButtonText = "OK" });
                    GetVillageList = await UIServices.GetVillageList(TalukId);
                }
                // If the place is still missing, for example because the post failed, the
                // null-conditional leaves VillageId null.
                partyMastModel.partyMast.VillageId = GetVillageList.Where(i => i.PlaceName == "UNKNOWN").FirstOrDefault()?.VillageId;
            }
        }

        protected async Task OnVillageValueChanged(string VillageId)
        {
            partyMastModel.partyMast.VillageId = VillageId == " " ? " " : VillageId;
        }

        /// <summary>
        /// The plan list is reloaded on every change. If no plan matches PlanId, reading ITName
        /// throws NullReferenceException; if more than one matches, SingleOrDefault throws
        /// InvalidOperationException.
        /// </summary>
        protected async Task OnPlanChange(object ITMastId)
        {
            string PlanId = ITMastId.ToString();
            MembershipPlan = await UIServices.GetMemTypes();
            ItMastName = MembershipPlan.SingleOrDefault(i => i.ITMastId == PlanId)!.ITName;
            MemShipAcNoSetting = await UIServices.GetMemShipAcNoSetting(PlanId, Sdid, 1);
            // The bill amount is the plan fee plus the registration fee; for example 500 and 100
            // give 600.
            BillMastModel.BillMast.ItRef_F.Amount = MemShipAcNoSetting.Amount + MemShipAcNoSetting.RegAmount;
            BillMastModel.BillMast.ItRef_F.TradeCode = MemShipAcNoSetting.Remark;
        }

        protected async Task OnValayaChange(object areaId)
        {
            ValayaList = await UIServices.GetValayaList();
            // Area ids are compared as strings through ToString; the matching entry's RefNo
            // becomes the account's RefAcmastId.
            var Valaya = ValayaList.FirstOrDefault(i => i.AllMastId == areaId.ToString());
            acMastModel.acMast.RefAcmastId = Valaya.RefNo;
        }

        public async Task OnAadharNoKeyDown(KeyboardEventArgs e)
        {
        }

        #endregion Dropdownlist

        #region Photo & SIgn uploaded

        /// <summary>
        /// Opens the crop dialog on uj. A closed dialog returns null and leaves everything
        /// unchanged.
        /// </summary>
        protected async Task ProfilePhotoBtnClick()
        {
            partyMastModel.partyMast.PhotoMast.ImageData = partyMastModel.partyMast.PhotoMast.ImageData;
            var result = await DialogService.OpenAsync<CropImage>(""
            , new Dictionary<string, object>()
            { { "Img", uj },
            }
            , new DialogOptions
            {
                ShowTitle = false
            }
            );
            if (result == null)
                return;

            // The regex strips a data URL prefix such as "data:image/png;base64,".
            // "data:image/png;base64,QUJD" leaves "QUJD", which decodes to the three bytes of
            // "ABC". The result is kept in ui and raised through ValueChanged as bytes.
            Regex reg = new Regex(@"^[\w/\:.-]+;base64,");
            result = reg.Replace(result, String.Empty);
            ui = result;
            Value = Convert.FromBase64String(result);
            await ValueChanged.InvokeAsync(Value);
        }

        /// <summary>
        /// Binds the stored photo bytes as a data URL, or as null when there is no photo or no
        /// bytes.
        /// </summary>
        public string ImageDataAsString
        {
            get
            {
                if (partyMastModel.partyMast.PhotoMast != null && partyMastModel.partyMast.PhotoMast.ImageData != null)
                {
                    string imageType = "png";
                    // FF D8 are the first two bytes of a JPEG file; any other content is labelled
                    // png.
                    if (partyMastModel.partyMast.PhotoMast.ImageData.Length >= 2 && partyMastModel.partyMast.PhotoMast.ImageData[0] == 0xFF && partyMastModel.partyMast.PhotoMast.ImageData[1] == 0xD8)
                    {
                        imageType = "jpeg";
                    }
                    return $"data:image/{imageType};base64,{Convert.ToBase64String(partyMastModel.partyMast.PhotoMast.ImageData)}" ;
                }
                return null;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // The setter expects a data URL. Only the part after the first comma is
                    // decoded, and a value with no comma throws IndexOutOfRangeException.
                    var base64Data = value.Split(',')[1];
                    partyMastModel.partyMast.PhotoMast.ImageData = Convert.FromBase64String(base64Data);
                }
                else
                {
                    partyMastModel.partyMast.PhotoMast.ImageData = null;
                }
            }
            
        }

        /// <summary>
        /// Sends the raw mobile and Aadhaar numbers, the "RegPlanChange" type, the current plan and
        /// the area to the renewal route. An absent area becomes an empty final segment.
        /// </summary>
        protected async Task ChangePlanClick()
        {
            var partymast=partyMastModel.partyMast;
            RegType = "RegPlanChange";
            Plan = ItMastId;
            string AreaId = !string.IsNullOrEmpty(partyMastModel.partyMast.AreaId) ?
                            partyMastModel.partyMast.AreaId : string.Empty;

            navigationManager.NavigateTo($"AuthRenew/{Uri.EscapeDataString(Id)}/{Uri.EscapeDataString(partyMastModel.partyMast.MobileNo)}/{Uri.EscapeDataString(partyMastModel.partyMast.PartyExtra.AadharIdNo)}/{Uri.EscapeDataString(RegType)}/{Uri.EscapeDataString(Plan)}/{Uri.EscapeDataString(AreaId)}");
        }

        /// <summary>
        /// Empty values are ignored by the setter, so the stored string and FileData keep their
        /// previous contents.
        /// </summary>
        public string FileDataAsString
        {
            get
            {
                if (fileDataAsString == null)
                {
                    return null;
                }
                else
                {
                    return fileDataAsString;
                }
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    fileDataAsString = value;
                    SetPhotoFromBase64String(value);
                }
            }
        }

        /// <summary>
        /// Decodes the part after the first comma of a data URL and writes it to a new file named
        /// by a GUID in a fixed folder, creating the folder first. Failures are only written to the
        /// console.
        /// </summary>
        protected void SaveFileFromBase64String(string base64String)
        {
            if (!string.IsNullOrEmpty(base64String))
            {
                try
                {
                    string desktopPath = @"D:\New folder-test1";
                    if (!Directory.Exists(desktopPath))
                    {
                        Directory.CreateDirectory(desktopPath);
                    }

                    string fileName = Guid.NewGuid().ToString();
                    string path = Path.Combine(desktopPath, fileName);
                    byte[] fileBytes = Convert.FromBase64String(base64String.Split(',')[1]);
                    File.WriteAllBytes(path, fileBytes);

                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Error saving file: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Like the photo setter, this decodes the part after the first comma, but it stores the
        /// bytes in FileData; an empty string clears FileData.
        /// </summary>
        protected void SetPhotoFromBase64String(string base64String)
        {
            if (!string.IsNullOrEmpty(base64String))
            {
                var base64Data = base64String.Split(',')[1];
                partyMastModel.partyMast.FileData = Convert.FromBase64String(base64Data);
            }
            else
            {
                partyMastModel.partyMast.FileData = null;
            }
        }

        public async Task UploadFileAsync(IEnumerable<Stream> files)
        {
            foreach (var file in files)
            {

                using (var fileStream = new MemoryStream())
                {
                    await file.CopyToAsync(fileStream);
                    fileStream.Position = 0;
                }
            }
        }

        #endregion Photo & SIgn uploaded

        #region btnRenewal

        /// <summary>
        /// Uses the same route as ChangePlanClick but with the "RegRenewal" type. It copies the
        /// raw, unencoded Aadhaar and mobile numbers into the shared fields, unlike GenerateIdCard.
        /// </summary>
        protected async Task btnRenewalClick()
        {
            Plan = ItMastId;
            AadharIdNo = partyMastModel.partyMast.PartyExtra.AadharIdNo;
            MobileNo = partyMastModel.partyMast.MobileNo;
            RegType = "RegRenewal";
            string AreaId = !string.IsNullOrEmpty(partyMastModel.partyMast.AreaId) ?
                partyMastModel.partyMast.AreaId : string.Empty;
            NavigationManager.NavigateTo($"/AuthRenew/{Uri.EscapeDataString(Id)}/{Uri.EscapeDataString(partyMastModel.partyMast.MobileNo)}/{Uri.EscapeDataString(partyMastModel.partyMast.PartyExtra.AadharIdNo)}/{Uri.EscapeDataString(RegType)}/{Uri.EscapeDataString(ItMastId)}/{Uri.EscapeDataString(AreaId)}");
        }

        #endregion btnRenewal

        #region OTP Generation

        /// <summary>
        /// OTP is set to 1 when a request is sent and FlyOTP opens the OTP entry. OTP is set to 2
        /// when no Aadhaar number was entered. The response is kept because SubmitOTP needs its
        /// TransactionId.
        /// </summary>
        protected async Task GenerateOTP()
        {
            isBusy = true;
            if (!string.IsNullOrEmpty(partyMastModel.partyMast.PartyExtra.AadharIdNo))
            {
                AadhaarOTPResponse = await UIServices.GenerateOTP(partyMastModel.partyMast.PartyExtra.AadharIdNo);
                FlyOTP = true;
                OTP = 1;
                isBusy = true;
            }
            else
            {
                OTP = 2;
                await DialogService.Alert("Enter AadharId No", "Message");
                isBusy = false;
            }
        }

        /// <summary>
        /// This step must follow GenerateOTP, since it sends that call's TransactionId along with
        /// the entered OTP, then copies the returned identity fields onto the party.
        /// </summary>
        public async Task SubmitOTP()
        {
            isBusy = true;
            FlyOTP = false;
            FetchAadharRequest.TransactionId = AadhaarOTPResponse.TransactionId;
            FetchAadharResponse = await UIServices.SubmitOTP(FetchAadharRequest);
            partyMastModel.partyMast.Name = FetchAadharResponse.Name;
            partyMastModel.partyMast.Pname = FetchAadharResponse.CareOf;
            // DateTime.Parse uses the current culture and throws on a date it cannot read.
            partyMastModel.partyMast.BirthDt = DateTime.Parse(FetchAadharResponse.DOB);
            // The check is case-sensitive: "Female" gives "F" and "Male" gives "M", while "female"
            // or any other value gives null.
            partyMastModel.partyMast.sex = FetchAadharResponse.Gender.StartsWith("F") || FetchAadharResponse.Gender.StartsWith("M") ? FetchAadharResponse.Gender.Substring(0, 1).ToUpper() : null;
            partyMastModel.partyMast.DoorNo = FetchAadharResponse.House;
            partyMastModel.partyMast.PinCode = FetchAadharResponse.PinCode;
            partyMastModel.partyMast.Post = FetchAadharResponse.PostOfficeName;
            partyMastModel.partyMast.PinMastId = FetchAadharResponse.PinCode;
            partyMastModel.partyMast.Post = FetchAadharResponse.PostOfficeName;
            partyMastModel.partyMast.Add1 = FetchAadharResponse.Street;
            partyMastModel.partyMast.Add2 = FetchAadharResponse.SubDistrict;

            // PhotoMast
            if (partyMastModel.partyMast.PhotoMast == null || partyMastModel.partyMast.PhotoMast.PhotoMastID.Count() == 0)
            {
                partyMastModel.partyMast.PhotoMast = new PhotoMast { PartyMastId= partyMastModel.partyMast.PartyMastId, PhotoMastID= partyMastModel.partyMast.PartyMastId + "_1", ImageData = Convert.FromBase64String(FetchAadharResponse.Photo), ExtType="P" };
            }

            // Called through InvokeAsync so the re-render runs on the component's dispatcher after
            // the awaited service call.
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Replaces the whole model, so every entered field is dropped, including any photo and
        /// file data.
        /// </summary>
        public void ResetForm()
        {
            partyMastModel = new PartyMastModel();
        }

        #endregion OTP Generation

        #endregion Protected Methods
    }
}
