/*
 * An entity mapped by data annotations to the dbo.SMSMast table that describes a message job. It
 * holds message text, subject and signature, SQL strings, scheduling values (start, stop, due and
 * last-run times, hours, minutes, weekdays) and channel flags for SMS, email, HTML, IVR and
 * Unicode. It also names an object and method with a parameter count and four parameter strings.
 * It has no behaviour of its own, so any scheduling or sending logic lives with whatever code
 * reads these rows.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    /// <summary>
    /// The Table attribute fixes the table name and schema, so renaming the class does not change
    /// the mapped table.
    /// </summary>
    [Table("SMSMast", Schema = "dbo")]
    public class SMSMast
    {
        /// <summary>
        /// [Key] makes SMSMastID the primary key, and [Required] makes validation reject a null
        /// value.
        /// </summary>
        [Key]
        [Required]
        public string SMSMastID { get; set; }
        /// <summary>
        /// R and T are nullable Int16 here, while TradeItConfig and UserConfigSub declare them as
        /// strings and voucher declares them as non-nullable Int16.
        /// </summary>
        public Int16? R { get; set; }
        public Int16? T { get; set; }
        public int? SlNo { get; set; }
        [Required]
        public string LocID { get; set; }
        /// <summary>
        /// EDt is a nullable DateTime yet marked [Required], so the property can hold null but
        /// validation fails when it does.
        /// </summary>
        [Required]
        public DateTime? EDt { get; set; }
        [Required]
        public string PhID { get; set; }
        [Required]
        public string MID { get; set; }
        public string OID { get; set; }
        public string UN { get; set; }
        public string UCID { get; set; }
        public string UC { get; set; }
        public string AID { get; set; }
        public string AP { get; set; }
        public DateTime? CDt { get; set; }
        public string SecID { get; set; }
        public string TNo { get; set; }
        public string TriggerModeID { get; set; }
        public string SQLString { get; set; }
        public string Message { get; set; }
        public string EventName { get; set; }
        public DateTime? DtTime { get; set; }
        /// <summary>
        /// Flags like this one are nullable Int16 rather than bool; nothing in this class limits
        /// them to 0 or 1.
        /// </summary>
        public Int16? isSchedule { get; set; }
        public DateTime? StopTime { get; set; }
        public DateTime? StartTime { get; set; }
        public int? Hours { get; set; }
        public int? Mins { get; set; }
        public Int16? WeekDays { get; set; }
        public string ScopeType { get; set; }
        public DateTime? LastExDt { get; set; }
        public DateTime? DueDt { get; set; }
        public int? DueMins { get; set; }
        public DateTime? InnerLEDt { get; set; }
        public string InnerLTNo { get; set; }
        public string Signature { get; set; }
        public string TRSqlString { get; set; }
        public string Subject { get; set; }
        public Int16? isSMS { get; set; }
        public Int16? isEmail { get; set; }
        public Int16? isHTML { get; set; }
        public int? Type { get; set; }
        public string ParentID { get; set; }
        public string FreqCode { get; set; }
        public Int16? isNotifySend { get; set; }
        public Int16? IsBusinessObj { get; set; }
        public string ObjectName { get; set; }
        public string MethodName { get; set; }
        /// <summary>
        /// ParaCount is stored separately from the four Parameter fields, and nothing here keeps
        /// the count in step with how many of them are filled.
        /// </summary>
        public Int16? ParaCount { get; set; }
        public string Parameter { get; set; }
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
        public string Parameter3 { get; set; }
        public Int16? AlertMode { get; set; }
        public Int16? IsIVR { get; set; }
        public Int16? IsUnicode { get; set; }
        public string uid { get; set; }
        public string SdId { get; set; }
        public string AppMessage { get; set; }
    }
}
