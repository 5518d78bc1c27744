/*
 * Maps the account master AcMast, the link rows AcNoSec and ElementAc, TradeItConfig,
 * MemShipAcNoSetting and the item master ItMast. The types carry data only. They refer to one
 * another through plain string ids, such as AcNoSec.Acmastid, MemShipAcNoSetting.AcmastID and the
 * ITMastId that three of them share, and there are no navigation properties. Any join between them
 * therefore has to be written out in the query that needs it.
 */
using System.ComponentModel.DataAnnotations;

// Entities of the accounts: each is a table named after its class (see Database.Data.ModelConventions),
// its columns named after its properties, as the services read and write them.
namespace Database.Core.Domain
{
    /// <summary>
    /// Keyed by a string AcMastId, which EF Core does not generate by convention, so a new row
    /// needs its id set before SaveChanges. Among the value-type properties only IsClosed is
    /// non-nullable: it saves as 0 when left unset, and a NULL in that column cannot be read into
    /// it.
    /// </summary>
    public class AcMast
    {
        [Key]
        public string AcMastId { get; set; }
        public string name { get; set; }
        public string phid { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public string PartyMastId { get; set; }
        public string DesignationId { get; set; }
        public decimal? Amount { get; set; }
        public short IsClosed { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? Type { get; set; }
        public int? Vcno { get; set; }
        public string TNO { get; set; }
        public int? SlNo { get; set; }
        public string Account { get; set; }
        public int? BalSheet { get; set; }
        public string AcSuperId { get; set; }
        public string AcActId { get; set; }
        public string AcParentId { get; set; }
        public int? HasSubAc { get; set; }
        public int? LinkSub { get; set; }
        public short? Inveffect { get; set; }
        public string Pfix { get; set; }
        public string Sfix { get; set; }
        public string Pname { get; set; }
        public string DoorNo { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Add3 { get; set; }
        public string Post { get; set; }
        public string PinCode { get; set; }
        public string VillageId { get; set; }
        public string AreaId { get; set; }
        public string OccupationId { get; set; }
        public string LocId { get; set; }
        public string Accountk { get; set; }
        public string UID { get; set; }
        public string UCID { get; set; }
        public int? isvatHead { get; set; }
        public string vatClassId { get; set; }
        public string BID { get; set; }
        public DateTime? AcOpenDt { get; set; }
        public string UN { get; set; }
        public string UC { get; set; }
        public string AP { get; set; }
        public string AID { get; set; }
        public DateTime? EDT { get; set; }
        public int? BillToBill { get; set; }
        public int? QuickAdd { get; set; }
        public int? ShrinkType { get; set; }
        public decimal? PrintOrder { get; set; }
        public DateTime? CDT { get; set; }
        public string SecId { get; set; }
        public string TinNo { get; set; }
        public string CstNo { get; set; }
        public string EccNo { get; set; }
        public string Contactperson { get; set; }
        public string TaxNo { get; set; }
        public string faxNo { get; set; }
        public string mid { get; set; }
        public short? PartyRefType { get; set; }
        public string Prelation { get; set; }
        public string CasteId { get; set; }
        public string ResPhoneCode { get; set; }
        public string ResPhoneNo { get; set; }
        public string OfficePhoneCode { get; set; }
        public string OfficePhoneNo { get; set; }
        public DateTime? BirthDt { get; set; }
        public string CategoryId { get; set; }
        public string salute { get; set; }
        public short? NoEntryType { get; set; }
        public string RefAcmastId { get; set; }
        public string RefAcSubId { get; set; }
        public int? isFromCenter { get; set; }
        public string NoLocid { get; set; }
        public string sex { get; set; }
        public string Grade { get; set; }
        public string KindId { get; set; }
        public short? AddToParty { get; set; }
        public int? DrCr { get; set; }
        public string Pzero { get; set; }
        public string BillMastId { get; set; }
        public string PinMastId { get; set; }
        public string PanNo { get; set; }
        public string NomastId { get; set; }
        public string MobileCode { get; set; }
        public string ExtCode { get; set; }
        public string OID { get; set; }
        public int? SplitFlag { get; set; }
        public string SDID { get; set; }
        public string FentetorOrgid { get; set; }
        public string FentetorAppid { get; set; }
        /// <summary>
        /// The image bytes are a mapped column, so any query that materializes whole AcMast
        /// entities loads them too; projecting only the needed columns avoids that.
        /// </summary>
        public byte[] photo { get; set; }
        public string BillAddid { get; set; }
        public string PlanId { get; set; }
    }

    /// <summary>
    /// Keyed by NomastId, so each NomastId maps to at most one Acmastid; adding a second row with
    /// the same NomastId conflicts on the key.
    /// </summary>
    public class AcNoSec
    {
        [Key]
        public string NomastId { get; set; }
        public string Acmastid { get; set; }
    }

    /// <summary>
    /// Each ElementAcID maps to a single VoAcmastID, held as a plain string with no navigation to
    /// AcMast.
    /// </summary>
    public class ElementAc
    {
        [Key]
        public string ElementAcID { get; set; }
        public string VoAcmastID { get; set; }
    }

    /// <summary>
    /// No property carries [Key] and none is named Id or TradeItConfigId, so EF Core's conventions
    /// find no primary key here. The type has to be keyless or get its key from model
    /// configuration, for example a composite of AcMastId, VcTypeId and ITMastId.
    /// </summary>
    public class TradeItConfig
    {
        public string AcMastId { get; set; }
        public string VcTypeId { get; set; }
        public string ITMastId { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
    }

    /// <summary>
    /// ActionCode, Amount, RegAmount, PlanPriority and ProcessFlow are non-nullable, so they save
    /// as 0 when unset and cannot hold NULL. The other numbers are nullable. The row carries four
    /// account ids and a series id as separate strings.
    /// </summary>
    public class MemShipAcNoSetting
    {
        [Key]
        public string MemShipAcNoSettingId { get; set; }
        public string sdid { get; set; }
        public string ITMastId { get; set; }
        public short ActionCode { get; set; }
        public decimal Amount { get; set; }
        public decimal RegAmount { get; set; }
        public int? DD { get; set; }
        public int? MM { get; set; }
        public int? YY { get; set; }
        public int? PlanEndDD { get; set; }
        public int? PlanEndMM { get; set; }
        public short PlanPriority { get; set; }
        public short ProcessFlow { get; set; }
        public short? PfixType { get; set; }
        public string Remark { get; set; }
        public string NomastID { get; set; }
        public string AcmastID { get; set; }
        public string RegAcmastID { get; set; }
        public string RejectAcmastID { get; set; }
    }

    /// <summary>
    /// ITMastId is the id that TradeItConfig and MemShipAcNoSetting carry under the same name.
    /// SaleRate is nullable, so a missing rate reads as null, not 0.
    /// </summary>
    public class ItMast
    {
        [Key]
        public string ITMastId { get; set; }
        public string ItName { get; set; }
        public string SDID { get; set; }
        public decimal? SaleRate { get; set; }
        public short? isCons { get; set; }
        public int? Type { get; set; }
        public short? R { get; set; }
    }
}
