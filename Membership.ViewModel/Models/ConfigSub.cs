/*
 * Holds one configuration entry with its code, a string value and parent id. Here R and T are
 * strings.
 */
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class ConfigSub
    {
        public string ConfigSubID { get; set; }
        public string CONFIGCODE { get; set; }
        public string ANYVALUE { get; set; }
        public string CONFIGMASTID { get; set; }
        public string R { get; set; }
        public string T { get; set; }
    }
}
