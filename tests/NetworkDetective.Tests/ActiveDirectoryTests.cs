using System;
using System.Collections.Generic;
using System.IO;
using DomainController;
using Xunit;
using static NetworkDetective.Tests.ProgramTests;

namespace NetworkDetective.Tests
{
    // J026.1 (its Active Directory part) and J026.11: the network scan and the pre-scan, signing in as CORP\Administrator
    // to the domain controller stand-in serving stubs/DomainController/sample-domain.ldif.
    public class ActiveDirectoryTests : IDisposable
    {
        readonly LdapStandIn dc = new LdapStandIn(new DirectoryData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-domain.ldif")));
        readonly string dir = Path.Combine(Path.GetTempPath(), "ndad-" + Guid.NewGuid().ToString("N"));

        public ActiveDirectoryTests() { Directory.CreateDirectory(dir); }

        public void Dispose()
        {
            dc.Dispose();
            try { Directory.Delete(dir, true); } catch { }
        }

        // nddc.exe run as a user runs it, in its own process; returns its log.
        string Run(string password, params string[] more)
        {
            List<string> args = new List<string> { "-workdir", dir, "-outbase", "site1", "-credsuser", "CORP\\Administrator", "-credspwd", password,
                "-addc", dc.Address, "-skipinternet", "-silent", "-computerthreads", "2" };
            args.AddRange(more);
            ProgramTests.Run("nddc.exe", args.ToArray());
            return File.ReadAllText(Path.Combine(dir, "ndc.log"));
        }

        [Fact]
        public void Network_scan_writes_the_domains_users_computers_ous_groups_and_policies()
        {
            Run("Adm1n!pass");
            string db = Path.Combine(dir, "site1.s3db");
            Assert.True(File.Exists(Path.Combine(dir, "site1.ndf")));
            Assert.Equal("corp.example.com|CORP|42.00:00:00", Query(db, "SELECT name || '|' || shortName || '|' || maxPwdAge FROM domains"));
            Assert.Equal("enabled|true|Sales Team", Query(db, "SELECT access || '|' || pwdexpires || '|' || memberof FROM users WHERE name = 'bob'"));
            Assert.Equal("disabled|True", Query(db, "SELECT access || '|' || accountExpired FROM users WHERE name = 'alice'"));
            Assert.Equal(4L, Query(db, "SELECT COUNT(*) FROM computers WHERE domainId = 1"));
            Assert.Equal("Windows 10 Pro", Query(db, "SELECT os FROM computers WHERE name = 'pc01.corp.example.com'"));
            Assert.Equal(new DateTime(2026, 12, 10, 8, 0, 0, DateTimeKind.Utc).ToLocalTime(),
                DateTime.Parse((string)Query(db, "SELECT lastLogonTimestamp FROM computers WHERE name = 'pc01.corp.example.com'")));
            Assert.Equal("Distribution - Global|Bob Smith|Alice Jones", Query(db, "SELECT type || '|' || membersRaw FROM groups WHERE name = 'Sales Team'"));
            Assert.Equal("True|2|1", Query(db, "SELECT isOU || '|' || numUser || '|' || numGroup FROM ous WHERE name = 'Sales'"));
            Assert.Equal("Workstation Security|1", Query(db, "SELECT displayName || '|' || flags FROM groupPolicies WHERE guid = '{9D1F3A2B-4C5E-4F60-8A7B-1C2D3E4F5A6B}'"));
        }

        [Fact]
        public void Network_scan_with_a_wrong_password_reports_it_and_reads_no_domain()
        {
            Assert.Contains("AD: Invalid Credentials", Run("wrong"));
            Assert.Equal(0L, Query(Path.Combine(dir, "site1.s3db"), "SELECT COUNT(*) FROM computers"));
        }

        [Fact]
        public void Prescan_fills_its_domain_user_and_computer_tables()
        {
            Run("Adm1n!pass", "-prescan", "-netthreads", "2");
            string db = Path.Combine(dir, "prescan.s3db");
            Assert.Equal("corp.example.com|corp|4|5", Query(db, "SELECT full_name || '|' || short_name || '|' || computer_count || '|' || user_count FROM domains"));
            Assert.Equal(1L, Query(db, "SELECT COUNT(*) FROM ad_users WHERE name = 'bob smith'"));
            Assert.Equal(4L, Query(db, "SELECT COUNT(*) FROM ad_computers WHERE notes LIKE 'Not resolved%' OR notes = 'Resolved.'"));
        }
    }
}
