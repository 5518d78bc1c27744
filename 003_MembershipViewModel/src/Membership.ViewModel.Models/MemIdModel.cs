using Base.ViewModel;

namespace Membership.ViewModel.Models
{
    public class MemIdModel
    {
        public string paymentId { get; set; }
        public byte[] photo { get; set; }
    }
}
