/*
 * Membership view row: the member's name, open and AMC dates, account and trade codes, MemNO and
 * prefixes, photo bytes, payment and party ids, contact and address names, Aadhar number, account
 * ids and a plan priority. Most values are nullable or strings, so unset fields stay null.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class MemberShipView
    {
        public string Name { get; set; }
        public DateTime? AcOpenDt { get; set; }
        public string Accountk { get; set; }
        public string Account { get; set; }
        public string TradeCode { get; set; }
        public DateTime? AmcStartDt { get; set; }
        public DateTime? AmcEndDt { get; set; }
        public DateTime? Cdt { get; set; }
        public string MemNO { get; set; }
        public string MemHdPfix { get; set; }
        public int? vcno { get; set; }
        /// <summary>
        /// photo is raw bytes, while FetchAadharResponse carries Photo as a string.
        /// </summary>
        public byte[] photo { get; set; }
        public string PartyMastId { get; set; }
        public string paymentId { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Talukname { get; set; }
        public string DistrictName { get; set; }
        public string StateName { get; set; }
        public string AadharIdNo { get; set; }
        public string AcMastId { get; set; }
        public string AcParentId { get; set; }
        public string ValayaPfix { get; set; }
        public string Pfix { get; set; }
        public short? PfixType { get; set; }
        /// <summary>
        /// PlanPriority is the only non-nullable number in this class, so an unset value reads as
        /// 0.
        /// </summary>
        public short PlanPriority { get; set; }

    }
}
