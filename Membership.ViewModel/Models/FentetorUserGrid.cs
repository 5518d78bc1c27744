/*
 * Flattened user row for a grid. It holds the FentetorUser fields except the passwords, the role
 * fields and collection, and ids such as OID, UN, UCID, UC and MId. Unlike in FentetorUser, R, T,
 * CDt and EDt are non-nullable here, so unset values read as 0 or DateTime.MinValue and a null
 * source value cannot be held.
 */
using System;

namespace Membership.ViewModel.Models
{
    public class FentetorUserGrid
    {
         public string Id { get; set; }
        public string TenantId { get; set; }
        public string SDID { get; set; }
        public string PartyMastId { get; set; }
        public string PartyNo { get; set; }
        public string Name { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public short R { get; set; }
        public short T { get; set; }
        public DateTime CDt { get; set; }
        public DateTime EDt { get; set; }
        public string TNo { get; set; }
        public short? Type { get; set; }
        public string ParentId { get; set; }
        public string AspNetUsersID { get; set; }
        public string UserName { get; set; }
        public string AppUserName { get; set; }
        public string FullName { get; set; }
        public string DomainRoleID { get; set; }
        public string HomeLocid { get; set; }
        public string HomeSecID { get; set; }
        public string UniqueID { get; set; }
        public byte[] RowVer { get; set; }
        public string LocId { get; set; }
        public string PhId { get; set; }
          
    }
}
