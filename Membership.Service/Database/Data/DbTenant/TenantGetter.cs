using Microsoft.Extensions.Configuration;

namespace Database.Data.DbTenant
{
    // The tenant this server runs for, and its mail sender (SMTP host, port, SSL flag, login).
    public interface ITenantGetter
    {
        string sdid { get; }
        string OrgName { get; }
        string email { get; }
        string smtp { get; }
        int port { get; }
        bool ssl { get; }
        string appPassword { get; }
    }

    // Read from the configuration section "Tenant" (keys named as the members).
    public class TenantGetter : ITenantGetter
    {
        public TenantGetter(IConfiguration configuration)
        {
            // Property initializers run before this body, so a key missing from "Tenant" keeps its
            // default (port 587, ssl on). Strings without a key stay null.
            configuration.GetSection("Tenant").Bind(this);
        }

        public string sdid { get; set; }
        public string OrgName { get; set; }
        public string email { get; set; }
        public string smtp { get; set; }
        public int port { get; set; } = 587;
        public bool ssl { get; set; } = true;
        public string appPassword { get; set; }
    }
}
