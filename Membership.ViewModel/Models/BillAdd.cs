/*
 * Holds the address, party and summary block of one bill, tied by BillMastId and a BillMast
 * reference. BillMast in turn has its own BillAdd property, so the two objects point at each
 * other, and any code that walks both references must stop at the cycle. The block stores the
 * party and delivery addresses, transport and order references, and item and quantity totals. It
 * also stores money totals, tax numbers, invoice acknowledgement fields and bank details. Every
 * value is stored as given: nothing in the class derives or checks one field from another.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class BillAdd : BaseViewModel
    {
        public string BillAddId { get; set; }
        public int? SlNo { get; set; }
        public string BillMastId { get; set; }
        public string AcmastId { get; set; }
        public string? AcheadId { get; set; }
        public string? AcSubId { get; set; }
        public string? PartyBillNo { get; set; }
        public DateTime? PartyDt { get; set; }
        public string? Name { get; set; }
        public string? Add1 { get; set; }
        public string? Add2 { get; set; }
        public string? Add3 { get; set; }
        public string? post { get; set; }
        public string? PinCode { get; set; }
        public string? PhoneCode { get; set; }
        public string? PhoneNo { get; set; }
        public string? CarrierId { get; set; }
        /// <summary>
        /// Totamt, TotTax, Totterm, Roundoff, Totadj, Totnetamt, Totsmanamt, TotDiscount and
        /// GrossTot are independent nullable decimals. A net total is not recomputed when its parts
        /// change, so any code that edits one must keep the others consistent itself.
        /// </summary>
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
        public string? BID { get; set; }
        public decimal? GrossTot { get; set; }
        public string? PricelistId { get; set; }
        public string? LocId { get; set; }
        public string? Term { get; set; }
        public string? VehicleNo { get; set; }
        public string? LRNo { get; set; }
        public DateTime? LRDt { get; set; }
        public string? OrderNo { get; set; }
        public DateTime? OrderDt { get; set; }
        public string? DlnoteNo { get; set; }
        public DateTime? DlnoteDt { get; set; }
        /// <summary>
        /// The item and quantity totals are decimals, not integers, so fractional quantities can be
        /// kept.
        /// </summary>
        public decimal? TotItem { get; set; }
        public decimal? TotQty { get; set; }
        public decimal? TotTQty { get; set; }
        public decimal? TotMQty { get; set; }
        public DateTime? EDT { get; set; }
        public string? Remark { get; set; }
        public string? MandiMastId { get; set; }
        public decimal? CrDay { get; set; }
        public string? TinNo { get; set; }
        /// <summary>
        /// deliName and deliAdd1 to deliAdd3 hold delivery text directly. DeliPartyMastID and
        /// DispPartyMastID below hold ids instead, and the class does not link the two forms.
        /// </summary>
        public string? deliName { get; set; }
        public string? deliAdd1 { get; set; }
        public string? deliAdd2 { get; set; }
        public string? deliAdd3 { get; set; }
        public string? phid { get; set; }
        /// <summary>
        /// StockAge is the only non-nullable number in this class, so an omitted value reads as 0.
        /// </summary>
        public int StockAge { get; set; }
        public decimal? Pkgs { get; set; }
        public decimal? ActualWT { get; set; }
        public string? Tno { get; set; }
        public string? CSTNo { get; set; }
        public string? VatClassHeadId { get; set; }
        public short? IsStockBook { get; set; }
        public string? StockBookId { get; set; }
        public string? ToSecId { get; set; }
        public string? TrBillMastId { get; set; }
        public string? GSTNo { get; set; }
        public decimal? distance { get; set; }
        /// <summary>
        /// IRN and AckNo are declared without the nullable marker, unlike QRCode and EWBNo next to
        /// them.
        /// </summary>
        public string IRN { get; set; }
        public string AckNo { get; set; }
        public DateTime? AckDT { get; set; }
        public string? QRCode { get; set; }
        public string? EWBNo { get; set; }
        public string? DeliPartyMastID { get; set; }
        public string? DispPartyMastID { get; set; }
        public string? OrgMastID { get; set; }
        public string? OrgBrMastId { get; set; }
        public string? OrgAcNo { get; set; }
        public string? IFSCCode { get; set; }


        /// <summary>
        /// This back-reference pairs with BillMast.BillAdd.
        /// </summary>
        public BillMast BillMast { get; set; }

    }
}
