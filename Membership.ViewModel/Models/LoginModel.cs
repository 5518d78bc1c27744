/*
 * Holds the active PhId and SecId, BankAc and BankAcNo, LocPfix and SecPfix, and a BillMast.
 * DistrictModel nests one of these as loginModel.
 */
using Base.ViewModel;
using System.ComponentModel.DataAnnotations;

namespace Membership.ViewModel.Models
{
    public class LoginModel 
    {
        public string ActivePhId { get; set; }
        public string ActiveSecId { get; set; }
        public string BankAc { get; set; }
        public string BankAcNo { get; set; }
        public string LocPfix { get; set; }
        public string SecPfix { get; set; }
        public BillMast BillMast { get; set; }

    }
}
