/*
 * Maps a row of dbo.AcPromote. The row ties an account (AcMastId) to course, course period, fee,
 * division, roll number and admission fields. AcPromoteID is the required key, and every date and
 * number is nullable.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("AcPromote", Schema = "dbo")]
    public class AcPromote
    {
        [Key]
        [Required]
        public string AcPromoteID { get; set; }


        public short? R { get; set; }

        public short? T { get; set; }

        public int? SlNo { get; set; }

        public string LocID { get; set; }

        public DateTime? EDt { get; set; }

        public string PhID { get; set; }

        public string TNo { get; set; }

        public string AcMastId { get; set; }

        public string MandiMastID { get; set; }

        public string CourseMastID { get; set; }


        public string CoursePrdID { get; set; }

        public string FeeMastId { get; set; }

        public string DivId { get; set; }

        /// <summary>
        /// RollNo is a short, so it holds values from -32768 to 32767. Its text part is kept apart
        /// in RollSfix.
        /// </summary>
        public short? RollNo { get; set; }

        public string RollSfix { get; set; }

        public string VctypeID { get; set; }
        public string AdmitNo { get; set; }

        public DateTime? AdmitDt { get; set; }
        public string RefNo { get; set; }

        public string FeeCatId { get; set; }

        /// <summary>
        /// StartDt and LastDt are both optional, and nothing here checks that one comes before the
        /// other.
        /// </summary>
        public DateTime? StartDt { get; set; }

        public DateTime? LastDt { get; set; }

    }
}
