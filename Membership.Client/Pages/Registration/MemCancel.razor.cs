/*
 * Component class with no members or route that only sets MainLayout as its layout.
 */
using Microsoft.AspNetCore.Components;

namespace Membership.Client.Pages.Registration;

[Layout(typeof(Shared.MainLayout.MainLayout))]
public class MemCancel : ComponentBase
{
}
