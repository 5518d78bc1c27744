/*
 * Maps the lookup and settings tables: AllMast and Alldbmast rows, PLCodeMast codes, UserConfigSub
 * values, LocSec, areas, pin codes, the placemast tree and the SMSMast rows with their SMSLoc
 * links. Rows point at one another only through string ids such as AllParentId, PlaceParentId and
 * SMSLoc.SMSMastId. With no navigation properties, any tree here is walked by repeated lookups or
 * self-joins.
 */
using System.ComponentModel.DataAnnotations;

// Master rows: codes, settings, places, notifications. Table = class name, column = property name.
// placemast holds every place; type 1 country, 2 state, 3 district, 4 taluk, 5 village (PlaceMastService
// adds villages with type 5), which the place views in Views.cs show.
namespace Database.Core.Domain
{
    /// <summary>
    /// AllParentId and AllLinkID hold other ids as plain strings, so nothing in the entity checks
    /// that they exist.
    /// </summary>
    public class AllMast
    {
        [Key]
        public string AllMastId { get; set; }
        public string EntityId { get; set; }
        public int? type { get; set; }
        public string Name { get; set; }
        public string NoMastId { get; set; }
        public string AllParentId { get; set; }
        public string AllLinkID { get; set; }
        public string RefNo { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
    }

    public class PLCodeMast
    {
        [Key]
        public string PLCodeMastId { get; set; }
        public string PLEntityId { get; set; }
        public int? type { get; set; }
        public string StrCode { get; set; }
        public string PLCodeName { get; set; }
        public short? R { get; set; }
    }

    /// <summary>
    /// Every setting's value, whatever its kind, is text in AnyValue, found by ConfigCode and SDID;
    /// a reader has to convert it.
    /// </summary>
    public class UserConfigSub
    {
        [Key]
        public string ConfigSubID { get; set; }
        public string ConfigMastId { get; set; }
        public string ConfigCode { get; set; }
        public string AnyValue { get; set; }
        public string SDID { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
    }

    public class LocSec
    {
        [Key]
        public string LocSecId { get; set; }
        public string name { get; set; }
        public string BrPfix { get; set; }
        public string SDID { get; set; }
    }

    public class AreaMast
    {
        [Key]
        public string AreaMastId { get; set; }
        public string DistrictId { get; set; }
        public string TalukId { get; set; }
        public string Name { get; set; }
        public string CodeNo { get; set; }
        public short? R { get; set; }
    }

    /// <summary>
    /// PinCode is a string, so leading zeros survive; it is not bound to DistrictID by any
    /// navigation.
    /// </summary>
    public class PinMast
    {
        [Key]
        public string PinMastID { get; set; }
        public string DistrictID { get; set; }
        public string Post { get; set; }
        public string PinCode { get; set; }
    }

    /// <summary>
    /// The tree exists only through PlaceParentId. Getting from a village to its country means one
    /// lookup per level, up the type numbers listed above, and each hop can fail if a parent id is
    /// missing.
    /// </summary>
    public class placemast
    {
        [Key]
        public string PlaceMastId { get; set; }
        public string PlaceParentId { get; set; }
        public string PlaceName { get; set; }
        public int? type { get; set; }
        public int? SlNo { get; set; }
        public short? T { get; set; }
        public short? R { get; set; }
        public string BId { get; set; }
        public string TNo { get; set; }
        public DateTime? EDt { get; set; }
        public DateTime? CDt { get; set; }
        public string mid { get; set; }
        public string LocId { get; set; }
        public string phid { get; set; }
        public string PlaceNameK { get; set; }
        public string Code { get; set; }
        public string SdId { get; set; }
        public string UC { get; set; }
        public string UCId { get; set; }
        public string UId { get; set; }
        public string UN { get; set; }
        public string OID { get; set; }
        public string AP { get; set; }
        public string AId { get; set; }
    }

    /// <summary>
    /// Message, AppMessage, Subject and Parameter through Parameter3 are all free text. Every flag
    /// and date here is nullable.
    /// </summary>
    public class SMSMast
    {
        [Key]
        public string SMSMastID { get; set; }
        public string TriggerModeID { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? Type { get; set; }
        public short? IsIVR { get; set; }
        public string ParentID { get; set; }
        public short? isSchedule { get; set; }
        public short? IsBusinessObj { get; set; }
        public string Message { get; set; }
        public string MethodName { get; set; }
        public short? isSMS { get; set; }
        public string AppMessage { get; set; }
        public short? AlertMode { get; set; }
        public string EventName { get; set; }
        public DateTime? DueDt { get; set; }
        public string SdId { get; set; }
        public string Subject { get; set; }
        public short? isNotifySend { get; set; }
        public string Signature { get; set; }
        public string SecID { get; set; }
        public string Parameter { get; set; }
        public string Parameter1 { get; set; }
        public string Parameter2 { get; set; }
        public string Parameter3 { get; set; }
        public DateTime? LastExDt { get; set; }
    }

    /// <summary>
    /// Unlike the other masters, most value columns are non-nullable: slno, type, isallow, r, t,
    /// edt, cdt and printorder. They save their defaults when unset and cannot read NULL. numvalue,
    /// charvalue and dtvalue are separate nullable value columns beside the text anyvalue.
    /// </summary>
    public class Alldbmast
    {
        [Key]
        public string id { get; set; }
        public int slno { get; set; }
        public string name { get; set; }
        public int type { get; set; }
        public string valuetype { get; set; }
        public short isallow { get; set; }
        public string anyvalue { get; set; }
        public string allsuperid { get; set; }
        public string entityid { get; set; }
        public string allparentid { get; set; }
        public string oid { get; set; }
        public string ucid { get; set; }
        public short r { get; set; }
        public short t { get; set; }
        public string tno { get; set; }
        public string un { get; set; }
        public string ap { get; set; }
        public string uc { get; set; }
        public string aid { get; set; }
        public DateTime edt { get; set; }
        public DateTime cdt { get; set; }
        public string mid { get; set; }
        public string locid { get; set; }
        public string phid { get; set; }
        public string allactid { get; set; }
        public string alllinkid { get; set; }
        public string allgrpcode { get; set; }
        public string remarks { get; set; }
        public string pname { get; set; }
        public decimal printorder { get; set; }
        public string sdid { get; set; }
        public string refno { get; set; }
        public decimal? numvalue { get; set; }
        public string charvalue { get; set; }
        public DateTime? dtvalue { get; set; }
    }

    /// <summary>
    /// Pairs an SMSMastId with an SDID under its own key, so the same pair can appear in more than
    /// one row.
    /// </summary>
    public class SMSLoc
    {
        [Key]
        public string SMSLocId { get; set; }
        public string SMSMastId { get; set; }
        public string SDID { get; set; }
    }
}
