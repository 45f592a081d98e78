/*
 * Counts domain controllers across every domain in this.domains by adding up the sizes of the
 * lists GetDomainControllers returns for each domain id.
 */
using Utility;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.Interfaces;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
        public int GetControllersCount()
        {
            int returnValue = 0;
            foreach(var d in this.domains)
            {
                returnValue += this.GetDomainControllers(d.id).Count;
            }
            return returnValue;
        }
    }
}
