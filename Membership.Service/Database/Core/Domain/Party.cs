/*
 * Maps a member. PartyMast has reference navigations to PartyExtra, PhotoMast and address, and
 * each of these stores PartyMastId; PartyExtra also points back through partymast. Include on
 * PartyMast loads those rows with the member, and adding a PartyMast with them set lets one
 * SaveChanges insert all four. The keys are strings that the caller supplies.
 */
using System.ComponentModel.DataAnnotations;

// The party (member) and the rows that hang off it one to one (PartyExtra, PhotoMast, address),
// keyed by PartyMastId. Table = class name, column = property name.
namespace Database.Core.Domain
{
    /// <summary>
    /// Every value-type property here is nullable, so a new member can be saved with only the key
    /// set, and numbers and dates read back as null, not 0.
    /// </summary>
    public class PartyMast
    {
        /// <summary>
        /// Not generated by convention, so it must be set before Add. The same value then goes into
        /// PartyMastId on each dependent row; tracking two members with one id in a context throws.
        /// </summary>
        [Key]
        public string PartyMastId { get; set; }
        public string Name { get; set; }
        public string Pname { get; set; }
        public string Prelation { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public string KindId { get; set; }
        public string ParentId { get; set; }
        public string OccupationId { get; set; }
        public string PinMastId { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Add3 { get; set; }
        public string post { get; set; }
        public string PinCode { get; set; }
        public string DoorNo { get; set; }
        public short? AskMem { get; set; }
        public string MobileCode { get; set; }
        public DateTime? BirthDt { get; set; }
        public string CasteId { get; set; }
        public DateTime? CDt { get; set; }
        public string ComAddMastID { get; set; }
        public string ComAddressId { get; set; }
        public DateTime? Dt { get; set; }
        public DateTime? EDt { get; set; }
        public DateTime? ExpireDt { get; set; }
        public string ExtCode { get; set; }
        public short? ExtPhoto { get; set; }
        public int? Vcno { get; set; }
        public int? SlNo { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public short? QuickAdd { get; set; }
        public string LocId { get; set; }
        public short? NoEntryType { get; set; }
        public string phid { get; set; }
        public short? isFromCenter { get; set; }
        public short? IspmtAsPrst { get; set; }
        public short? IsExpired { get; set; }
        public int? MemNoVcno { get; set; }
        public int? Type { get; set; }
        public string OrgTypeId { get; set; }
        public string SDID { get; set; }
        public string FaxNo { get; set; }
        public string Grade { get; set; }
        public string IntroName { get; set; }
        public string MemHdPfix { get; set; }
        public string MemNoPfix { get; set; }
        public string MemNoSfix { get; set; }
        public string Pzero { get; set; }
        public string MemNoPzero { get; set; }
        public string MemShortAc { get; set; }
        public string RefNo { get; set; }
        public string MobileNo1 { get; set; }
        /// <summary>
        /// MemberNo is stored text, separate from MemNoPfix, MemNoVcno, MemNoSfix and MemNoPzero,
        /// so changing those parts does not change MemberNo by itself.
        /// </summary>
        public string MemberNo { get; set; }
        public string OfficePhoneCode { get; set; }
        public string OfficePhoneNo { get; set; }
        public string Pfix { get; set; }
        public string Sfix { get; set; }
        public string PanNo { get; set; }
        public string salute { get; set; }
        public string ResPhoneCode { get; set; }
        public string ResPhoneNo { get; set; }
        public string Tno { get; set; }
        public string FirstName { get; set; }
        public string UC { get; set; }
        public string Ucid { get; set; }
        public string uid { get; set; }
        public string UN { get; set; }
        public string OID { get; set; }
        public string AP { get; set; }
        public string AId { get; set; }
        public string LastName { get; set; }
        public string SecId { get; set; }
        public string mid { get; set; }
        public string PartyNo { get; set; }
        public string NoMastId { get; set; }
        public string MemHdId { get; set; }
        public string MemId { get; set; }
        public int? PartyCode { get; set; }
        public string sex { get; set; }
        public string VillageId { get; set; }
        public string AreaId { get; set; }
        public string GroupSupId { get; set; }
        public string CategoryId { get; set; }
        public string OrgSaluteId { get; set; }
        public string DesignationId { get; set; }
        /// <summary>
        /// These stay null until set or loaded with Include; a member without a given row also
        /// leaves it null.
        /// </summary>
        public PartyExtra PartyExtra { get; set; }
        public PhotoMast PhotoMast { get; set; }
        public address address { get; set; }
    }

    /// <summary>
    /// PartyExtra keeps its own short Sex and both BloodGr and BloodGroup, next to PartyMast's
    /// string sex; nothing here keeps these columns in agreement.
    /// </summary>
    public class PartyExtra
    {
        [Key]
        public string PartyExtraID { get; set; }
        public string PartyMastId { get; set; }
        public string AadharIdNo { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? SlNo { get; set; }
        public string LocID { get; set; }
        public DateTime? EDt { get; set; }
        public string phid { get; set; }
        public string TNo { get; set; }
        public string OID { get; set; }
        public DateTime? IdExpiryDt { get; set; }
        /// <summary>
        /// Nullable short, unlike the string PartyMast.sex, so the two cannot be compared directly.
        /// </summary>
        public short? Sex { get; set; }
        public short? Age { get; set; }
        public string IdMark { get; set; }
        public short? Nationality { get; set; }
        public short? Sname { get; set; }
        public short? BloodGr { get; set; }
        public short? IsRcvForm15 { get; set; }
        public string RationCrdNo { get; set; }
        public string VoterIdNo { get; set; }
        public short? TotFMembers { get; set; }
        public short? TotDepdents { get; set; }
        public string IdNtMark1 { get; set; }
        public string IdNtMark2 { get; set; }
        public short? IsMemGrp { get; set; }
        public string OrgAcNo { get; set; }
        public short? Minor { get; set; }
        public short? AddProofType { get; set; }
        public string PassportNo { get; set; }
        public string DLNo { get; set; }
        public string BloodGroup { get; set; }
        public short? IsSms { get; set; }
        public short? IsEmail { get; set; }
        public short? AgeOnOpDt { get; set; }
        public short? DOBProofType { get; set; }
        public short? IsPausePost { get; set; }
        public short? IsBorrower { get; set; }
        public string PFNo { get; set; }
        public short? RationCrdType { get; set; }
        public short? IsHandiCap { get; set; }
        public string RupayCardNo { get; set; }
        public short? IsIVR { get; set; }
        public string GstNo { get; set; }
        public string IFSCcode { get; set; }
        public string FMNO { get; set; }
        public short? IsFMHead { get; set; }
        public string RDNo { get; set; }
        public string MaritalStatus { get; set; }
        public string EKYCNo { get; set; }
        public string StudyYear { get; set; }
        public string MName { get; set; }
        public string MMobileNo { get; set; }
        public string FMobileNo { get; set; }
        public string FarmerIdNo { get; set; }
        public string FAadharIdNo { get; set; }
        public string MAadharIdNo { get; set; }
        public short? ResType { get; set; }
        /// <summary>
        /// Back-reference to the owning member; when both sides are tracked, EF Core's fixup sets
        /// it from PartyMast.PartyExtra and the reverse.
        /// </summary>
        public PartyMast partymast { get; set; }
    }

    /// <summary>
    /// ImageData is a mapped column, so Include of PhotoMast, or any query of whole PhotoMast
    /// entities, pulls the image bytes; project the other columns when the image is not needed.
    /// </summary>
    public class PhotoMast
    {
        [Key]
        public string PhotoMastID { get; set; }
        public string PartyMastId { get; set; }
        public byte[] ImageData { get; set; }
        public string ExtType { get; set; }
        public int? PartyCode { get; set; }
        public string LocID { get; set; }
        public DateTime? EDt { get; set; }
        public DateTime? CDt { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public int? SlNo { get; set; }
        public string mid { get; set; }
        public string TNo { get; set; }
        public string ImageCode { get; set; }
        public string PartyNo { get; set; }
        public string Name { get; set; }
        public DateTime? BlobCDt { get; set; }
        public string phid { get; set; }
        public string UC { get; set; }
        public string UCID { get; set; }
        public string UID { get; set; }
        public string UN { get; set; }
        public string OID { get; set; }
        public string AP { get; set; }
        public string AID { get; set; }
        public string SecID { get; set; }
    }

    /// <summary>
    /// SlNo and EDT are non-nullable, so they save 0 and DateTime.MinValue when unset. Lat and Lon
    /// are nullable, so a missing position reads as null.
    /// </summary>
    public class address
    {
        [Key]
        public string AddressId { get; set; }
        public string phid { get; set; }
        public int SlNo { get; set; }
        public string AddcategoryId { get; set; }
        /// <summary>
        /// Carries the owning member's id; EF Core keeps it in step with PartyMast.address while
        /// both are tracked.
        /// </summary>
        public string PartyMastId { get; set; }
        public string Name { get; set; }
        public string Pname { get; set; }
        public string DoorNo { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Add3 { get; set; }
        public string post { get; set; }
        public string PinCode { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public string BID { get; set; }
        public DateTime EDT { get; set; }
        public string LocId { get; set; }
        public string Prelation { get; set; }
        public string salute { get; set; }
        public string ComPhonecode { get; set; }
        public string ComPhoneNo { get; set; }
        public string MobileNo { get; set; }
        public string OrgSaluteId { get; set; }
        public string Tno { get; set; }
        public string PinMastId { get; set; }
        public string MobileCode { get; set; }
        public string ComAddMastID { get; set; }
        public decimal? Lat { get; set; }
        public decimal? Lon { get; set; }
    }
}
