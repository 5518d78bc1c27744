/*
 * Maps a row of the dbo.FeeMast table, keyed by the Required string FeeMastID. Unlike ElementAc,
 * almost every number and date column here is nullable, so a missing database value stays null
 * instead of turning into 0 or DateTime.MinValue.
 */
using Base.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("FeeMast", Schema = "dbo")]
    public class FeeMast
    {
        [Key]
        [Required]
        public string FeeMastID { get; set; }
        public int? R { get; set; }
        public int? T { get; set; }
        public int? SlNo { get; set; }
        public string LocID { get; set; }
        public DateTime? EDt { get; set; }
        public string PhID { get; set; }
        public string MID { get; set; }
        public string UID { get; set; }
        public string UN { get; set; }
        public string UCID { get; set; }
        public string UC { get; set; }
        public string AID { get; set; }
        public string AP { get; set; }
        public DateTime? CDt { get; set; }
        public string TNo { get; set; }
        public string Name { get; set; }
        public string CourseMastId { get; set; }
        public string CoursePrdID { get; set; }
        /// <summary>
        /// TotFee is the only non-nullable number in this class, so an unset fee reads as 0 rather
        /// than null.
        /// </summary>
        public decimal TotFee { get; set; }
        public DateTime? StartDt { get; set; }
        public DateTime? LastDt { get; set; }
        public string Remark { get; set; }
        public int? isOldRecApply { get; set; }
        public string SDID { get; set; }
        public string FeeCatId { get; set; }

    }
}
