/*
 * Registers AutoMapper mappings between view-model classes and database domain classes, each
 * paired by its generic arguments and made two-way by ReverseMap.
 */
using AutoMapper;
using Membership.ViewModel.Models;

namespace Membership.Service.BillMastServices.Map
{
	public class BillMastMap : Profile
	{
		public BillMastMap()
		{
			CreateMap<Membership.ViewModel.Models.BillMast, Database.Core.Domain.BillMast>().ReverseMap();
			CreateMap<Membership.ViewModel.Models.ItRef_F, Database.Core.Domain.ItRef_F>().ReverseMap();
			CreateMap< Membership.ViewModel.Models.BillPayMode, Database.Core.Domain.BillPayMode>().ReverseMap();
			CreateMap<Membership.ViewModel.Models.NarrationX, Database.Core.Domain.NarrationX>().ReverseMap();
			CreateMap<Membership.ViewModel.Models.voucher, Database.Core.Domain.voucher>().ReverseMap();
			// The paired type names differ only in letter case; AutoMapper pairs them by the
			// generic arguments, not by name.
			CreateMap<Membership.ViewModel.Models.ITMast, Database.Core.Domain.ItMast>().ReverseMap();
			CreateMap<Membership.ViewModel.Models.BillAdd, Database.Core.Domain.BillAdd>().ReverseMap();
		}
	}
}
