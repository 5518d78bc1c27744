/*
 * Creates village records under a taluk and provides the lookups this needs: the tenant's
 * configuration entries, location sections and membership account number settings. PostPlaceMast
 * first reads the configuration entries to find the active location id. It maps that id to a
 * section's SDID, takes a new primary id from the stored-procedure service, and then writes the
 * record through the place unit of work. The three repositories are built in the constructor over
 * the database context passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Domain = Database.Core.Domain;
using Database.Data;
using Database.Data.DbTenant;
using Membership.Service.Services.SPService;
using Membership.Service.UnitOfWork;
using Membership.ViewModel.Models;

namespace Membership.Service.PlaceMastServices
{
    public class PlaceMastService : IPlaceMastService
    {
        private readonly ISPService SPService;
        private readonly IPartyMastUnitOfWork partyMastUnitOfWork;
        private readonly IPlaceMastUnitOfWork placeMastUnitOfWork;
        private readonly IRepository<Domain.MemShipAcNoSetting> MemShipAcNoSettingRepository;
        private readonly IRepository<Domain.UserConfigSub> UserConfigSubRepository;
        private readonly IRepository<Domain.LocSec> LocSecRepository;
        private readonly VelvevikDbContext context;
        private readonly ITenantGetter TenantGetter;
        public PlaceMastService(ISPService sPService, IPlaceMastUnitOfWork placeMastUnitOfWork, VelvevikDbContext context, ITenantGetter TenantGetter)
        {
            this.SPService = sPService;
            this.context = context;
            this.placeMastUnitOfWork = placeMastUnitOfWork;
            this.MemShipAcNoSettingRepository =new Repository<Domain.MemShipAcNoSetting>(context);
            this.UserConfigSubRepository = new Repository<Domain.UserConfigSub>(context);
            this.LocSecRepository = new Repository<Domain.LocSec>(context);
            this.TenantGetter = TenantGetter;
        }
        /// <summary>
        /// Only a CREATE entry writes anything; for any other EntryEnum the response comes back
        /// with IsValid false and no Id. The work runs synchronously and is only wrapped in a
        /// completed Task.
        /// </summary>
        public Task<Base.ViewModel.Entry.EntryResponse> PostPlaceMast(TalukModel TalukModel, UserModel userModel)
		{
			Base.ViewModel.Entry.EntryResponse entryResponse = new Base.ViewModel.Entry.EntryResponse();
			entryResponse.IsValid = false;

            List<UserConfigSub> userConfigSubs = GetUserConfigSub();
            List<LocSec> LocSecs = GetLocSec();
            string ActivePhId = ""; string ActiveSecId = ""; string sdId = "";
            // When the tenant has no configuration rows, ActivePhId, ActiveSecId and sdId stay
            // empty, and the village is saved with empty location fields.
            if (userConfigSubs.Count > 0)
            {
                // SingleOrDefault yields null when a code is absent but throws when two rows share
                // one. This runs outside the try block, so that exception reaches the caller
                // instead of the response.
                UserConfigSub PartyDefaultSubobj =userConfigSubs.Where(i => i.ConfigCode == "PGBA").SingleOrDefault();
                UserConfigSub PartyDeptCodeSubobj = userConfigSubs.Where(i => i.ConfigCode == "ACN").SingleOrDefault();
                UserConfigSub ActivePhIdSubobj = userConfigSubs.Where(i => i.ConfigCode == "CNL").SingleOrDefault();
                UserConfigSub ActiveSecIdSubobj= userConfigSubs.Where(i => i.ConfigCode == "CNS").SingleOrDefault();

                ActivePhId = ActivePhIdSubobj?.AnyValue ?? ""; ActiveSecId = ActiveSecIdSubobj?.AnyValue ?? "";
                // The CNL value is a LocSecId, and the matching section's SDID becomes the
                // village's SdId. For example, CNL = L1 and section L1 with SDID S9 give SdId S9.
                LocSec LocSecobj = LocSecs.Where(i=>i.LocSecId == ActivePhId).SingleOrDefault();
                sdId = LocSecobj?.SDID ?? "";
            }
            DateTime nowEntryDate = DateTime.UtcNow;
			// The new id is requested before the entry kind is checked, and a null result becomes
			// an empty string.
			string placemastId = SPService.GetNewPrimaryIdSmall("PlaceMast")??"";
			if (TalukModel.EntryEnum == Base.ViewModel.EntryEnum.CREATE)
			{
				try
				{
					// Stored with type 5 and the taluk id as its parent. Every user field falls
					// back to SELF when the user's id or name is null.
					Domain.placemast village = new Domain.placemast()
					{
						PlaceMastId= placemastId,
						SlNo=0,
						PlaceParentId=TalukModel.Taluk.TalukId,
						PlaceName=TalukModel.Taluk.VillageName,
						type=5,
						T=0,
						R=0,
						BId=null,
						TNo="",
						EDt = DateTime.UtcNow,
						CDt = nowEntryDate,
						mid= "#BN",
						LocId= ActivePhId,
						phid = ActivePhId,
						PlaceNameK= " ",
						Code = " ",
						SdId = sdId,
						UC= userModel.username==null?"SELF": userModel.username,
						UCId= userModel.Id==null?"SELF": userModel.Id,
						UId = userModel.Id == null?"SELF":userModel.Id,
						UN = userModel.username == null?"SELF":userModel.username,
						OID = userModel.Id == null?"SELF":userModel.Id,
						AP = userModel.username == null?"SELF":userModel.username,
						AId = userModel.Id == null?"SELF":userModel.Id,
					};

					placeMastUnitOfWork.PlaceMast.Add(village);
					// Complete persists the added record. An exception here is caught below, and
					// its message goes into the response under ErrorMessage instead of being
					// thrown.
					placeMastUnitOfWork.Complete();
					entryResponse.IsValid = true;
                    entryResponse.Id = village.PlaceMastId;
                }
                catch (Exception ex)
                {
					entryResponse.IsValid = false;
					entryResponse.ErrorModel.Exceptions["ErrorMessage"] = ex.Message;
				}
			}
			return Task.FromResult(entryResponse);
		}

        public List<UserConfigSub> GetUserConfigSub()
        {
            // Reads only entries of configuration master #CMS1154 for the current tenant's SDID.
            // PostPlaceMast then searches these entries by ConfigCode.
            return UserConfigSubRepository.GetAsQuery(i => i.ConfigMastId == "#CMS1154" && i.SDID==TenantGetter.sdid).Select(UserConfigSub => new UserConfigSub
            {
                ConfigMastId = UserConfigSub.ConfigMastId,
                ConfigCode = UserConfigSub.ConfigCode,
                AnyValue = UserConfigSub.AnyValue,
            }).ToList();
        }
        public async Task<MemShipAcNoSetting> GetMemShipAcNoSetting(string ITMastId, string Sdid, short ActionCode)
        {
            try
            {
                // Returns the first setting that matches the item id and action code, or null when
                // none match. The query runs synchronously despite the async signature.
                return  MemShipAcNoSettingRepository.GetAsQuery(i => i.ITMastId == ITMastId && i.ActionCode == ActionCode).Select(Plan => new MemShipAcNoSetting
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
                    RegAcmastID = Plan.RegAcmastID,
                }).FirstOrDefault();
            }
            catch (Exception)
            {
                throw;
            }

        }

        public List<LocSec> GetLocSec()
        {
            // Loads every location section without tracking and without a tenant filter.
            // PostPlaceMast searches this list in memory for the active section.
            return LocSecRepository.AsNoTracking().Select(LocSec => new LocSec
            {
                LocSecId = LocSec.LocSecId,
                BrPfix = LocSec.BrPfix,
                name = LocSec.name,
                SDID = LocSec.SDID,
            }).ToList();
        }
    }
}
