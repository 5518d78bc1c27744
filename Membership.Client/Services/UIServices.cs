/*
 * Wraps the membership web API for the Blazor client. Each public method maps to one server route:
 * models are sent as POST bodies through MyHttpClient, and lookups are read by GET with every
 * identifier escaped into its own path segment. Grid loaders turn Radzen LoadDataArgs into a
 * paged, filtered absolute URL through GridService over NavigationManager.BaseUri. The export
 * methods build a server URL and force a full browser navigation to it instead of issuing a
 * request. Failure handling differs by method: some catch every exception, log it, mark the shared
 * response field invalid and return either that shared object or null, while the rest let
 * exceptions reach the caller.
 */
using Database.Core.Domain;
using Membership.Shared.Service.Filter;
using Base.UIService.Http;
using Microsoft.AspNetCore.Components;
using System.Net.Http;
using System.Net.Http.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Membership.ViewModel;
using Base.ViewModel;
using Membership.ViewModel.Models;
using Base.ViewModel.Entry;
using AutoMapper.Internal;
using Microsoft.AspNetCore.Components.Forms;

namespace Membership.Client.Services
{
    /// <summary>
    /// Takes all its collaborators through the constructor. Apart from the shared response object,
    /// it keeps no state between calls.
    /// </summary>
    public class UIServices
    {
        private readonly HttpClient http;
        /// <summary>
        /// Every request in this class goes through this wrapper's Get and Post methods. The
        /// response type is the first type argument, and for Post the request body type is the
        /// second.
        /// </summary>
        private readonly MyHttpClient httpClient;
        /// <summary>
        /// Supplies BaseUri for the absolute grid URLs and performs the forced navigations used by
        /// the two export methods.
        /// </summary>
        private readonly NavigationManager NavigationManager;

        /// <summary>
        /// A single EntryResponse is shared by every method on this instance. Each caught failure
        /// sets IsValid to false and overwrites ExceptionMessage, and nothing in this class sets
        /// IsValid back, so one failure leaves the object invalid for every later caller that reads
        /// it.
        /// </summary>
        private EntryResponse response = new EntryResponse();

        public UIServices(MyHttpClient httpClient, HttpClient http, NavigationManager NavigationManager)
        {
            this.httpClient = httpClient;
            this.NavigationManager = NavigationManager;
            this.http = http;
        }

