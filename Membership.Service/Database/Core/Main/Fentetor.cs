/*
 * Entity classes for staff users, roles and the links between them, each keyed by a string marked
 * [Key]. FentetorUserRole ties a user to a role only by the ids stored in FentetorUserid and
 * FentetorRoleId. No navigation or foreign key is configured between these classes, so the
 * database does not enforce the link, and services must match the ids themselves when they join
 * users to roles.
 */
using System.ComponentModel.DataAnnotations;

// Staff users of the application, their roles and role links (SelsatraTestDbContext: Digiusers,
// Digirole, Digiuserrole). AspNetUsersID links a user to its ASP.NET Core Identity user.
// Table = class name, column = property name.
namespace Database.Core.Main
{
    public class FentetorUser
    {
        /// <summary>
        /// EF Core does not generate values for string keys, so a caller must set Id before Add or
        /// the save fails.
        /// </summary>
        [Key]
        public string Id { get; set; }
        public DateTime CDt { get; set; }
        public DateTime EDt { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public string TenantId { get; set; }
        public string SDID { get; set; }
        public string PartyMastId { get; set; }
        public string PartyNo { get; set; }
        public string Name { get; set; }
        public string MobileNo { get; set; }
        public string Email { get; set; }
        public string OID { get; set; }
        public string UN { get; set; }
        public string UCID { get; set; }
        public string UC { get; set; }
        public string MId { get; set; }
        public string TNo { get; set; }
        public short? Type { get; set; }
        public string ParentId { get; set; }
        public string AspNetUsersID { get; set; }
        public string FentetorAppId { get; set; }
        public string UserName { get; set; }
        public string AppUserName { get; set; }
        public string FullName { get; set; }
        public string DomainRoleID { get; set; }
        public string HomeLocid { get; set; }
        public string HomeSecID { get; set; }
        public string UniqueID { get; set; }
        /// <summary>
        /// No attribute here makes this a concurrency token, and SelsatraTestDbContext does not
        /// configure it, so EF Core maps it as an ordinary bytea column and does not compare it on
        /// save.
        /// </summary>
        public byte[] RowVer { get; set; }
        public string LocId { get; set; }
        public string PhId { get; set; }
    }

    public class FentetorRole
    {
        [Key]
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string RoleName { get; set; }
        public string Remark { get; set; }
        public string FentetorAppid { get; set; }
        public string DomainRoleID { get; set; }
        public string AspnetRolesName { get; set; }
        public string SDID { get; set; }
        public short? R { get; set; }
        public short? T { get; set; }
        public string LocId { get; set; }
        public string PhId { get; set; }
        public string TNo { get; set; }
        public string MId { get; set; }
        public string UcId { get; set; }
        public string OId { get; set; }
        public string UC { get; set; }
        public string UN { get; set; }
        public string FentetorAddonid { get; set; }
    }

    public class FentetorUserRole
    {
        /// <summary>
        /// The lower-case names id and t become the column names exactly as spelled, because
        /// columns take the property name.
        /// </summary>
        [Key]
        public string id { get; set; }
        public string FentetorUserid { get; set; }
        public string FentetorRoleId { get; set; }
        public short? R { get; set; }
        public string FentetorAppid { get; set; }
        public string DomainRoleID { get; set; }
        /// <summary>
        /// Unlike FentetorUser and FentetorRole, which use T, this column is lower-case t, so SQL
        /// that joins the tables must quote each spelling as written.
        /// </summary>
        public short? t { get; set; }
    }
}
