/*
 * Describes one row of dbo.AcMast. The row is an account record that also holds party details such
 * as names, several address lines, phones, tax numbers and a photo, mostly in nullable properties.
 * The file also defines the FluentValidation rules for the record. AcMastValidator checks only
 * Name, Email and MobileNo, and every other field passes unchecked. AcMastModelValidator reuses
 * this validator for the single AcMast it wraps, so these rules are the only checks either model
 * applies to account data.
 */
using FluentValidation;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;

namespace Membership.ViewModel.Models
{
    [Table("AcMast", Schema = "dbo")]
    public class AcMast
    {


        /// <summary>
        /// Unlike the optional fields that follow, AcMastId has no nullable marker and no [Key]
        /// attribute.
        /// </summary>
        public string AcMastId { get; set; }

        public string? TNO { get; set; }
        public int? SlNo { get; set; }

        public string? Account { get; set; }
        public int? Type { get; set; }
        public int? BalSheet { get; set; }

        public string? AcSuperId { get; set; }

        public string? AcActId { get; set; }

        public string? AcParentId { get; set; }
        public int? HasSubAc { get; set; }
        public int? LinkSub { get; set; }

        public short? Inveffect { get; set; }
        public string? Pfix { get; set; }
        public int? Vcno { get; set; }
        public string? Sfix { get; set; }



        public string? PartyMastId { get; set; }

        public string? Name { get; set; }


        public string? Pname { get; set; }

        public string? DoorNo { get; set; }

        public string? Add1 { get; set; }

        public string? Add2 { get; set; }

        public string? Add3 { get; set; }

        public string? Post { get; set; }

        public string? PinCode { get; set; }

        public string? VillageId { get; set; }
        public string? AreaId { get; set; }

        public string? OccupationId { get; set; }

        public string? DesignationId { get; set; }

        public string? LocId { get; set; }

        public string? Accountk { get; set; }

        public string? UID { get; set; }
        public string? UCID { get; set; }

        public int? isvatHead { get; set; }

        public string? vatClassId { get; set; }

        public short? R { get; set; }

        public short? T { get; set; }

        public string? BID { get; set; }

        public DateTime? AcOpenDt { get; set; }

        public string? UN { get; set; }

        public string? UC { get; set; }

        public string? AP { get; set; }

        public string? AID { get; set; }

        public DateTime? EDT { get; set; }


        public int? BillToBill { get; set; }
        public int? QuickAdd { get; set; }
        public int? ShrinkType { get; set; }
        public decimal? PrintOrder { get; set; }


        public DateTime? CDT { get; set; }

        public string? SecId { get; set; }

        public string? TinNo { get; set; }

        public string? CstNo { get; set; }

        public string? EccNo { get; set; }

        public string? Contactperson { get; set; }

        public string? TaxNo { get; set; }

        public string? faxNo { get; set; }
        public string? Email { get; set; }

        public string? mid { get; set; }

        public short? PartyRefType { get; set; }

        public string? Prelation { get; set; }

        public string? CasteId { get; set; }

        public string? MobileNo { get; set; }

        public string? ResPhoneCode { get; set; }
        public string? ResPhoneNo { get; set; }
        public string? OfficePhoneCode { get; set; }
        public string? OfficePhoneNo { get; set; }
        public DateTime? BirthDt { get; set; }

        public string? CategoryId { get; set; }

        public string? salute { get; set; }

        public short? NoEntryType { get; set; }

        public string? RefAcmastId { get; set; }
        public string? RefAcSubId { get; set; }

        public int? isFromCenter { get; set; }

        public string? NoLocid { get; set; }

        public string? sex { get; set; }

        public string? Grade { get; set; }

        public string? KindId { get; set; }
        public string? PhId { get; set; }
        public short? AddToParty { get; set; }

        /// <summary>
        /// IsClosed is not nullable, unlike most numeric fields here, so a new object or a JSON
        /// body that omits it yields 0 rather than null.
        /// </summary>
        public short IsClosed { get; set; } = 0;

        public int? DrCr { get; set; }
        public string? Pzero { get; set; }

        public string? BillMastId { get; set; }

     
        public string? PinMastId { get; set; }
        public string? PanNo { get; set; }
        public string? NomastId { get; set; }

        public string? MobileCode { get; set; }

        public string? ExtCode { get; set; }

      

        public string? OID { get; set; }

        public int? SplitFlag { get; set; }
        public string? SDID { get; set; }

        public string? FentetorOrgid { get; set; }

        public string? FentetorAppid { get; set; }

        public decimal? Amount { get; set; }

        /// <summary>
        /// System.Text.Json reads and writes a byte array as a base64 string, so clients send the
        /// photo in that form.
        /// </summary>
        public byte[] photo { get; set; }
        /// <summary>
        /// MobileNo2 and ADDR1 to ADDR5 are separate properties next to MobileNo and Add1 to Add3,
        /// and nothing here copies values between the two sets.
        /// </summary>
        public string MobileNo2 { get; set; }
        public string ADDR1 { get; set; }
        public string ADDR2 { get; set; }
        public string ADDR3 { get; set; }
        public string ADDR4 { get; set; }
        public string ADDR5 { get; set; }
        public short? AddressType { get; set; }
        public int? PartyCode { get; set; }
        public int? PhotoFix { get; set; }
        public int? ChkExists { get; set; }
        public int? InsertINT { get; set; }
        public int? ParentCloseINT { get; set; }
        public string Name1 { get; set; }
        public int? BtoBType { get; set; }
        public int? TransApply { get; set; }
        public int? SMSApply { get; set; }
        public int? WatsAppApply { get; set; }
        public int? SelfHead { get; set; }
        // Mid and Sex differ from mid and sex only by case, which JSON cannot tell apart.
        [System.Text.Json.Serialization.JsonIgnore]
        public string Mid { get; set; }
        public string AdharNo { get; set; }
        public DateTime? DobP { get; set; }
        [System.Text.Json.Serialization.JsonIgnore]
        public int? Sex { get; set; }
        public int? Age { get; set; }
        public string IDMark { get; set; }
        public int? Nationality { get; set; }
        public int? Sname { get; set; }
        public int? BloodGr { get; set; }
    }

    /// <summary>
    /// The rules run independently, so one call can report several messages for the same property.
    /// </summary>
    public class AcMastValidator : AbstractValidator<AcMast>
    {
        public AcMastValidator()
        {

            // NotEmpty fails on null, empty or whitespace-only text, so a Name of three spaces
            // reports "Required".
            RuleFor(r => r.Name).NotEmpty().WithMessage("Required");
            // The Unless guard on the next rule tests IsNullOrEmpty, not whitespace. A null or ""
            // Email gets only "Required" and "abc" gets only "Invalid Email", but "   " fails both
            // rules.
            RuleFor(r => r.Email).NotEmpty().WithMessage("Required");
            RuleFor(r => r.Email).EmailAddress().Unless(x => string.IsNullOrEmpty(x.Email)).WithMessage("Invalid Email");

            // MobileNo is checked only for presence, with no pattern like the one in
            // AspNetUserValidator, so any non-blank text passes.
            RuleFor(r => r.MobileNo).NotEmpty().WithMessage("Required");
        }


    }
}
