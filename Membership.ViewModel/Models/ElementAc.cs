/*
 * Maps a row of the dbo.ElementAc table through data-annotation attributes, keyed by the Required
 * string ElementAcID. Most columns are plain strings. R, T, SlNo and Pt are value types that read
 * as 0 when unset, and LocID, Edt, PhID and MID are also marked Required.
 */
using Base.ViewModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("ElementAc", Schema = "dbo")]
    public class ElementAc
    {
        [Key]
        [Required]
        public string ElementAcID { get; set; }
        public string ElementID { get; set; }
        public string AcActID { get; set; }
        public string AcSuperID { get; set; }
        public string AcMastID { get; set; }
        public string VoAcmastID { get; set; }
        public short R { get; set; }
        public short T { get; set; }
        public string BID { get; set; }
        public int SlNo { get; set; }
        [Required]
        public string LocID { get; set; }
        /// <summary>
        /// Edt is a non-nullable DateTime, so an unset value is DateTime.MinValue, not null.
        /// </summary>
        [Required]
        public DateTime Edt { get; set; }
        [Required]
        public string PhID { get; set; }
        public string Tno { get; set; }
        public string UN { get; set; }
        public string UC { get; set; }
        public string AP { get; set; }
        [Required]
        public string MID { get; set; }
        public string ucid { get; set; }
        public string UID { get; set; }
        public int Pt { get; set; }
        public string OID { get; set; }
            
    }
}
