/*
 * Maps dbo.AcNoSec, linking a required NomastId key to an optional Acmastid.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("AcNoSec", Schema = "dbo")]
    public class AcNoSec
    {
        [Key]
        [Required]
        public string NomastId { get; set; }  

        public string? Acmastid { get; set; } 

    }
    
}