        /// <summary>
        /// Expects the saved PartyMastModel back. On any exception it returns null, so callers must
        /// null-check rather than look for an error on the result.
        /// </summary>
        public async Task<PartyMastModel> PostPartyMast(PartyMastModel partyMastModel)
        {
            try
            {
                
                return await httpClient.Post<PartyMastModel, PartyMastModel>("api/PartyMast/PostPartyMast", partyMastModel);
            }
            catch (Exception ex)
            {
                // Marks the shared response invalid even though this method hands back null, so
                // the error is visible only to code that reads the shared object some other way.
                this.response.IsValid = false;
                 
                // Writes the whole exception, stack trace included, to the console, not just its
                // message.
                Console.WriteLine($"An error occurred: {ex}");
                // Assigning through the indexer replaces any earlier text under the same key, so
                // only the most recent failure's message is kept.
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Unlike PostPartyMast, a failure here returns the shared response itself, so the caller
        /// sees IsValid false and can read ExceptionMessage from the returned object.
        /// </summary>
        public async Task<EntryResponse> PostBillMast(BillMastModel BillMastModel)
        {
            try
            {

                return await httpClient.Post<EntryResponse,BillMastModel>("api/PartyMast/PostBillMast", BillMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Uses the same controller and body type as PostBillMast but returns null on failure
        /// rather than the shared response. A caller that checks IsValid must therefore null-check
        /// first.
        /// </summary>
        public async Task<EntryResponse> UpdateBillMast(BillMastModel BillMastModel)
        {
            try
            {

                return await httpClient.Post<EntryResponse,BillMastModel>("api/PartyMast/UpdateBillMast", BillMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

          
        /// <summary>
        /// Posts to the AcMast controller. A failure comes back as the shared response with IsValid
        /// false, never as null.
        /// </summary>
        public async Task<EntryResponse> PostAcMast(AcMastModel AcMastModel)
        {
            try
            {
                
                return await httpClient.Post<EntryResponse, AcMastModel>("api/AcMast/PostAcMast", AcMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;
                 
                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Sends the whole AcMastModel as the POST body, and its failure handling matches
        /// PostAcMast. The caller learns the outcome only from the returned EntryResponse.
        /// </summary>
        public async Task<EntryResponse> UpdatePending(AcMastModel acMastModel)
        {
            try
            {

                return await httpClient.Post<EntryResponse, AcMastModel>("api/AcMast/UpdatePending", acMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Returns an EntryResponse instead of the model that PostPartyMast returns. On failure it
        /// also returns the shared response instead of null.
        /// </summary>
        public async Task<EntryResponse> PostPartyMastByUser(PartyMastModel partyMastModel)
        {
            try
            {

                return await httpClient.Post<EntryResponse, PartyMastModel>("api/PartyMast/PostPartyMastByUser", partyMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Sends a TalukModel to the PlaceMast controller. Errors are folded into the shared
        /// response like the other EntryResponse posts.
        /// </summary>
        public async Task<EntryResponse> PostPlaceMast(TalukModel TalukModel)
        {
            try
            {
                return await httpClient.Post<EntryResponse, TalukModel>("api/PlaceMast/PostPlaceMast", TalukModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }


        /// <summary>
        /// Takes the domain OrderMast entity directly rather than a view model, so the entity's own
        /// shape is what gets serialized into the request body.
        /// </summary>
        public async Task<EntryResponse> PostOrderMast(OrderMast OrderMastModel)
        {
            try
            {

                return await httpClient.Post<EntryResponse, OrderMast>("api/OrderMast/PostOrderMast", OrderMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        public async Task<EntryResponse> UpdateOrderId(PartyMastModel partyMastModel)
        {
            try
            {

                return await httpClient.Post<EntryResponse, PartyMastModel>("api/PartyMast/PostOrderMast", partyMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Posts the whole party model. The server's EntryResponse reports the outcome, or on any
        /// exception the shared invalid response is returned.
        /// </summary>
        public async Task<EntryResponse> SendMailToGetIdCard(PartyMastModel PartyMastModel)
        {
            try
            {
                return await httpClient.Post<EntryResponse, PartyMastModel>("api/PartyMast/SendMailToGetIdCard", PartyMastModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        public async Task<EntryResponse> SendRejectMail(string Email, string Reason)
        {
            try
            {
                return await httpClient.Get<EntryResponse>($"api/PartyMast/SendRejectMail/{Uri.EscapeDataString(Email)}/{Uri.EscapeDataString(Reason)}");
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Has no try/catch, so transport and deserialization exceptions reach the caller. The
        /// local variable named response shadows the shared field, which this method never touches.
        /// </summary>
        public async Task<PartyMastNavModel> partyMastNavModel(PartyMastNavModel partyMastNavModel)
        {
      
             var  response = await httpClient.Post<PartyMastNavModel, PartyMastNavModel>("api/AcMast/partyMastNavModel", partyMastNavModel);
                return response;
         
        }
        /// <summary>
        /// Deserializes into an array and returns it as IEnumerable. On failure it returns null, so
        /// a failed call differs from an empty list only by being null.
        /// </summary>
        public async Task<IEnumerable<ITMast>> GetMemTypes()
        {
            try
            {
                return await httpClient.Get<ITMast[]>("api/AcMast/GetMemTypes");
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// An unwrapped GET. A null Id throws ArgumentNullException from the escape call before any
        /// request is made, and HTTP or parse errors propagate.
        /// </summary>
        public async Task<FeeMast> GetMembershipAmt(string Id)
        {
            return await httpClient.Get<FeeMast>($"api/AcMast/GetMembershipAmt/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// Follows the same lookup-list pattern as GetMemTypes: an array from the AcMast
        /// controller, or null after logging when anything throws.
        /// </summary>
        public async Task<IEnumerable<PLCodeMast>> GetPaymentMode()
        {
            try
            {
                return await httpClient.Get<PLCodeMast[]>("api/AcMast/GetPaymentMode");
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetPaymentMode, reading the gender list from its own route.
        /// </summary>
        public async Task<IEnumerable<PLCodeMast>> GetGenderList()
        {
            try
            {
                return await httpClient.Get<PLCodeMast[]>("api/AcMast/GetGenderList");
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same pattern as GetPaymentMode, reading this list from its own route.
        /// </summary>
        public async Task<IEnumerable<PLCodeMast>> GetPrelationList()
        {
            try
            {
                return await httpClient.Get<PLCodeMast[]>("api/AcMast/GetPrelationList");
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }


        /// <summary>
        /// Escapes Id as a single path segment, so an Id containing a slash stays one segment (the
        /// slash becomes %2F). Errors propagate.
        /// </summary>
        public async Task<PartyMastModel> GetPartyMastById(string Id)
        {
            return await httpClient.Get<PartyMastModel>($"api/PartyMast/GetPartyMastById/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// A separate server route from GetPartyMastById that takes the same kind of string id and
        /// returns the same model type.
        /// </summary>
        public async Task<PartyMastModel> GetPartyMastByPartymastId(string Id)
        {
            return await httpClient.Get<PartyMastModel>($"api/PartyMast/GetPartyMastByPartymastId/{Uri.EscapeDataString(Id)}");
        }

        public async Task<BillMast> GetBillMastById(string Id)
        {
            return await httpClient.Get<BillMast>($"api/PartyMast/GetBillMastById/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// Returns the BillAdd the server reports for the given party id. With no catch, failures
        /// propagate.
        /// </summary>
        public async Task<BillAdd> GetIdStatus(string PartyMastId)
        {
            return await httpClient.Get<BillAdd>($"api/PartyMast/GetIdStatus/{Uri.EscapeDataString(PartyMastId)}");
        }
        /// <summary>
        /// Uses the same route family as GetBillMastById but a different route, keyed by the bill's
        /// own id.
        /// </summary>
        public async Task<BillMast> GetBillMastByBillMastId(string Id)
        {
            return await httpClient.Get<BillMast>($"api/PartyMast/GetBillMastByBillMastId/{Uri.EscapeDataString(Id)}");
        }

        public async Task<AcMast> GetAcmastDet(string Id)
        {
            return await httpClient.Get<AcMast>($"api/AcMast/GetAcmastDet/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// Returns every AcMast the server lists for the given id. A null id throws before the
        /// request.
        /// </summary>
        public async Task<List<AcMast>> GetAcmast(string RejectAcmastID)
        {
            return await httpClient.Get<List<AcMast>>($"api/AcMast/GetAcmast/{Uri.EscapeDataString(RejectAcmastID)}");
        }

        /// <summary>
        /// Segment order matters: the parent id goes first and the party id second, so swapping the
        /// arguments queries a different record.
        /// </summary>
        public async Task<AcMast> GetAcmastRecord(string AcParentid, string PartymastId)
        {
            return await httpClient.Get<AcMast>($"api/AcMast/GetAcmastRecord/{Uri.EscapeDataString(AcParentid)}/{Uri.EscapeDataString(PartymastId)}");
        }

        public async Task<IEnumerable<AcMast>> GetAcMastPfixById(string AcMastId)
        {
            return await httpClient.Get<IEnumerable<AcMast>>($"api/AcMast/GetAcMastPfixById/{Uri.EscapeDataString(AcMastId)}");
        }

        /// <summary>
        /// The nullable return type is only an annotation. Whether null can actually arrive depends
        /// on how MyHttpClient.Get handles an empty body.
        /// </summary>
        public async Task<List<AcMast>?> GetMemPlanDet(string PartyMastId)
        {
            return await httpClient.Get<List<AcMast>>($"api/AcMast/GetMemPlanDet/{Uri.EscapeDataString(PartyMastId)}");
        }

        /// <summary>
        /// Looks up by two path segments, mobile number then Aadhaar number. On any failure it
        /// returns null, including a null argument, because the escape call throws inside the try.
        /// </summary>
        public async Task<PartyModel?> GetPartyMastByNo(string MobileNo, string AdharNo)
        {
            try
            {
                return await httpClient.Get<PartyModel>($"api/PartyMast/GetPartyMastByNo/{Uri.EscapeDataString(MobileNo)}/{Uri.EscapeDataString(AdharNo)}");
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// Returns the domain PartyMast entity rather than a view model. Failures propagate.
        /// </summary>
        public async Task<PartyMast?> GetIdCardDet(string Id)
        {
            return await httpClient.Get<PartyMast>($"api/PartyMast/GetIdCardDet/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// Returns a single AcMast for the mobile and Aadhaar pair. DownloadId below takes the same
        /// pair but returns a list.
        /// </summary>
        public async Task<AcMast?> DownloadMemIdById(string MobileNo, string AdharNo)
        {
            return await httpClient.Get<AcMast>($"api/AcMast/DownloadMemIdById/{Uri.EscapeDataString(MobileNo)}/{Uri.EscapeDataString(AdharNo)}");
        }

        /// <summary>
        /// Returns a list for the same mobile and Aadhaar pair that DownloadMemIdById takes.
        /// </summary>
        public async Task<List<AcMast>?> DownloadId(string MobileNo, string AdharNo )
        {
            return await httpClient.Get<List<AcMast>>($"api/AcMast/DownloadId/{Uri.EscapeDataString(MobileNo)}/{Uri.EscapeDataString(AdharNo)}");
        }
        /// <summary>
        /// Chooses the route from AcMastId. Null or empty selects the public route keyed by mobile
        /// number alone; otherwise both values are sent. For example, ("98765", "") goes to
        /// GetMemIdDataPublic/98765, while ("98765", "A1") goes to GetMemIdData/98765/A1. A null
        /// MobileNo throws.
        /// </summary>
        public async Task<MemberShipView?> GetMemIdData(string MobileNo, string  AcMastId)
        {
            string url= string.IsNullOrEmpty(AcMastId)? $"api/AcMast/GetMemIdDataPublic/{Uri.EscapeDataString(MobileNo)}":
                    $"api/AcMast/GetMemIdData/{Uri.EscapeDataString(MobileNo)}/{Uri.EscapeDataString(AcMastId)}";
            return await httpClient.Get<MemberShipView>(url);
        }
        /// <summary>
        /// Three escaped segments in a fixed order: mobile, Aadhaar, then payment id. A null in any
        /// of them throws before the request.
        /// </summary>
        public async Task<AcMast?> DownloadEndUserMemIdById(string MobileNo, string AadharIdNo, string PaymentId)
        {
            return await httpClient.Get<AcMast>($"api/AcMast/DownloadEndUserMemIdById/{Uri.EscapeDataString(MobileNo)}/{Uri.EscapeDataString(AadharIdNo)}/{Uri.EscapeDataString(PaymentId)}");
        }

        /// <summary>
        /// Builds an absolute URL from BaseUri and adds the as-on date as ToDate.
        /// GridService.GetUri then attaches the grid's filter, top, skip and order-by taken from
        /// the Radzen arguments. The result is fetched as a DataResult page, or the method returns
        /// null after logging.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemListGridByAsOnDate(Radzen.LoadDataArgs args , DateOnly AsOnDate)
        {
            try
            { 
                string encodedDate = Uri.EscapeDataString(AsOnDate.ToString("yyyy/MM/dd")); // Encode the date  
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetMemListGridByAsOnDate?ToDate={Uri.EscapeDataString(encodedDate)}" ,
                    args.Filter, args.Top, args.Skip, args.OrderBy);
                // OriginalString keeps the URL text exactly as GridService built it. Uri.ToString
                // would return an unescaped form and could undo the escaping of the query values.
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// The same paging path as the by-date grid, with no extra query values before the grid
        /// arguments.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemListGrid(Radzen.LoadDataArgs args)
        {
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetMemListGrid",
                    args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Builds the URL the same way as the other grids but deserializes a plain List rather than
        /// a DataResult. Callers of this method handle a different result shape.
        /// </summary>
        public async Task<List<RejectMemList>> GetRejectMemList(Radzen.LoadDataArgs args)
        {   
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetRejectMemList",
                    args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<List<RejectMemList>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Puts the date range and a message into the query string ahead of the grid arguments.
        /// Returns null after logging if building the URL or the request fails.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemExpiryList(Radzen.LoadDataArgs args, DateOnly FromDt, DateOnly ToDt, string Message)
        {
            try
            {
                string encodedFromDt = Uri.EscapeDataString(FromDt.ToString("yyyy/MM/dd")); // Encode the date  
                string encodedToDt = Uri.EscapeDataString(ToDt.ToString("yyyy/MM/dd")); // Encode the date  
                // A null Message becomes an empty value, so the URL still carries a bare Message=
                // rather than omitting the parameter or throwing.
                string encodedMessage = Message != null ? Uri.EscapeDataString(Message) : "";
                Uri uri = GridService.GetUri(NavigationManager.BaseUri + $"api/PartyMast/GetMemExpiryList?FromDt={Uri.EscapeDataString(encodedFromDt)}&ToDt={Uri.EscapeDataString(encodedToDt)}&Message={encodedMessage}", args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Places the occupation id in the path rather than the query.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemListGridByOcc(Radzen.LoadDataArgs args, string OccupationId)
        {
            try
            {
                // A null OccupationId becomes an empty string, so the URL ends in
                // GetMemListGridByOcc/ instead of the escape call throwing.
                string encodedOccupationId = OccupationId != null ? Uri.EscapeDataString(OccupationId) : "";
                Uri uri = GridService.GetUri(NavigationManager.BaseUri + $"api/PartyMast/GetMemListGridByOcc/{encodedOccupationId}", args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Sends district, taluk and area as three query values. Any of them may be absent without
        /// dropping its parameter name.
        /// </summary>
        public async Task<DataResult<MemListGrid>> MemAreaListGrid(Radzen.LoadDataArgs args, string DistrictId , string TalukId , string AreaId)
        {
            try
            {
                // Null would make Uri.EscapeDataString throw, so each id is replaced with an empty
                // string first. For example, district "5" with taluk and area both null yields
                // DistrictId=5&TalukId=&AreaId=.
                DistrictId= DistrictId ?? string.Empty;
                TalukId= TalukId ?? string.Empty;
                AreaId= AreaId ?? string.Empty;
                Uri uri = GridService.GetUri(NavigationManager.BaseUri + $"api/PartyMast/MemAreaListGrid?DistrictId={Uri.EscapeDataString(DistrictId)}&TalukId={Uri.EscapeDataString(TalukId)}&AreaId={Uri.EscapeDataString(AreaId)}", args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Plain grid loader over its own route, returning null after logging on failure.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemberFailedListGrid(Radzen.LoadDataArgs args)
        {
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetMemberFailedListGrid",
                        args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same grid-loading shape as GetMemListGrid, against its own route.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemListGridTopList(Radzen.LoadDataArgs args)
        {
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetMemListGridTopList",
                        args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Same grid-loading shape as GetMemListGrid, against its own route.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemFailedListGridTopList(Radzen.LoadDataArgs args)
        {
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetMemFailedListGridTopList",
                        args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Returns a PartyMastModel from its own route. Failures propagate.
        /// </summary>
        public async Task<PartyMastModel> GetPartyNoById(string Id)
        {
            return await httpClient.Get<PartyMastModel>($"api/PartyMast/GetPartyNoById/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// The only call in this class that reads from the FentetorUser controller. It takes no
        /// parameters and does no error handling.
        /// </summary>
        public async Task<List<ConfigSub>> GetConfigSub()
        {
            return await httpClient.Get<List<ConfigSub>>($"api/FentetorUser/GetConfigSub");
        }

        /// <summary>
        /// Parameterless list read from the PartyMast controller. Failures propagate.
        /// </summary>
        public async Task<List<LocSec>> GetLocSec()
        {
            return await httpClient.Get<List<LocSec>>($"api/PartyMast/GetLocSec");
        }

        /// <summary>
        /// ActionCode is nullable. With no value, Nullable ToString gives an empty string, so the
        /// URL ends with a slash after the Sdid segment (for example .../IT1/S1/). A null ITMastId
        /// or Sdid throws before the request.
        /// </summary>
        public async Task<MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, short? ActionCode)
        {
            return await httpClient.Get<MemShipAcNoSetting>($"api/PartyMast/GetMemShipAcNoSetting/{Uri.EscapeDataString(ITMastId)}/{Uri.EscapeDataString(Sdid)}/{Uri.EscapeDataString(ActionCode.ToString())}");
        }

        /// <summary>
        /// ActionCode is a plain short here, so it always produces a segment; for example, 3
        /// becomes /3 after the escaped Sdid.
        /// </summary>
        public async Task<List<MemShipAcNoSetting>> GetMemShipAcNoSettingList(string Sdid, short ActionCode)
        {
            return await httpClient.Get<List<MemShipAcNoSetting>>($"api/PartyMast/GetMemShipAcNoSettingList/{Uri.EscapeDataString(Sdid)}/{Uri.EscapeDataString(ActionCode.ToString())}");
        }

        /// <summary>
        /// EntityId is escaped into the path. A null value throws before the request.
        /// </summary>
        public async Task<List<AllMast>> GetMuttGotraById(string EntityId)
        {
            return await httpClient.Get<List<AllMast>>($"api/PartyMast/GetMuttGotraById/{Uri.EscapeDataString(EntityId)}");
        }

        /// <summary>
        /// Posts the login model. Failures come back as the shared invalid response rather than
        /// null.
        /// </summary>
        public async Task<EntryResponse> AddLoginModel(LoginModel LoginModel)
        {
            try
            {
                return await httpClient.Post<EntryResponse, LoginModel>($"api/PartyMast/AddLoginModel", LoginModel);
            }
            catch (Exception ex)
            {
                this.response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                this.response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return response;
            }
        }

        /// <summary>
        /// Posts the registration and returns the RazorPayOptionModel built by the server. With no
        /// catch, payment setup failures reach the caller.
        /// </summary>
        public async Task<RazorPayOptionModel> Payments(RegistrationModel RegistrationModel)
        {
            return await httpClient.Post<RazorPayOptionModel,RegistrationModel>($"api/Payment/Payments" , RegistrationModel);
        }

        /// <summary>
        /// Reads an array and exposes it as IEnumerable. Unlike GetValayaList, it has no catch.
        /// </summary>
        public async Task<IEnumerable<AllMast>?> GetOccupationList()
        {
            return await httpClient.Get<AllMast[]>($"api/AcMast/GetOccupationList");
        }
          

        /// <summary>
        /// Returns the villages under the given taluk id. A null id throws before the request.
        /// </summary>
        public async Task<List<Village>?> GetVillageList(string TalukId)
        {
            return await httpClient.Get<List<Village>>($"api/AcMast/GetVillageList/{Uri.EscapeDataString(TalukId)}");
        }
        /// <summary>
        /// Uses its own route keyed by a village id. Failures propagate.
        /// </summary>
        public async Task<List<Village>?> GetVillageListAll(string VillageId)
        {
            return await httpClient.Get<List<Village>>($"api/AcMast/GetVillageListAll/{Uri.EscapeDataString(VillageId)}");
        }

        /// <summary>
        /// Together, these location lookups form a chain. States are listed by country id,
        /// districts by state id, taluks by district id and villages by taluk id, so each call
        /// needs the id chosen at the level above.
        /// </summary>
        public async Task<List<Country>?> GetCountryList()
        {
            return await httpClient.Get<List<Country>>($"api/AcMast/GetCountryList");
        }

        public async Task<List<State>?> GetStateList(string CountryId)
        {
            return await httpClient.Get<List<State>>($"api/AcMast/GetStateList/{Uri.EscapeDataString(CountryId)}");
        }

        public async Task<List<District>?> GetDistrictList(string StateId)
        {
            return await httpClient.Get<List<District>>($"api/AcMast/GetDistrictList/{Uri.EscapeDataString(StateId)}");
        }

        public async Task<List<Taluk>?> GetTalukList(string DistrictId)
        {
            return await httpClient.Get<List<Taluk>>($"api/AcMast/GetTalukList/{Uri.EscapeDataString(DistrictId)}");
        }
        /// <summary>
        /// Post offices are listed by district id, not by taluk.
        /// </summary>
        public async Task<List<PinMast>?> GetPostList(string DistrictId)
        {
            return await httpClient.Get<List<PinMast>>($"api/AcMast/GetPostList/{Uri.EscapeDataString(DistrictId)}");
        }

        /// <summary>
        /// Returns an AcMast from the PartyMast controller. Failures propagate.
        /// </summary>
        public async Task<AcMast> GetTradeItConfigById(string Id)
        {
            return await httpClient.Get<AcMast>($"api/PartyMast/GetTradeItConfigById/{Uri.EscapeDataString(Id)}");
        }

        /// <summary>
        /// Like the other ById lookups, this takes the record's own id rather than its parent's and
        /// still returns a list.
        /// </summary>
        public async Task<List<Village>?> GetVillageListById(string VillageId)
        {
            return await httpClient.Get<List<Village>>($"api/AcMast/GetVillageListById/{Uri.EscapeDataString(VillageId)}");
        }

        /// <summary>
        /// Same ById shape as GetVillageListById, for states.
        /// </summary>
        public async Task<List<State>?> GetStateListById(string StateId)
        {
            return await httpClient.Get<List<State>>($"api/AcMast/GetStateListById/{Uri.EscapeDataString(StateId)}");
        }

        /// <summary>
        /// Same ById shape as GetVillageListById, for districts.
        /// </summary>
        public async Task<List<District>?> GetDistrictListById(string DistrictId)
        {
            return await httpClient.Get<List<District>>($"api/AcMast/GetDistrictListById/{Uri.EscapeDataString(DistrictId)}");
        }

        /// <summary>
        /// Same ById shape as GetVillageListById, for taluks.
        /// </summary>
        public async Task<List<Taluk>?> GetTalukListById(string TalukId)
        {
            return await httpClient.Get<List<Taluk>>($"api/AcMast/GetTalukListById/{Uri.EscapeDataString(TalukId)}");
        }

        /// <summary>
        /// Same ById shape as GetVillageListById, keyed by the post value.
        /// </summary>
        public async Task<List<PinMast>?> GetPostListById(string Post)
        {
            return await httpClient.Get<List<PinMast>>($"api/AcMast/GetPostListById/{Uri.EscapeDataString(Post)}");
        }

        /// <summary>
        /// Grid loader with the same URL-building and null-on-failure handling as GetMemListGrid.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetMemPendingListGrid(Radzen.LoadDataArgs args)
        {
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetMemPendingListGrid",
                        args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Grid loader with the same URL-building and null-on-failure handling as GetMemListGrid.
        /// </summary>
        public async Task<DataResult<MemListGrid>> GetApprovalPendingList(Radzen.LoadDataArgs args)
        {
            try
            {
                Uri uri = GridService.GetUri($"{NavigationManager.BaseUri}api/PartyMast/GetApprovalPendingList",
                        args.Filter, args.Top, args.Skip, args.OrderBy);
                return await httpClient.Get<DataResult<MemListGrid>>(uri.OriginalString);
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }        
        
        /// <summary>
        /// Reads from the Payment controller by payment id. Errors propagate to the caller.
        /// </summary>
        public async Task<PaymentDet> GetPaymentsDet(string PaymentId)
        {
            return await httpClient.Get<PaymentDet>($"api/Payment/GetPaymentsDet/{Uri.EscapeDataString(PaymentId)}");
        }  
        
        /// <summary>
        /// Takes no parameters, and exceptions propagate. The fully qualified type name is what
        /// selects this CurrentUser type.
        /// </summary>
        public async Task<Membership.ViewModel.Models.Authentication.CurrentUser> GetCurrentUser()
        {
            return await httpClient.Get<Membership.ViewModel.Models.Authentication.CurrentUser>($"api/Currentuser/GetCurrentUser");
        }
        /// <summary>
        /// Returns the Sdid values as plain strings from a parameterless route.
        /// </summary>
        public async Task<List<string>> GetSdid()
        {
            return await httpClient.Get<List<string>>($"api/PartyMast/GetSdid");
        }

        /// <summary>
        /// Starts a CSV download by navigating the browser rather than calling the API, so nothing
        /// is returned to the caller. An empty fileName becomes Export, and empty ids are left out.
        /// </summary>
        public async Task ExportCompanydetsToCSV(Radzen.Query query, string fileName, string getDistrictId, string getTalukId, string getAreaId)
        {
            // A null query or a null Select both yield an empty string here.
            string encodedQuery =Uri.EscapeDataString(query?.Select ?? "");
            // With a query, the parameters go into a query string and Radzen's Query.ToUrl builds
            // the final URL from it. Without a query, the file name and any non-empty ids become
            // path segments; for example, fileName "" with district "5" and no taluk or area gives
            // .../csv/Export/5.
            string baseUrl = query != null ? query.ToUrl($"Server/ExportMembership/ExportCompanydetsToCSV/csv?fileName={Uri.EscapeDataString(!string.IsNullOrEmpty(fileName)? fileName: "Export")}&&getDistrictId={(string.IsNullOrEmpty(getDistrictId)? "": Uri.EscapeDataString(getDistrictId))}&&getTalukId={(string.IsNullOrEmpty(getTalukId) ? "" : Uri.EscapeDataString(getTalukId))}&&getAreaId={(string.IsNullOrEmpty(getAreaId) ? "" : Uri.EscapeDataString(getAreaId))}&select={Uri.EscapeDataString(encodedQuery)}") :
                $"Server/ExportMembership/ExportCompanydetsToCSV/csv/{Uri.EscapeDataString(!string.IsNullOrEmpty(fileName) ? fileName : "Export")}{(string.IsNullOrEmpty(getDistrictId) ? "" : "/" + Uri.EscapeDataString(getDistrictId))}{(string.IsNullOrEmpty(getTalukId) ? "" : "/" + Uri.EscapeDataString(getTalukId))}{(string.IsNullOrEmpty(getAreaId) ? "" : "/" + Uri.EscapeDataString(getAreaId))}";
            // forceLoad true makes the browser load the URL from the server instead of the
            // client-side router, so the server's file response is what the user receives.
            NavigationManager.NavigateTo(baseUrl, true);
        }


        /// <summary>
        /// Starts the Excel download by navigation, like the CSV export. Here, though, the query
        /// string is assembled by hand rather than through Query.ToUrl.
        /// </summary>
        public async Task ExportCompanydetsToExcel(Radzen.Query query, string fileName, string getDistrictId, string getTalukId, string getAreaId)
        {       
            string encodedSelect = Uri.EscapeDataString(query?.Select ?? "");
            // When a query is supplied, select, $filter and $orderby are appended only when
            // non-empty, so an unfiltered export carries just fileName and the three ids. The
            // null-query branch uses the same path-segment form as the CSV export.
            string baseUrl = query != null ?
                $"Server/ExportMembership/ExportCompanydetsToExcel/excel?fileName={Uri.EscapeDataString(!string.IsNullOrEmpty(fileName) ? fileName : "Export")}&getDistrictId={(string.IsNullOrEmpty(getDistrictId) ? "" : Uri.EscapeDataString(getDistrictId))}&getTalukId={(string.IsNullOrEmpty(getTalukId) ? "" : Uri.EscapeDataString(getTalukId))}&getAreaId={(string.IsNullOrEmpty(getAreaId) ? "" : Uri.EscapeDataString(getAreaId))}{(string.IsNullOrEmpty(encodedSelect) ? "" : "&select=" + Uri.EscapeDataString(encodedSelect))}{(string.IsNullOrEmpty(query.Filter) ? "" : "&$filter=" + Uri.EscapeDataString(query.Filter))}{(string.IsNullOrEmpty(query.OrderBy) ? "" : "&$orderby=" + Uri.EscapeDataString(query.OrderBy))}" :
                $"Server/ExportMembership/ExportCompanydetsToExcel/excel/{Uri.EscapeDataString(!string.IsNullOrEmpty(fileName) ? fileName : "Export")}{(string.IsNullOrEmpty(getDistrictId) ? "" : "/" + Uri.EscapeDataString(getDistrictId))}{(string.IsNullOrEmpty(getTalukId) ? "" : "/" + Uri.EscapeDataString(getTalukId))}{(string.IsNullOrEmpty(getAreaId) ? "" : "/" + Uri.EscapeDataString(getAreaId))}";

            // A forced load, for the same reason as in the CSV export.
            NavigationManager.NavigateTo(baseUrl, true);
        }

        /// <summary>
        /// Uses the same route choice as GetMemIdData: an empty AcMastId selects the public route
        /// keyed by mobile number alone, otherwise both ids are sent.
        /// </summary>
        public async Task<List<MemIdModel>> GetIdInf(string MobileNo , string AcMastId)
        {
            string url = string.IsNullOrEmpty(AcMastId) ? $"api/PartyMast/GetIdInfPublic/{Uri.EscapeDataString(MobileNo)}" :
                   $"api/PartyMast/GetIdInf/{Uri.EscapeDataString(MobileNo)}/{Uri.EscapeDataString(AcMastId)}";
            return await httpClient.Get<List<MemIdModel>>(url);
        }

        /// <summary>
        /// Keyed by mobile number only. Failures propagate.
        /// </summary>
        public async Task<PartyAll> GetPartyInf(string MobileNo)
        {
            return await httpClient.Get<PartyAll>($"api/PartyMast/GetPartyInf/{Uri.EscapeDataString(MobileNo)}");
        }

        /// <summary>
        /// Returns null after logging on failure, unlike the similar GetOccupationList, which lets
        /// exceptions through.
        /// </summary>
        public async Task<IEnumerable<AllMast>?> GetValayaList()
        {
            try
            {
                return await httpClient.Get<AllMast[]>($"api/PartyMast/GetValayaList");
            }
            catch (Exception ex)
            {
                response.IsValid = false;

                Console.WriteLine($"An error occurred: {ex}");
                response.ErrorModel.Exceptions["ExceptionMessage"] = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Posts the OTP request and returns the server's FetchAadharResponse. With no catch,
        /// failures propagate.
        /// </summary>
        public async Task<FetchAadharResponse> SubmitOTP(FetchAadharRequest fetchAadharRequest)
        {

            
            return await httpClient.Post<FetchAadharResponse, FetchAadharRequest>("shhare/PartyMast/SubmitOTP", fetchAadharRequest);
        }        
        /// <summary>
        /// The Aadhaar number is escaped into a single path segment. A null value throws before any
        /// request, and other errors propagate.
        /// </summary>
        public async Task<AadhaarOTPResponse> GenerateOTP(string aadhar)
        {
           
             return await httpClient.Get<AadhaarOTPResponse>($"shhare/PartyMast/GenerateOTP/{Uri.EscapeDataString(aadhar)}");

        }

    }
}
