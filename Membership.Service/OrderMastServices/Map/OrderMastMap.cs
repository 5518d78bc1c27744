using AutoMapper;
using Database.Core.Domain;
using Membership.ViewModel.Models;

namespace Membership.Service.OrderMastServices.Map
{
    /// <summary>
    /// Class OrderMastMap.
    /// Implements the AutoMapper Profile
    /// </summary>
    /// <seealso cref="AutoMapper.Profile" />
    public class OrderMastMap : Profile
    {
        public OrderMastMap()
        {
            // Two-way map by member name between the view and domain OrderMast.
            CreateMap<Membership.ViewModel.Models.OrderMast, Database.Core.Domain.OrderMast>().ReverseMap();
        }
    }
}
