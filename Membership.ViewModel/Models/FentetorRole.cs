/*
 * Describes a role and checks it through data annotations: Id and RoleName are Required, so null
 * or empty strings fail, while the other ids are optional. FentetorUser holds a collection of
 * these, and FentetorUserRole carries one next to a user id.
 */
using Base.ViewModel;
using System.ComponentModel.DataAnnotations;



namespace Membership.ViewModel.Models
{
    public class FentetorRole
    {
        [Required]
        public string Id { get; set; }
        public string ParentId { get; set; }
        [Required]
        public string RoleName { get; set; }
        public string Remark { get; set; }
        public string FentetorAppid { get; set; }     
        public string DomainRoleID { get; set; }
        public string AspnetRolesName { get; set; }
        public string SDID { get; set; }
        /// <summary>
        /// R and T are nullable shorts marked Required, so validation rejects null but accepts 0.
        /// </summary>
        [Required]
        public short? R { get; set; }
        [Required]
        public short? T { get; set; }
        public string? LocId { get; set; }
        public string? PhId { get; set; }
        public string? TNo { get; set; }
        public string? MId { get; set; }
        public string? UcId { get; set; }
        public string? OId { get; set; }
        public string? UC { get; set; }
        public string? UN { get; set; }
        public string FentetorAddonid { get;set; }    

    }
}
