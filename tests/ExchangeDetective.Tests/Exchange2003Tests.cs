using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using DomainController;
using Xunit;

namespace ExchangeDetective.Tests
{
    // J008.1 and J008.2: eddc.exe -exchangeversion 2003 reads the server over WMI (the System.Management stand-in, from a
    // host file) and the directory over LDAP (the domain controller stand-in serving stubs/DomainController/sample-domain.ldif).
    public class Exchange2003Tests : IDisposable
    {
        readonly LdapStandIn dc = new LdapStandIn(new DirectoryData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-domain.ldif")));
        readonly string dir = EddcTests.NewDir();

        public Exchange2003Tests()
        {
            string hosts = Path.Combine(dir, "hosts.json");
            File.WriteAllText(hosts, @"{""exch03"": {""root\\MicrosoftExchangeV2"": {
                ""Exchange_Mailbox"": [{""MailboxDisplayName"": ""Bob Smith"", ""Size"": 524288}, {""MailboxDisplayName"": ""Alice Jones"", ""Size"": 2048}],
                ""Exchange_Logon"": [{""MailboxDisplayName"": ""Bob Smith"", ""LoggedOnUserAccount"": ""CORP\\bob""}],
                ""Exchange_PublicFolder"": [{""Name"": ""Sales Docs""}],
                ""Exchange_Server"": [{""Name"": ""EXCH03"", ""FQDN"": ""exch03.corp.example.com""}]}}}");
            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", hosts);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_HOSTS_FILE", null);
            dc.Dispose();
        }

        static string Entry(ZipArchive zip, string name)
        {
            using (StreamReader r = new StreamReader(zip.GetEntry(name).Open())) return r.ReadToEnd();
        }

        [Fact]
        public void Collection_writes_the_mailbox_users_groups_policies_and_server_into_the_edf()
        {
            EddcTests.Eddc("-exchangeversion 2003 -server exch03 -domain " + dc.Address + " -user CORP\\Administrator -pwd Adm1n!pass -outbase ex1 -workdir \"" + dir + "\"");
            using (ZipArchive zip = ZipFile.OpenRead(Path.Combine(dir, "ex1.edf")))
            {
                string bob = Entry(zip, "edf/users/00001.dat"), alice = Entry(zip, "edf/users/00002.dat");
                Assert.Contains("samaccountname: bob", bob);
                Assert.Contains("IsMailboxEnabled: true", bob);
                Assert.Contains("IsMailboxEnabled: false", alice);
                Assert.Contains("MailboxDisplayName: Bob Smith", Entry(zip, "edf/mailboxes/00001.dat"));
                Assert.Contains("mail: sales@corp.example.com", Entry(zip, "edf/distributiongroups/00001.dat"));
                Assert.Contains("gatewayproxy: SMTP:@corp.example.com", Entry(zip, "edf/policies/00001.dat"));
                Assert.Contains("LoggedOnUserAccount: CORP\\bob", Entry(zip, "edf/logons/00001.dat"));
                Assert.Contains("FQDN: exch03.corp.example.com", Entry(zip, "edf/ExchangeServer.dat"));
                Assert.Equal(2, zip.Entries.Count(e => e.FullName.StartsWith("edf/users/")));
            }
        }

        [Fact]
        public void Connection_test_fails_on_a_wrong_password_as_an_ldap_failure()
        {
            Assert.Contains("Connection Successful.", EddcTests.Eddc(null, "-test -exchangeversion 2003 -server exch03 -domain " + dc.Address + " -user \"CORP\\Administrator\" -pwd Adm1n!pass"));
            Assert.Contains("CONNECTION FAILED!" + Environment.NewLine + "LDAP Failed: Invalid Credentials",
                EddcTests.Eddc(null, "-test -exchangeversion 2003 -server exch03 -domain " + dc.Address + " -user \"CORP\\Administrator\" -pwd wrong"));
        }
    }
}
