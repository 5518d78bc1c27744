/*
 * Maps the header row of a bill in dbo.BillMast, with numbering, dates, location, account and
 * voucher type ids, debit and credit totals, and audit fields. It also carries the related data of
 * the bill: a voucher collection plus single NarrationX, ItRef_F, BillPayMode and BillAdd objects.
 * BillPayMode and BillAdd refer back here through BillMastId and their own BillMast property.
 */
using Base.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("BillMast", Schema = "dbo")]
    public class BillMast : BaseViewModel
    {
        public string BillMastId { get; set; }

        public int? SlNo { get; set; }

        public string TNO { get; set; }
        public DateTime? Dt { get; set; }

        public DateTime? Tm { get; set; }
        /// <summary>
        /// BillNo is stored as its own string, next to the Pfix, Vcno and Sfix parts. Nothing here
        /// builds it from those parts.
        /// </summary>
        public string BillNo { get; set; }
        public string? Pfix { get; set; }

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

        /// <summary>
        /// TotDr and TotCr are stored separately, and the class does not check that they are equal.
        /// </summary>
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

        /// <summary>
        /// R, T and Shift are non-nullable shorts, so they default to 0, while EDT, CDT and
        /// DayBookDt stay null until set.
        /// </summary>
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
        public string? MandiMastId { get; set; }

        public string PhId { get; set; }
        public short? VoFormType { get; set; }

        public short? IsTranSkip { get; set; }
        public short Shift { get; set; }

        public string CID { get; set; }


        public string OID { get; set; }

        public DateTime? DayBookDt { get; set; }


        public DateTime? UCDT { get; set; }


        /// <summary>
        /// voucher is nullable, so code that iterates it must handle a bill with no collection
        /// attached.
        /// </summary>
        public ICollection<voucher>? voucher { get; set; }

        public NarrationX NarrationX { get; set; }
        public ItRef_F ItRef_F { get; set; }
        public BillPayMode BillPayMode { get; set; }
        public BillAdd BillAdd { get; set; }

    }
}
