/*
 * Maps a bill and the rows EF Core can load with it. BillMast has reference navigations to
 * BillAdd, ItRef_F, BillPayMode and NarrationX, plus a collection of voucher rows, and each of
 * these stores the BillMastId that ties it back. Include on BillMast brings them in with the bill,
 * and adding a BillMast whose navigations are set lets one SaveChanges insert the whole graph.
 * OrderMast has no navigation to or from BillMast. Every key is a string that the caller supplies.
 */
using System.ComponentModel.DataAnnotations;

// A bill (receipt) and its one-to-one rows (BillAdd, ItRef_F, BillPayMode, NarrationX) and vouchers,
// all keyed to BillMastId; and the payment order (OrderMast). Table = class name, column = property name.
namespace Database.Core.Domain
{
    /// <summary>
    /// R, T and Shift are non-nullable shorts: left unset they save as 0, and a NULL in those
    /// columns fails when the row is read. TotDr and TotCr are nullable, so a bill read without
    /// totals gives null rather than 0.
    /// </summary>
    public class BillMast
    {
        /// <summary>
        /// String key with no value generation by convention, so it must be set before Add.
        /// Tracking two BillMast objects with the same id in one context throws.
        /// </summary>
        [Key]
        public string BillMastId { get; set; }
        public string phid { get; set; }
        public string SdId { get; set; }
        public int? SlNo { get; set; }
        public string TNO { get; set; }
        public DateTime? Dt { get; set; }
        public DateTime? Tm { get; set; }
        public string BillNo { get; set; }
        public string Pfix { get; set; }
        public int? Vcno { get; set; }
        public string Sfix { get; set; }
        public string RefNo { get; set; }
        public string NoMastId { get; set; }
        public string LocId { get; set; }
        public string SecId { get; set; }
        public string AcmastId { get; set; }
        public string VcTypeId { get; set; }
        public string VcTypeSubId { get; set; }
        public string VoTrTypeId { get; set; }
        public decimal? TotDr { get; set; }
        public decimal? TotCr { get; set; }
        public string AcSubId { get; set; }
        public string AcHeadId { get; set; }
        public string DescAcMastId { get; set; }
        public string DescAcSubId { get; set; }
        public int? Hide { get; set; }
        public string FactTableId { get; set; }
        public string UID { get; set; }
        public string UCID { get; set; }
        public short R { get; set; }
        public short T { get; set; }
        public string BID { get; set; }
        public string UN { get; set; }
        public string AP { get; set; }
        public string UC { get; set; }
        public string AID { get; set; }
        public DateTime? EDT { get; set; }
        public int? ShrinkType { get; set; }
        public DateTime? CDT { get; set; }
        public string mid { get; set; }
        public short? NoEntryType { get; set; }
        public string MandiMastId { get; set; }
        public short? VoFormType { get; set; }
        public short? IsTranSkip { get; set; }
        public short Shift { get; set; }
        public string CID { get; set; }
        public string OID { get; set; }
        public DateTime? DayBookDt { get; set; }
        public DateTime? UCDT { get; set; }
        /// <summary>
        /// Each reference navigation stays null until it is set or loaded with Include; a bill that
        /// has no such row also leaves it null, so readers must check before dereferencing.
        /// </summary>
        public BillAdd BillAdd { get; set; }
        public ItRef_F ItRef_F { get; set; }
        public BillPayMode BillPayMode { get; set; }
        public NarrationX NarrationX { get; set; }
        /// <summary>
        /// Starts as an empty list, so code can add vouchers to a new bill straight away. When EF
        /// Core loads the vouchers, it adds them to this same collection instead of replacing it.
        /// </summary>
        public ICollection<voucher> voucher { get; set; } = new List<voucher>();
    }

