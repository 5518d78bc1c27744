/*
 * Empty component class whose using directives gather the namespaces shared by the client's
 * components; it has no members and renders nothing of its own.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Routing;

namespace Membership.Client;

using global::Microsoft.AspNetCore.Components;
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Threading.Tasks;
using global::Microsoft.AspNetCore.Components.Authorization;
using global::Microsoft.AspNetCore.Components.Forms;
using global::System.Text.Json;
using global::Database.Core.Main;
using global::Radzen;
using global::Radzen.Blazor;

public class _Imports : ComponentBase
{
}
