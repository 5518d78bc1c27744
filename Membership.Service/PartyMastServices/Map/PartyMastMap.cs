/*
 * Registers two-way AutoMapper conversions between view-model and database types for party
 * records, their extras, photos and addresses.
 */
using AutoMapper;
using Database.Core.Domain;
using Membership.ViewModel.Models;

namespace Membership.Service.PartyMastServices.Map
{
    public class PartyMastMap : Profile
    {
        public PartyMastMap()
        {
            // Both imported namespaces declare these type names, so each is fully qualified;
            // ReverseMap also adds the database-to-view direction.
            CreateMap<Membership.ViewModel.Models.PartyMast, Database.Core.Domain.PartyMast>().ReverseMap();
            CreateMap<Membership.ViewModel.Models.PartyExtra, Database.Core.Domain.PartyExtra>().ReverseMap();
            CreateMap<Membership.ViewModel.Models.PhotoMast, Database.Core.Domain.PhotoMast>().ReverseMap();
            // The view-model Address pairs with the lowercase domain type address.
            CreateMap<Membership.ViewModel.Models.Address, Database.Core.Domain.address>().ReverseMap();
        }
    }
}
