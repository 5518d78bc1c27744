/*
 * Member list row built on EntryResponse. It holds personal and contact fields, village and area
 * ids, plan, account and occupation details, AMC dates and prefix data. Every property is a string
 * or a nullable value, so a row can be filled from a partial record without any field being forced
 * to a default such as 0.
 */
using Base.ViewModel;
using Base.ViewModel.Entry;
using System;

namespace Membership.ViewModel.Models
{
    public class MemListGrid : EntryResponse
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Valaya { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// R and T are nullable shorts here, unlike the non-nullable ones in LocSec and
        /// FentetorUserGrid.
        /// </summary>
        public short? R { get; set; }
        public short? T { get; set; }
        public DateTime? EDt { get; set; }
        public DateTime? CDt { get; set; }
        public string AadharIdNo { get; set; }
        public string Post { get; set; }
        public string PinCode { get; set; }
        /// <summary>
        /// Amount is a string, not a decimal, so any total must parse each value first.
        /// </summary>
        public string Amount { get; set; }
        public string Prelation { get; set; }
        public string Sex { get; set; }
        public string VillageId { get; set; }
        public string Pname { get; set; }
        public string BillMastId { get; set; }
        public string PartyMastId { get; set; }
        public string ItMastId { get; set; }
        public string Villagename { get; set; }
        public string PLCodeName { get; set; }
        public string Accountk { get; set; }
        public string Account { get; set; }
        /// <summary>
        /// Vcno is a string here, while MemberShipView holds vcno as a nullable int, so copying
        /// between them needs a conversion.
        /// </summary>
        public string Vcno { get; set; }       
        public string MemberPlan { get; set; }
        public string OccupationName { get; set; }
        public string AcMastId { get; set; }
        public string AcParentid { get; set; }
        public string PlanStatus { get; set; }
        public string PayMode { get; set; }
        public string Mutt { get; set; }
        public string Gotra { get; set; }
        public string Kulanama { get; set; }
        public string Pfix { get; set; }
        public string AreaId { get; set; }
        public DateTime? AmcStartDt { get; set; }
        public DateTime? AmcEndDt { get; set; }
        public string ValayaPfix { get; set; }
        public string TradeCode { get; set; }
        /// <summary>
        /// PfixType is a nullable short, the same type as MemberShipView.PfixType.
        /// </summary>
        public short? PfixType { get; set; }
        public string PlanDetails { get; set; }
        public string AccountNo { get; set; }
        public string AccNames { get; set; }
        public string Background { get; set; }


    }
}