    /// <summary>
    /// Among its value-type properties only StockAge is non-nullable, so it saves as 0 when unset;
    /// all the amount totals are nullable decimals.
    /// </summary>
    public class BillAdd
    {
        [Key]
        public string BillAddId { get; set; }
        public int? SlNo { get; set; }
        /// <summary>
        /// Carries the parent bill's id; EF Core keeps it in step with BillMast.BillAdd when both
        /// are tracked.
        /// </summary>
        public string BillMastId { get; set; }
        public string AcmastId { get; set; }
        public string AcheadId { get; set; }
        public string AcSubId { get; set; }
        public string PartyBillNo { get; set; }
        public DateTime? PartyDt { get; set; }
        public string Name { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Add3 { get; set; }
        public string post { get; set; }
        public string PinCode { get; set; }
        public string PhoneCode { get; set; }
        public string PhoneNo { get; set; }
        public string CarrierId { get; set; }
        public decimal? Totamt { get; set; }
        public decimal? TotTax { get; set; }
        public decimal? Totterm { get; set; }
        public decimal? Roundoff { get; set; }
        public decimal? Totadj { get; set; }
        public decimal? Totnetamt { get; set; }
        public decimal? Totsmanamt { get; set; }
        public decimal? TotDiscount { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public string BID { get; set; }
        public decimal? GrossTot { get; set; }
        public string PricelistId { get; set; }
        public string LocId { get; set; }
        public string Term { get; set; }
        public string VehicleNo { get; set; }
        public string LRNo { get; set; }
        public DateTime? LRDt { get; set; }
        public string OrderNo { get; set; }
        public DateTime? OrderDt { get; set; }
        public string DlnoteNo { get; set; }
        public DateTime? DlnoteDt { get; set; }
        public decimal? TotItem { get; set; }
        public decimal? TotQty { get; set; }
        public decimal? TotTQty { get; set; }
        public decimal? TotMQty { get; set; }
        public DateTime? EDT { get; set; }
        public string Remark { get; set; }
        public string MandiMastId { get; set; }
        public decimal? CrDay { get; set; }
        public string TinNo { get; set; }
        public string deliName { get; set; }
        public string deliAdd1 { get; set; }
        public string deliAdd2 { get; set; }
        public string deliAdd3 { get; set; }
        public string phid { get; set; }
        public int StockAge { get; set; }
        public decimal? Pkgs { get; set; }
        public decimal? ActualWT { get; set; }
        public string Tno { get; set; }
        public string CSTNo { get; set; }
        public string VatClassHeadId { get; set; }
        public short? IsStockBook { get; set; }
        public string StockBookId { get; set; }
        public string ToSecId { get; set; }
        public string TrBillMastId { get; set; }
        public string GSTNo { get; set; }
        public decimal? distance { get; set; }
        public string IRN { get; set; }
        public string AckNo { get; set; }
        public DateTime? AckDT { get; set; }
        public string QRCode { get; set; }
        public string EWBNo { get; set; }
        public string DeliPartyMastID { get; set; }
        public string DispPartyMastID { get; set; }
        public string OrgMastID { get; set; }
        public string OrgBrMastId { get; set; }
        public string OrgAcNo { get; set; }
        public string IFSCCode { get; set; }
        public string MobileNo1 { get; set; }
        public string AdharNo { get; set; }
    }

    /// <summary>
    /// Amount is the only non-nullable value-type property; the rates, taxes and the Basic
    /// quantities are nullable decimals.
    /// </summary>
    public class ItRef_F
    {
        [Key]
        public string ItRef_FID { get; set; }
        public string phid { get; set; }
        public decimal? DisRate { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? SlNo { get; set; }
        public string LocID { get; set; }
        public DateTime? EDt { get; set; }
        public string TNo { get; set; }
        public string GoodsMastId { get; set; }
        public string TradeCode { get; set; }
        public string ITMastId { get; set; }
        /// <summary>
        /// EntryQty, EntryTQty and EntryMQty are strings, so a query cannot sum or compare them as
        /// numbers without converting them.
        /// </summary>
        public string EntryQty { get; set; }
        public string UnitId { get; set; }
        public decimal? Rate { get; set; }
        public string RatePer { get; set; }
        /// <summary>
        /// Non-nullable, so a line saved without an amount stores 0.
        /// </summary>
        public decimal Amount { get; set; }
        public string StockBookId { get; set; }
        public string Remark { get; set; }
        public DateTime? Dt { get; set; }
        public string ItRefMastId { get; set; }
        public string TunitId { get; set; }
        public string RackId { get; set; }
        public decimal? Discount { get; set; }
        public decimal? TaxRate { get; set; }
        public decimal? Tax { get; set; }
        public string BillMastId { get; set; }
        public string EntryRefId { get; set; }
        public decimal? EntryAmount { get; set; }
        public string EntryTQty { get; set; }
        public string EntryMQty { get; set; }
        public decimal? BasicQty { get; set; }
        public decimal? BasicMQty { get; set; }
        public decimal? BasicTQty { get; set; }
        public string ItAcmastId { get; set; }
        public string ItAcSubId { get; set; }
        public string VatClassId { get; set; }
        public decimal? SRate { get; set; }
        public decimal? SAmount { get; set; }
        public string NewRackId { get; set; }
        public decimal? SDRate { get; set; }
        public decimal? SDAmount { get; set; }
        public decimal? EDRate { get; set; }
        public decimal? EDAmount { get; set; }
        public decimal? CESSRate { get; set; }
        public decimal? CESSAmt { get; set; }
        public decimal? OtherAmt { get; set; }
        public decimal? StdRate { get; set; }
        public decimal? CGST { get; set; }
        public decimal? SGST { get; set; }
        public decimal? SGSTAMT { get; set; }
        public decimal? CGSTAMT { get; set; }
        public decimal? DRC { get; set; }
        public string extOrderItemId { get; set; }
        public DateTime? AmcStartDt { get; set; }
        public DateTime? AmcEndDt { get; set; }
    }

    /// <summary>
    /// Each payment row links back through BillMastId and names its account with AcMastId, AcSubId
    /// and AcHeadId. Amount is nullable.
    /// </summary>
    public class BillPayMode
    {
        [Key]
        public string BillPayModeID { get; set; }
        public string phid { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? SlNo { get; set; }
        public string LocID { get; set; }
        public DateTime? EDt { get; set; }
        public string TNo { get; set; }
        public string BillMastId { get; set; }
        public string AcMastId { get; set; }
        public string AcSubId { get; set; }
        public string AcHeadId { get; set; }
        public string PayCode { get; set; }
        public string ServTrmastID { get; set; }
        public decimal? Amount { get; set; }
    }

    /// <summary>
    /// Narration and NarrationK are separate text columns tied to the bill by BillMastId.
    /// </summary>
    public class NarrationX
    {
        [Key]
        public string NarrationId { get; set; }
        public string BillMastId { get; set; }
        public string Narration { get; set; }
        public string NarrationK { get; set; }
        public int? SlNo { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public string BID { get; set; }
        public string LocId { get; set; }
        public DateTime? EDT { get; set; }
        public string MandiMastId { get; set; }
        public string phid { get; set; }
        public string Tno { get; set; }
    }

    /// <summary>
    /// Most value-type columns here are non-nullable: SLNo, Dt, Dr, Cr, amt, the Pt fields,
    /// HasChild, R, T, EDt, flag and SplitFlag. Each one saves its type's default when unset and
    /// cannot read a NULL. CGST, SGST and their amounts are the nullable exceptions.
    /// </summary>
    public class voucher
    {
        [Key]
        public string VoucherId { get; set; }
        public int SLNo { get; set; }
        public string BillMastId { get; set; }
        /// <summary>
        /// Dt and EDt are non-nullable DateTime, so a voucher added without them saves
        /// DateTime.MinValue.
        /// </summary>
        public DateTime Dt { get; set; }
        public string VcTypeSubId { get; set; }
        public string VoTrTypeId { get; set; }
        public string PrefixId { get; set; }
        public string AcMastId { get; set; }
        public string AcHeadId { get; set; }
        public string AcSubId { get; set; }
        /// <summary>
        /// Dr, Cr and amt are separate decimals that default to 0, and nothing in the entity keeps
        /// them consistent with each other.
        /// </summary>
        public decimal Dr { get; set; }
        public decimal Cr { get; set; }
        public decimal amt { get; set; }
        public int Pt { get; set; }
        public int PtAccount { get; set; }
        public int PtDrCr { get; set; }
        public int PtPreFix { get; set; }
        public int PtSubAc { get; set; }
        public string DescAcMastId { get; set; }
        public string descAcSubId { get; set; }
        public string LocId { get; set; }
        public string SecId { get; set; }
        public string VatClassId { get; set; }
        public short R { get; set; }
        public short T { get; set; }
        public string BId { get; set; }
        public DateTime? Tm { get; set; }
        public int HasChild { get; set; }
        public string VcTypeId { get; set; }
        public DateTime EDt { get; set; }
        public string remark { get; set; }
        public short flag { get; set; }
        public string MandiMastId { get; set; }
        public string phid { get; set; }
        public string CqLeafNo { get; set; }
        public string VoMastId { get; set; }
        public string CCTrId { get; set; }
        public string CCMastID { get; set; }
        public string Tno { get; set; }
        public int SplitFlag { get; set; }
        public decimal? CGST { get; set; }
        public decimal? SGST { get; set; }
        public decimal? CGSTAMT { get; set; }
        public decimal? SGSTAMT { get; set; }
        public string FilterList { get; set; }
    }

    /// <summary>
    /// Stands apart from BillMast: nothing here holds a BillMastId, and it is reached through its
    /// own string key. PaymentId and PaySign are plain text columns.
    /// </summary>
    public class OrderMast
    {
        [Key]
        public string OrderMastId { get; set; }
        public string PartymastId { get; set; }
        public string AcmastId { get; set; }
        public string AcHeadId { get; set; }
        public string AcSubId { get; set; }
        public DateTime? Dt { get; set; }
        public string VcTypeId { get; set; }
        public string VcTypeSubId { get; set; }
        public string NoMastId { get; set; }
        public string BillNo { get; set; }
        public string Pfix { get; set; }
        public int? Vcno { get; set; }
        public string Sfix { get; set; }
        public decimal? TotAmount { get; set; }
        public string LocId { get; set; }
        public string phid { get; set; }
        public string SecId { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public string BId { get; set; }
        public DateTime? EDt { get; set; }
        public DateTime? CDt { get; set; }
        public string mid { get; set; }
        public string remark { get; set; }
        public short? NoEntryType { get; set; }
        public string Extcode { get; set; }
        public string OrderSourceId { get; set; }
        public string ShipAcid { get; set; }
        public string ShipSubId { get; set; }
        public string DeliAddMastid { get; set; }
        public string RefAcMastId { get; set; }
        public string RefAcSubId { get; set; }
        public string UC { get; set; }
        public string UCId { get; set; }
        public string UID { get; set; }
        public string UN { get; set; }
        public string OID { get; set; }
        public string AP { get; set; }
        public string AId { get; set; }
        public string PartyBillNo { get; set; }
        public string SdId { get; set; }
        public string TNO { get; set; }
        public int? SlNo { get; set; }
        public string PaymentId { get; set; }
        public string PaySign { get; set; }
        /// <summary>
        /// OrderStatus, DeliStatus and PaymentStatus are nullable shorts, so a new order reads null
        /// in each until a value is written.
        /// </summary>
        public short? OrderStatus { get; set; }
        public short? DeliStatus { get; set; }
        public short? PaymentStatus { get; set; }
        public decimal? PayFee { get; set; }
        /// <summary>
        /// The four verify and approve timestamps are nullable, so each stays null until the step
        /// that sets it writes a value.
        /// </summary>
        public DateTime? VerifiedOn { get; set; }
        public DateTime? ApprovedOn { get; set; }
        public DateTime? VerifyRejectedOn { get; set; }
        public DateTime? ApproveRejectedOn { get; set; }
        public string VerifyDescription { get; set; }
        public string ItemName { get; set; }
    }
}
