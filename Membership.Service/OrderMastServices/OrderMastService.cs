/*
 * Creates and updates order master records for membership registration payments. On create,
 * PostOrderMast reads the tenant's configuration rows and location-section list for the active
 * location and section ids, gets a new primary id and the plan's account setting, then inserts a
 * fully defaulted order inside a transaction run by the context's execution strategy. On modify,
 * it reloads the order untracked, copies status and payment fields and saves through the unit of
 * work. Both paths report success or the exception message through EntryResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Database.Core.Domain;
using Database.Data;
using Database.Data.DbTenant;
using Membership.ViewModel.Models;
using Base.ViewModel;
using Base.ViewModel.Entry;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using Base.Shared;

namespace Membership.Service.OrderMastServices
{
    /// <summary>
    /// This  Service  is used Save Update List and Find Records
    /// Save Update and List is from Entry Base
    /// And Find is from  Generic Functions
    /// </summary>
    public class OrderMastService : IOrderMastService
    {
        /// <summary>
        /// Unit of work whose OrderMast set receives the insert or update and whose Complete call
        /// saves the changes.
        /// </summary>
        private readonly IOrderMastUnitOfWork OrderMastUnitOfWork;
        private readonly ISPService SPService;
        private readonly IRepository<Database.Core.Domain.MemShipAcNoSetting> MemShipAcNoSettingRepository;
        private readonly IRepository<Database.Core.Domain.UserConfigSub> UserConfigSubRepository;
        private readonly IRepository<Database.Core.Domain.LocSec> LocSecRepository;
        private readonly IRepository<Database.Core.Domain.OrderMast> OrderMastRepository;
        /// <summary>
        /// The three lookup repositories are built over this context; PostOrderMast also runs the
        /// execution strategy and transaction on it.
        /// </summary>
        private readonly AcsampleDbContext context;
        private readonly ITenantGetter TenantGetter;

        /// <summary>
        /// Gets or sets the mapper.
        /// </summary>
        /// <value>
        /// The mapper.
        /// </value>
        private IMapper Mapper { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="OrderMastService"/> class.
        /// </summary>
        /// <param name="orderMastUnitOfWork">The OrderMast unit of work.</param>
        /// <param name="sPService"> The SP Repository</param> 
        /// <param name="context"> The context .</param> 
        /// <param name="mapper">The mapper.</param>
        public OrderMastService(IOrderMastUnitOfWork orderMastUnitOfWork, ISPService sPService, AcsampleDbContext context, IMapper mapper,
            ITenantGetter TenantGetter)
        {
           this.OrderMastUnitOfWork = orderMastUnitOfWork;
            this.SPService = sPService;
            // These repositories are created over the injected context rather than injected, so
            // their queries run on the same context instance.
            this.MemShipAcNoSettingRepository = new Repository<Database.Core.Domain.MemShipAcNoSetting>(context);
            this.UserConfigSubRepository = new Repository<Database.Core.Domain.UserConfigSub>(context);
            this.LocSecRepository = new Repository<Database.Core.Domain.LocSec>(context);
            this.context = context;
            Mapper = mapper;
            this.TenantGetter = TenantGetter;
            this.OrderMastRepository = new Repository<Database.Core.Domain.OrderMast>(context);
        }

        /// <summary>
        /// Save and Update
        /// Save Update and List is from Entry Base
        /// </summary>
        /// <param name="orderMast"> The OrderMast View Model</param>
        /// <param name="userModel">The  User Access</param>
        /// <returns>EntryResponse</returns>
        public async Task<EntryResponse> PostOrderMast(Membership.ViewModel.Models.OrderMast orderMast, UserModel userModel)
        {
            EntryResponse response = new EntryResponse();
            Database.Core.Domain.OrderMast OrderMast = new Database.Core.Domain.OrderMast();
            // Starts invalid so any path that fails, or matches neither Create nor Modify, returns
            // IsValid false.
            response.IsValid = false;
            if (orderMast.EntryEnum == EntryEnum.Create)
            {
                // Both lookups run before the transaction opens, so their reads are not part of
                // it.
                var  UserConfigSub = GetUserConfigSub();
                var LocSec = GetLocSec();
                string ActivePhId = "";
                string ActiveSecId = "";
                // With no configuration rows, ActivePhId and ActiveSecId stay empty and the order
                // is saved with empty location, phid and section ids.
                if (UserConfigSub.Count > 0)
                {
                    // Set Default Values 
                    string PGBACode = UserConfigSub.Where(i => i.ConfigCode == "PGBA").SingleOrDefault()?.AnyValue;
                    string BillNoModeCode = UserConfigSub.Where(i => i.ConfigCode == "ACN").SingleOrDefault()?.AnyValue;
                    // SingleOrDefault throws if a configuration code appears on more than one row;
                    // a missing code gives an empty id through the ?? fallback.
                    ActivePhId = UserConfigSub.Where(i => i.ConfigCode == "CNL").SingleOrDefault()?.AnyValue ?? "";
                    ActiveSecId = UserConfigSub.Where(i => i.ConfigCode == "CNS").SingleOrDefault()?.AnyValue ?? "";
                    string phPrefix = LocSec.Where(i=>i.LocSecId == ActivePhId).SingleOrDefault()?.BrPfix;
                    string secPrefix = LocSec.Where(i=>i.LocSecId == ActiveSecId).SingleOrDefault()?.BrPfix;
                    string SecId = LocSec.Where(i=>i.LocSecId == ActivePhId).SingleOrDefault()?.SDID;
                }

                // One UTC reading feeds both Dt, truncated to midnight, and CDt, while EDt below
                // takes local time.
                DateTime serverDt = DateTime.UtcNow;
                // A null id from the service becomes an empty string, which is then used as the
                // order key.
                string OrderMastId = this.SPService.GetNewPrimaryIdSmall("OrderMast") ?? "";
                // The incoming PartyBillNo serves as the plan id for the action code 1 setting;
                // the result is null when no row matches.
                Membership.ViewModel.Models.MemShipAcNoSetting MemShipAcNoSetting = await GetMemShipAcNoSetting(orderMast.PartyBillNo, userModel.SDID, 1);
                // The transaction is opened inside the execution strategy so a retrying strategy
                // can replay begin, insert and commit as one unit; the response set in the lambda
                // is what the method returns.
                context.Database.CreateExecutionStrategy().Execute(() =>
                {
                    // If Commit is not reached, disposing the transaction at the end of the using
                    // block rolls it back.
                    using (var tran = context.Database.BeginTransaction())
                    {
                        var myTran = context.Database.CurrentTransaction.GetDbTransaction();
                        try
                        {
                            OrderMast.OrderMastId = OrderMastId;
                            OrderMast.Dt = serverDt.Date;
                            OrderMast.VcTypeId = "NA";
                            OrderMast.VcTypeSubId = "NA";
                            OrderMast.NoMastId = "NA";
                            OrderMast.BillNo = "1";
                            OrderMast.Pfix = "";
                            OrderMast.Vcno = 1;
                            OrderMast.Sfix = "";
                            // If no setting matched, this read throws, the catch records the
                            // message and nothing is committed.
                            OrderMast.AcmastId = MemShipAcNoSetting.AcmastID;
                            OrderMast.AcHeadId = MemShipAcNoSetting.AcmastID;
                            // The account from the view model goes to AcSubId, while AcmastId and
                            // AcHeadId both come from the plan setting.
                            OrderMast.AcSubId = orderMast.AcmastId;
                            OrderMast.TotAmount = 0;
                            OrderMast.LocId = ActivePhId;
                            OrderMast.phid = ActivePhId;
                            OrderMast.SecId = ActiveSecId;
                            OrderMast.R = 0;
                            OrderMast.T = 0;
                            OrderMast.BId = "";
                            OrderMast.EDt = DateTime.Now;
                            OrderMast.CDt = serverDt;
                            OrderMast.mid="#BRPA";
                            OrderMast.remark="payment for membership registration";
                            OrderMast.NoEntryType = 0;
                            OrderMast.Extcode = "";
                            OrderMast.OrderSourceId = "";
                            OrderMast.ShipAcid = null;
                            OrderMast.ShipSubId = null;
                            OrderMast.DeliAddMastid = null;
                            OrderMast.RefAcMastId = null;
                            OrderMast.RefAcSubId = null;
                            // Each user field falls back to SELF when the username or Id is null;
                            // a null Id sets UCId, UID, OID and AId to SELF.
                            OrderMast.UC = userModel.username == null ? "SELF" : userModel.username;
                            OrderMast.UCId = userModel.Id == null ? "SELF" : userModel.Id;
                            OrderMast.UID = userModel.Id == null ? "SELF" : userModel.Id;
                            OrderMast.UN = userModel.username == null ? "SELF" : userModel.username;
                            OrderMast.OID = userModel.Id == null ? "SELF" : userModel.Id;
                            OrderMast.AP = userModel.username == null ? "SELF" : userModel.username;
                            OrderMast.AId = userModel.Id == null ? "SELF" : userModel.Id;
                            OrderMast.PartyBillNo = "";
                            OrderMast.SdId = userModel.SDID;
                            OrderMast.TNO = "1";
                            OrderMast.SlNo = 1;
                            OrderMast.PaymentId = "";
                            OrderMast.PaySign = "";
                            OrderMast.OrderStatus = (short)OrderStatus.Confirmed;   // Default Confirmed Status for Registration.
                            OrderMast.DeliStatus = 2;
                            OrderMast.PaymentStatus = (short)PaymentStatus.InProgress;
                            OrderMast.PartymastId = orderMast.PartymastId;
                            OrderMastUnitOfWork.OrderMast.Add(OrderMast);
                            // Complete saves the order first, the commit makes it permanent, and
                            // only then are the id and IsValid set.
                            OrderMastUnitOfWork.Complete();
                            myTran.Commit();
                            response.Id = OrderMast.OrderMastId;
                            response.IsValid = true;
               
                        }
                        catch (Exception ex)
                        {
                            // The exception message is returned in the response under ErrorMessage
                            // instead of being rethrown.
                            response.ErrorModel.Exceptions["ErrorMessage"] = ex.Message;
                            return response;
                        }
                    }
                    return response;
                });
            }

            else if (orderMast.EntryEnum == EntryEnum.Modify)
            {
                try
                {
                    // Single throws when no order or more than one has this id; the catch turns
                    // that into an ErrorMessage entry.
                    OrderMast = OrderMastUnitOfWork.OrderMast.AsNoTracking().Where(i => i.OrderMastId == orderMast.OrderMastId).Single();
                    OrderMast.EDt = DateTime.Now;
                    // Payment fields are only replaced when the view model brings an Extcode;
                    // otherwise the stored Extcode, PaySign, PaymentId and remark stay as they
                    // were.
                    if (!string.IsNullOrEmpty(orderMast.Extcode))
                    {
                        OrderMast.Extcode = orderMast.Extcode;
                        OrderMast.PaySign = orderMast.PaySign;
                        OrderMast.PaymentId = orderMast.PaymentId;
                        OrderMast.remark = string.IsNullOrEmpty(orderMast.remark)?string.Empty:orderMast.remark;
                    }
                    OrderMast.OrderStatus = orderMast.OrderStatus;
                    OrderMast.DeliStatus = orderMast.DeliStatus;
                    OrderMast.PaymentStatus = orderMast.PaymentStatus;
                    OrderMast.PayFee = orderMast.PayFee==0?0:orderMast.PayFee;
                    // The entity was loaded untracked, so Update attaches it and marks every
                    // property modified, writing all columns back.
                    OrderMastUnitOfWork.OrderMast.Update(OrderMast);
                    OrderMastUnitOfWork.Complete();
                    // The response Id carries the incoming Extcode, not the order id, so it is
                    // empty or null when no Extcode was sent.
                    response.Id = orderMast.Extcode;
                    response.IsValid = true;
                }
                catch (Exception ex)
                {
                    response.ErrorModel.Exceptions["ErrorMessage"] = ex.Message;
                }
            }
            return response;
        }

        /// <summary>
        /// Reads the configuration rows under a fixed configuration master id for the current
        /// tenant's sdid and copies master id, code and value into view models that PostOrderMast
        /// searches by code.
        /// </summary>
        public List<Membership.ViewModel.Models.UserConfigSub> GetUserConfigSub()
        {
            return UserConfigSubRepository.GetAsQuery(i => i.ConfigMastId == "#CMS1154" && i.SDID == TenantGetter.sdid)
           .Select(UserConfigSub => new Membership.ViewModel.Models.UserConfigSub()
           {
               ConfigMastId = UserConfigSub.ConfigMastId,
               ConfigCode = UserConfigSub.ConfigCode,
                AnyValue = UserConfigSub.AnyValue,
           }).ToList();
        }

        /// <summary>
        /// Returns the first setting matching the plan id and action code, projected into the view
        /// model, or null when none matches; exceptions are rethrown unchanged.
        /// </summary>
        public async Task<Membership.ViewModel.Models.MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, short ActionCode)
         {
                 try
                {
                    return MemShipAcNoSettingRepository.GetAsQuery(i => i.ITMastId == ITMastId && i.ActionCode == ActionCode)
                    .Select(Plan => new Membership.ViewModel.Models.MemShipAcNoSetting()
                    {
                       ITMastId = Plan.ITMastId,
                        Amount = Plan.Amount,
                        RegAmount = Plan.RegAmount,
                        DD = Plan.DD,
                        MM = Plan.MM,
                        YY = Plan.YY,
                        Remark = Plan.Remark,
                        NomastID = Plan.NomastID,
                        AcmastID = Plan.AcmastID,
                        RegAcmastID = Plan.RegAcmastID
                      
                    }).FirstOrDefault();
                }
                catch (Exception)
                {
                    throw;
                }
         }
       /// <summary>
       /// Reads every location-section row without tracking and keeps the id, prefix, name and
       /// SDID; PostOrderMast matches its LocSecId against the configured location and section ids.
       /// </summary>
       public List<Membership.ViewModel.Models.LocSec> GetLocSec()
        {
            return LocSecRepository.AsNoTracking()
           .Select(LocSec => new Membership.ViewModel.Models.LocSec()
           {
               LocSecId = LocSec.LocSecId,
               BrPfix=LocSec.BrPfix,
               name= LocSec.name,
               SDID = LocSec.SDID
           }).ToList();
        }
    }
}
