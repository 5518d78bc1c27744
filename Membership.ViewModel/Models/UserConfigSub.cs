/*
 * An entity mapped to dbo.UserConfigSub that stores one config code with its value as free text,
 * together with a parent ConfigMastId, an SDID and R and T strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{
    [Table("UserConfigSub", Schema = "dbo")]
    public class UserConfigSub
    {
        public string ConfigSubID { get; set; }
        public string ConfigCode { get; set; }
        /// <summary>
        /// AnyValue is a string, so numeric or boolean settings must be parsed by whatever reads
        /// them.
        /// </summary>
        public string AnyValue { get; set; }
        public string ConfigMastId { get; set; }
        public string R { get; set; }
        public string T { get; set; }
        public string SDID { get; set; }

    }
}
