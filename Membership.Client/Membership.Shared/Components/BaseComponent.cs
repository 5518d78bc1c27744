using Base.ViewModel.Entry;
using Microsoft.AspNetCore.Components;

namespace Membership.Shared.Components
{
    // Base of the member pages: the route Id, read-only flag and last response they share.
    public class BaseComponent : ComponentBase
    {
        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        /// <summary>
        /// Filled from the route segment of the same name.
        /// </summary>
        [Parameter]
        public string Id { get; set; }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Starts non-null so markup can read it before any request returns.
        /// </summary>
        public EntryResponse EntryResponse { get; set; } = new EntryResponse();
    }
}
