/*
 * Holds one address row for a party. The row links to the party through PartyMastId, the same
 * field AcMast carries. It stores door, lines, post, pin code, phones, mobile and optional
 * coordinates. There is no table or key attribute, so any mapping is configured outside this
 * class.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    public class Address
    {

        public string AddressId { get; set; }

        /// <summary>
        /// SlNo and EDT are value types, not nullable. A body that omits them yields 0 and
        /// DateTime.MinValue instead of null.
        /// </summary>
        public int SlNo { get; set; }

        public string? AddcategoryId { get; set; }

        public string? PartyMastId { get; set; }

        public string? Name { get; set; }

        public string? Pname { get; set; }

        public string? DoorNo { get; set; }

        public string? Add1 { get; set; }

        public string? Add2 { get; set; }

        public string? Add3 { get; set; }

        public string? post { get; set; }

        public string? PinCode { get; set; }

        public short? R { get; set; }

        public short? T { get; set; }

        public string? BID { get; set; }

        public DateTime EDT { get; set; }

        public string LocId { get; set; }

        public string? Prelation { get; set; }

        public string? salute { get; set; }

        public string? PhId { get; set; }

        public string? ComPhonecode { get; set; }

        public string? ComPhoneNo { get; set; }

        public string? MobileNo { get; set; }

        public string? OrgSaluteId { get; set; }

        public string Tno { get; set; }

        public string PinMastId { get; set; }

        public string? MobileCode { get; set; }

        public string? ComAddMastID { get; set; }

        /// <summary>
        /// Lat and Lon are independent nullable decimals, so one can be set without the other.
        /// </summary>
        public decimal? Lat { get; set; }
        public decimal? Lon { get; set; }
    }
}
