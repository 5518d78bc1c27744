/*
 * Defines AutoMapper profiles that map the view-model and domain types for Alldbmast, FentetorUser
 * and FentetorRole in both directions, with ReverseMap adding the domain-to-view-model direction.
 */
using AutoMapper;
namespace Membership.Service.Map
{
    /// <summary>
    /// Class AllDbMast.
    /// Implements the AutoMapper Profile
    /// </summary>
    /// <seealso cref="AutoMapper.Profile" />
    public class AllDbMastMap : Profile
    {
        public AllDbMastMap()
        {
            CreateMap<Membership.ViewModel.Models.Alldbmast, Database.Core.Domain.Alldbmast>().ReverseMap();
        }
    }

    public class FentetorUserMap:Profile
    {
        public FentetorUserMap()
        {
            // Without explicit member configuration, members map by matching names.
            CreateMap<Membership.ViewModel.Models.FentetorUser, Database.Core.Main.FentetorUser>().ReverseMap();
            CreateMap<Membership.ViewModel.Models.FentetorRole, Database.Core.Main.FentetorRole>().ReverseMap();
        }
    }
}
