/*
 * Declares stored-procedure-style helpers for id and number generation, config value lookups, raw
 * SQL reads and party and membership detail fetches. CreateNewTransactionNumber, NumberGeneration
 * and CreateNewAccountNumber<T> receive the caller's AcsampleDbContext instead of opening their
 * own. GetValue takes ten string keys, including its date as a string. Executereader runs a
 * caller-supplied SQL string and returns a DataReader.
 */
using Database.Data;
using Membership.ViewModel.Models;

namespace Membership.Service.Services.SPService
{
    public interface ISPService
    {
        string GetNewPrimaryIdSmall(string TableName);

        Number CreateNewTransactionNumber(AcsampleDbContext tranContext);

        /// <summary>
        /// Takes district, taluk, location, section and parent prefixes along with the date, so the
        /// generated number depends on all of these inputs.
        /// </summary>
        Number NumberGeneration(AcsampleDbContext tranContext, string nomastID, string locID, string phId, string secID, System.DateTime dt, string districtId, string talukId, string districtCode, string talukCode, string locPfix, string secPfix, string parentIdPfix, string AddSq);

        string GetTransNo(DateTime dtEntryDate);

        Number CreateNewAccountNumber<T>(AcsampleDbContext tranContext, string noMastId, LoginModel loginModel, string strAdSeq);




        AcNoSec GetAcNoSecById(string AcMastId);

        AllMast GetAllMastById(string kindId);

        string GetValue(string CONFIGMASTID, string LOCID, string ACMASTID, string APPUSERID, string ACACTID, string ACSUPERID, string SECID, string ROLEMASTID, string DT, string SDID);

        ElementAc getAcHead();

        Database.ViewModel.Utils.DataReader Executereader(string sql);

        /// <summary>
        /// Matches a party on name, numbers, email, address, mobiles, Aadhaar and date; the int
        /// Type selects the search variant.
        /// </summary>
        Database.Core.Domain.PartyMast GetPartyMastDet(string Name, string FLNo, string RLNo, string Email, string Add1, string MobileNo1, string MobileNo2, string AdharNo, DateTime Dt, int Type);

        MemberShipView GetMemshipView(string AcMastId);

        string ConCatIntString(string First, string Second);
    }
}
