/*
 * Line record that points by id to an item, goods, units, a rack and a stock book. It holds the
 * entered and base quantities, rates, and the discount, tax, duty, cess and GST figures for that
 * line. It refers to a bill both through the BillMastId string and through a BillMast object, and
 * it has optional AMC start and end dates.
 */
using Base.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class ItRef_F
    {
        public string ItRef_FID { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? SlNo { get; set; }
        public string LocID { get; set; }
        public DateTime? EDt { get; set; }
        public string PhID { get; set; }
        public string TNo { get; set; }
        public string GoodsMastId { get; set; }
        public string TradeCode { get; set; }
        public string ITMastId { get; set; }
        /// <summary>
        /// EntryQty, EntryTQty and EntryMQty are strings, while BasicQty, BasicMQty and BasicTQty
        /// are nullable decimals, so entered quantities must be parsed before any arithmetic.
        /// </summary>
        public string EntryQty { get; set; }
        public string UnitId { get; set; }
        public decimal? Rate { get; set; }
        public string RatePer { get; set; }
        /// <summary>
        /// Amount is the only non-nullable decimal in this class, so it reads as 0 when unset,
        /// while every other money or rate field stays null.
        /// </summary>
        public decimal Amount { get; set; }
        public string StockBookId { get; set; }
        public string Remark { get; set; }
        public DateTime? Dt { get; set; }
        public string ItRefMastId { get; set; }
        public string TunitId { get; set; }
        public string RackId { get; set; }
        /// <summary>
        /// decimal ?DisRate is the same type as decimal? DisRate; the spacing changes nothing.
        /// </summary>
        public decimal ?DisRate { get; set; }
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
        /// <summary>
        /// BillMast and BillMastId are separate properties, so setting one does not update the
        /// other.
        /// </summary>
        public BillMast BillMast { get; set; }

    }
}
