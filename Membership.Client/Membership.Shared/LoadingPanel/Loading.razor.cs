/*
 * Holds the loading panel's progress value parameter, defaulting to 100.
 */
using Microsoft.AspNetCore.Components;

namespace Membership.Shared.LoadingPanel
{
    public partial class Loading
    {
        [Parameter] public int ProgressValue { get; set; } = 100;
    }
}
