/*
 * Identity types and an authentication snapshot: a user with a display name and unmapped password
 * fields, a role type, a state that lists claims as type–value pairs, and a host record with a
 * payment secret.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.AspNetCore.Identity;

namespace Database.Core.Main
{
    public class ApplicationUser : IdentityUser
    {
        public string Name { get; set; }
        /// <summary>
        /// NotMapped keeps these values out of the Entity Framework model, so they are never stored
        /// with the user.
        /// </summary>
        [NotMapped]
        public string Password { get; set; }
        [NotMapped]
        public string ConfirmPassword { get; set; }
    }

    public class ApplicationRole : IdentityRole
    {
    }

    public class ApplicationAuthenticationState
    {
        public bool IsAuthenticated { get; set; }
        public string Name { get; set; }
        public IEnumerable<ClaimValue> Claims { get; set; }
    }

    public class ClaimValue
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }

    public class FentetorHost
    {
        public string Id { get; set; }
        public string Hosts { get; set; }
        public string PaymentSecret { get; set; }
    }
}
