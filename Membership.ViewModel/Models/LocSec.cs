/*
 * Holds one LocSec record in a single flat class: names, door number, address lines, phone fields,
 * registration numbers such as TINNo, PANNo and GSTNo, report footer lines, year and day dates,
 * and string ids for state, zone, region, village and other records. No attribute marks a key or a
 * required field.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class LocSec
    {
        public string LocSecId { get; set; }
       
        public string name { get; set; }
      
        public string MailName { get; set; }
       
        public string BrPfix { get; set; }
       
        /// <summary>
        /// The year bounds are nullable, so an unset bound stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? YearStartDt { get; set; }
       
        public DateTime? YearEndDt { get; set; }
       
        public short R { get; set; }
       
        public short T { get; set; }
       
        /// <summary>
        /// IsLoc, IsCorpOff, IsSec and IsHO are shorts, not bools, so they can hold values other
        /// than 0 and 1 and read as 0 when unset. The other Is flags, and issman, follow the same
        /// pattern.
        /// </summary>
        public short IsLoc { get; set; }
       
        public short IsCorpOff { get; set; }
       
        public short IsSec { get; set; }
       
        public short IsHO { get; set; }
       
        public string MobileNo { get; set; }
       
        public string Email { get; set; }
       
        public string PhoneCode { get; set; }
       
        public string PhoneNo { get; set; }
       
        public string DoorNo { get; set; }
      
        public string add1 { get; set; }
      
        public string add2 { get; set; }
      
        public string add3 { get; set; }
       
        public string post { get; set; }
       
        public string pincode { get; set; }
       
        /// <summary>
        /// RptFoot1 to RptFoot6 are six separate strings, distinct from the five RptFinFoot lines
        /// further down.
        /// </summary>
        public string RptFoot1 { get; set; }
       
        public string RptFoot2 { get; set; }
       
        public string RptFoot3 { get; set; }
       
        public string RptFoot4 { get; set; }
       
        public string RptFoot5 { get; set; }
       
        public string RptFoot6 { get; set; }
        
        public string UID { get; set; }
       
        public string AP1 { get; set; }
        public string TINNo { get; set; }
        public int slno { get; set; }
        /// <summary>
        /// EDT and CDT are non-nullable DateTime and slno is a non-nullable int, so unset values
        /// read as DateTime.MinValue and 0.
        /// </summary>
        public DateTime EDT { get; set; }
        public DateTime CDT { get; set; }
        public string TNO { get; set; }
       
        public string FaxNo { get; set; }
      
        public string BID { get; set; }
        public string CSTNo { get; set; }
       
        /// <summary>
        /// BookBeginDT is non-nullable too, unlike DayBeginDt, DayEndDt and LastEdt.
        /// </summary>
        public DateTime BookBeginDT { get; set; }
        public string mid { get; set; }
        public string LocId { get; set; }
        public string UN { get; set; }
        public string UC { get; set; }
        public string AP { get; set; }
        public string UCId { get; set; }
        public string AID { get; set; }
       
        public string StateId { get; set; }
      
        public string ZonalId { get; set; }
      
        public string RegionID { get; set; }
      
        public string LocKindID { get; set; }
        public string ShortName { get; set; }
        public string PhId { get; set; }
      
        public string OrgBrMastId { get; set; }
      
        public DateTime? DayEndDt { get; set; }
      
        public string VillageId { get; set; }
       
        /// <summary>
        /// WorkingHrs is free text and WeeklyHoliday is an int, and this class limits neither to
        /// any range.
        /// </summary>
        public string WorkingHrs { get; set; }
       
        public int WeeklyHoliday { get; set; }
       
        public string AcActId { get; set; }
      
        public string RptFinFoot1 { get; set; }
      
        public string RptFinFoot2 { get; set; }
      
        public string RptFinFoot3 { get; set; }
      
        public string RptFinFoot4 { get; set; }
      
        public string RptFinFoot5 { get; set; }
      
        public DateTime? DayBeginDt { get; set; }
        public short issman { get; set; }
      
        public string KSTNO { get; set; }
      
        public string OtherNo { get; set; }
        public short IsExtention { get; set; }
      
        /// <summary>
        /// extUnderLocId is a plain id string with no object reference beside it.
        /// </summary>
        public string extUnderLocId { get; set; }
      
        public string ChkSumID { get; set; }
      
        public string Juri { get; set; }
      
        public short IsOnline { get; set; }
       
        public DateTime? LastEdt { get; set; }
        public short IsCore { get; set; }
      
        public string PANNo { get; set; }
       
        public string TANNo { get; set; }
       
        public string GSTNo { get; set; }
       
        public string OID { get; set; }
      
        public string PipeProductID { get; set; }
        public short IsAllLoc { get; set; }
        public short IsAllSec { get; set; }
      
        public string SDID { get; set; }
        /// <summary>
        /// SDSLNO is a non-nullable int that reads as 0 when unset, kept next to the SDID string.
        /// </summary>
        public int SDSLNO { get; set; }
    }
}
