/*
 * Lets AutoMapper convert AcMast records both ways between the view-model and database types.
 */
using AutoMapper;
using Database.Core.Domain;
using Membership.ViewModel.Models;

namespace Membership.Service.PartyMastServices.Map
{
    public class AcMastMap : Profile
    {
        public AcMastMap()
        {
            CreateMap<Membership.ViewModel.Models.AcMast, Database.Core.Domain.AcMast>().ReverseMap();
        }
    }
}
