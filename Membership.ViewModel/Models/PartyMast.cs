/*
 * The party record a registration fills in: personal and contact details, address and place ids,
 * several classification ids, account and membership ids, an amount, an optional birth date, raw
 * file and image bytes, and nested village, extra, photo and address objects.
 */
namespace Membership.ViewModel.Models
{
    public class PartyMast
    {
        public string PartyMastId { get; set; }
        public string Name { get; set; }
        public string Pname { get; set; }
        public string Prelation { get; set; }
        public string sex { get; set; }
        public string MobileNo { get; set; }
        /// <summary>
        /// PartyMastValidator checks PartyExtra.AadharIdNo, not this property, for its Aadhaar
        /// rules.
        /// </summary>
        public string AadharIdNo { get; set; }
        public string Email { get; set; }
        public string DoorNo { get; set; }
        public string Add1 { get; set; }
        public string Add2 { get; set; }
        public string Post { get; set; }
        public string PinCode { get; set; }
        public string PinMastId { get; set; }
        public string VillageId { get; set; }
        public string AreaId { get; set; }
        public string OccupationId { get; set; }
        public string GroupSupId { get; set; }
        public string CategoryId { get; set; }
        public string OrgSaluteId { get; set; }
        public string DesignationId { get; set; }
        public string salute { get; set; }
        public string KindId { get; set; }
        public string ParentId { get; set; }
        public string RegType { get; set; }
        public string AcMastId { get; set; }
        public string ExtCode { get; set; }
        public string MemId { get; set; }
        public string MemHdId { get; set; }
        public decimal Amount { get; set; }
        public DateTime? BirthDt { get; set; }
        /// <summary>
        /// FileData and ImageData hold raw bytes, and PhotoMast carries its own ImageData beside an
        /// ExtType.
        /// </summary>
        public byte[] FileData { get; set; }
        public byte[] ImageData { get; set; }
        public Village Village { get; set; }
        public PartyExtra PartyExtra { get; set; }
        public PhotoMast PhotoMast { get; set; }
        public Address Address { get; set; }
    }
}
