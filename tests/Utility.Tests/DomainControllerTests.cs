using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DomainController;
using Utility.DomainController;
using Xunit;

namespace Utility.Tests
{
    // J024.1 and J024.2: DcUtilities against the domain controller stand-in serving stubs/DomainController/sample-domain.ldif.
    public class DomainControllerTests : IDisposable
    {
        readonly LdapStandIn dc = new LdapStandIn(new DirectoryData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-domain.ldif")));

        public void Dispose() { dc.Dispose(); }

        [Fact]
        public void Domains_and_their_OUs_are_listed_from_the_given_controller()
        {
            List<DcDomain> all = DcUtilities.GetDomainsAndOus("CORP\\Administrator", "Adm1n!pass", dc.Address, false, true);
            Assert.Equal("corp.example.com", all.Single().domainName);
            Assert.Contains("Workstations/Laptops", all[0].ouList);
            Assert.Contains("System/Policies", all[0].ouList);

            // first level only, advanced-view containers left out
            List<DcDomain> top = DcUtilities.GetDomainsAndOus("Administrator@corp.example.com", "Adm1n!pass", dc.Address, true, false);
            Assert.Equal(new[] { "Builtin", "Computers", "Domain Controllers", "Sales", "Servers", "Users", "Workstations" }, top[0].ouList);

            Assert.Equal("Invalid Credentials", Assert.ThrowsAny<Exception>(() => DcUtilities.GetDomainsAndOus("CORP\\Administrator", "wrong", dc.Address, false, true)).Message);
        }

        [Fact]
        public void Ldap_credentials_are_tested_against_the_users_domain()
        {
            Assert.Equal("", DcUtilities.TestLdapCreds("corp.example.com\\bob", "B0b!secret", dc.Address, false));
            Assert.Equal("Invalid Credentials", DcUtilities.TestLdapCreds("corp.example.com\\bob", "wrong", dc.Address, false));
            Assert.Equal("Invalid Credentials", DcUtilities.TestLdapCreds("corp.example.com\\alice", "Al1ce!pass", dc.Address, false)); // disabled account
            Assert.Equal("Username must be in the form domain\\username.", DcUtilities.TestLdapCreds("bob", "B0b!secret", dc.Address, false));
        }
    }
}
