/*
 * Holds one display row of an application table as plain public fields: a combined
 * name-and-version label, the separate name and numeric version, an action text, a computer count
 * and a percentage that is already formatted as text.
 */
namespace NetworkAssessment.Reports.ClientProgressReports
{
    public class ApplicationDataTableRow
    {
        public string NameVersion = "";
        public string Name = "";
        /// <summary>
        /// The -1 default never survives construction, because the only constructor assigns every
        /// field.
        /// </summary>
        public decimal Version = -1;
        public string Action = "";
        public int NumberComputers = 0;
        public string PercentComputers = "";

        public ApplicationDataTableRow(
            string nameVersion,
            string name,
            decimal version,
            string action,
            int numberComputers,
            string percentComputers
        )
        {
            NameVersion = nameVersion;
            Name = name;
            Version = version;
            Action = action;
            NumberComputers = numberComputers;
            PercentComputers = percentComputers;
        }
    }
}
