using Utility;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.Interfaces;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
    }
}
