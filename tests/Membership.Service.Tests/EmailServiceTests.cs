/*
 * Points TenantGetter's SMTP settings at a local netDumbster server on a free port, then checks
 * that EmailService delivers one message with the configured sender, recipient and subject. It
 * also checks the port and SSL values TenantGetter uses when they are not configured.
 */
using Database.Data.DbTenant;
using Membership.Service.Services.EmailService;
using Microsoft.Extensions.Configuration;
using netDumbster.smtp;

namespace Membership.Service.Tests
{
    // EmailService sends through the SMTP host, port and SSL flag of the tenant settings (here a netDumbster server).
    public class EmailServiceTests
    {
        /// <summary>
        /// Builds the settings from in-memory configuration only, so each test decides every tenant
        /// key.
        /// </summary>
        private static TenantGetter Tenant(Dictionary<string, string> settings) =>
            new TenantGetter(new ConfigurationBuilder().AddInMemoryCollection(settings).Build());

        [Fact]
        public async Task SendEmailAsync_SendsToTheSmtpPortFromSettings()
        {
            using SimpleSmtpServer server = SimpleSmtpServer.Start();
            TenantGetter tenant = Tenant(new Dictionary<string, string>
            {
                ["Tenant:email"] = "office@members.test",
                ["Tenant:smtp"] = "127.0.0.1",
                ["Tenant:port"] = server.Configuration.Port.ToString(),
                ["Tenant:ssl"] = "false",
                ["Tenant:appPassword"] = "app-password"
            });

            // The first constructor argument is null here; the tenant settings alone are enough to
            // send.
            await new EmailService(null, tenant).SendEmailAsync("asha.rao@example.com", "Membership Registration", "<p>Welcome</p>");

            SmtpMessage mail = Assert.Single(server.ReceivedEmail);
            Assert.Equal("office@members.test", mail.FromAddress.Address);
            Assert.Equal("asha.rao@example.com", Assert.Single(mail.ToAddresses).Address);
            Assert.Equal("Membership Registration", mail.Subject);
        }

        [Fact]
        public void TenantGetter_KeepsPort587AndSslWhenUnset()
        {
            // Only the host is set, and the port and SSL flag fall back to 587 and true.
            TenantGetter tenant = Tenant(new Dictionary<string, string> { ["Tenant:smtp"] = "smtp.gmail.com" });
            Assert.Equal(587, tenant.port);
            Assert.True(tenant.ssl);
        }
    }
}
