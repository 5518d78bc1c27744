/*
 * Pairs a country id with its display name, both as plain strings.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Membership.ViewModel.Models
{

    public class Country
    {
        public string CountryId { get; set; }

        public string PlaceName { get; set; }
    }
}
