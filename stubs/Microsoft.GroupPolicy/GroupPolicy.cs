// Stand-in for the Group Policy Management (GPMC) managed library: it commands a Windows domain, which these machines
// lack, so it is not rebuilt. It declares what 028_SecurityDetective's GetGroupPolicies names; connecting to a domain
// fails as it does on a machine outside one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.GroupPolicy
{
    public enum ReportType
    {
        Xml = 0,
        Html = 1
    }

    public class GPDomain
    {
        public GPDomain()
        {
            throw new InvalidOperationException("The computer is not joined to a domain.");
        }

        public GpoCollection GetAllGpos()
        {
            return new GpoCollection();
        }
    }

    public class GpoCollection : IEnumerable<Gpo>
    {
        private readonly List<Gpo> gpos = new List<Gpo>();

        public IEnumerator<Gpo> GetEnumerator() { return gpos.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return gpos.GetEnumerator(); }
    }

    public class Gpo
    {
        public string DisplayName { get; set; }
        public ComputerConfiguration Computer { get; } = new ComputerConfiguration();

        public string GenerateReport(ReportType reportType)
        {
            throw new InvalidOperationException("The computer is not joined to a domain.");
        }
    }

    public class ComputerConfiguration
    {
        public ConfigurationPolicy Policy { get; } = new ConfigurationPolicy();
    }

    public class ConfigurationPolicy
    {
        public RegistryPolicy GetRegistry(bool readOnly)
        {
            throw new InvalidOperationException("The computer is not joined to a domain.");
        }
    }

    public class RegistryPolicy
    {
    }
}
