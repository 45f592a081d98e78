/*
 * Describes which domain controller holds an FSMO role. The constructor reads the raw role key
 * from column 0 and the controller from column 1. It then replaces a known key with a readable
 * name and marks it as domain-specific or forest-wide. Matching uses Role, which by then holds the
 * readable name.
 */
using System.Data;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment
{
    public class FsmoRole : Diffable
    {
        public FsmoRole()
        {

        }

        public FsmoRole(DataRow row)
        {
            Role = SQLiteDatabase.GetStringFromDataRow(row, 0);
            DomainController = SQLiteDatabase.GetStringFromDataRow(row, 1);
            // Known keys are PdcRole, RidRole and InfrastructureRole, which are domain-specific,
            // and SchemaRole and NamingRole, which are forest-wide. Any other key keeps its raw
            // text, and BestPractice keeps the enum's default value.
            if (Role == "PdcRole")
            {
                Role = "PDC Emulator";
                BestPractice = FsmoBestPractice.DomainSpecific;
            }
            else if (Role == "RidRole")
            {
                Role = "Relative ID (RID) Master";
                BestPractice = FsmoBestPractice.DomainSpecific;
            }
            else if (Role == "InfrastructureRole")
            {
                Role = "Infrastructure Master";
                BestPractice = FsmoBestPractice.DomainSpecific;
            }
            else if (Role == "SchemaRole")
            {
                Role = "Schema Master";
                BestPractice = FsmoBestPractice.ForestWide;
            }
            else if (Role == "NamingRole")
            {
                Role = "Domain Naming Master";
                BestPractice = FsmoBestPractice.ForestWide;
            }
        }

        private string role;
        public string Role
        {
            get { return role; }
            set { role = value; }
        }

        private string domainController;
        public string DomainController
        {
            get { return domainController; }
            set { domainController = value; }
        }

        private FsmoBestPractice bestPractice;
        public FsmoBestPractice BestPractice
        {
            get { return bestPractice; }
            set { bestPractice = value; }
        }

        public override string[] GetMatchProperties()
        {
            return new string[] { "Role" };
        }
    }
}
