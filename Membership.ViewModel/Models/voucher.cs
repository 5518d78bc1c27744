/*
 * A voucher line model that inherits BaseViewModel. It carries date, voucher type, prefix,
 * account, sub-account and location identifiers, debit, credit and amount values, GST rates with
 * their amounts, an attached BillMast and a FilterList string. It has no behaviour of its own, so
 * totals, GST amounts and the links between ids are set by the callers that fill it.
 */
using Base.ViewModel;

namespace Membership.ViewModel.Models
{

    public class voucher : BaseViewModel
    {
        public string VoucherId { get; set; }
        public int SLNo { get; set; }
        public string BillMastId { get; set; }
        /// <summary>
        /// Dt and EDt are non-nullable DateTime, so an unset value reads as DateTime.MinValue
        /// rather than null, while Tm is nullable.
        /// </summary>
        public DateTime Dt { get; set; }
        public string VcTypeSubId { get; set; }
        public string VoTrTypeId { get; set; }
        public string PrefixId { get; set; }
        public string AcMastId { get; set; }
        public string AcHeadId { get; set; }
        public string AcSubId { get; set; }
        /// <summary>
        /// Dr, Cr and amt are plain decimals that default to 0; nothing in this class derives amt
        /// from Dr or Cr.
        /// </summary>
        public decimal Dr { get; set; }
        public decimal Cr { get; set; }
        public decimal amt { get; set; }
        /// <summary>
        /// Pt and the Pt-prefixed ints default to 0 when unset, so 0 cannot be told apart from a
        /// value that was never assigned.
        /// </summary>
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
        /// <summary>
        /// R and T are non-nullable Int16 here, unlike the nullable Int16 in SMSMast and the
        /// strings in TradeItConfig and UserConfigSub.
        /// </summary>
        public Int16 R { get; set; }
        public Int16 T { get; set; }
        public string BId { get; set; }
        public DateTime? Tm { get; set; }
        public int HasChild { get; set; }
        public string VcTypeId { get; set; }
        public DateTime EDt { get; set; }
        public string remark { get; set; }
        public Int16 flag { get; set; }
        public string MandiMastId { get; set; }
        public string phid { get; set; }
        public string CqLeafNo { get; set; }
        public string VoMastId { get; set; }
        public string CCTrId { get; set; }
        public string CCMastID { get; set; }
        public string Tno { get; set; }
        public int SplitFlag { get; set; }
        /// <summary>
        /// The GST rate and amount fields are nullable, so null (no value given) differs from a
        /// zero rate; CGSTAMT and SGSTAMT are not computed from the rates here.
        /// </summary>
        public decimal? CGST { get; set; }
        public decimal? SGST { get; set; }
        public decimal? CGSTAMT { get; set; }
        public decimal? SGSTAMT { get; set; }
        /// <summary>
        /// A reference to the related BillMast object, separate from the BillMastId string; it
        /// stays null until assigned.
        /// </summary>
        public BillMast BillMast { get; set; }
        public string FilterList { get; set; }
    }
}
