/*
 * Links a bill to a role by id and name, with optional app and domain role ids.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{

    public class BillMastRole
    {
        public string? id { get; set; }

        public string? BillMastId { get; set; }

        public string? billRoleId { get; set; }

        public string? billRoleName { get; set; }

        /// <summary>
        /// r and t are non-nullable shorts, so [Required] always passes for them, since a missing
        /// value becomes 0, not null.
        /// </summary>
        [Required]
        public short r { get; set; }

        [Required]
        public short t { get; set; } = 0;

        public string? digiappid { get; set; }

        public string? domainroleid { get; set; }

    }
}
