/*
 * District record with its DistrictId, PlaceName and PlaceParentId, carried on the BaseViewModel
 * base.
 */
using Base.ViewModel;
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class District : BaseViewModel
    {
      
        public string DistrictId { get; set; }
        public string PlaceName { get; set; }
       
        public string PlaceParentId { get; set; }

    }
}
