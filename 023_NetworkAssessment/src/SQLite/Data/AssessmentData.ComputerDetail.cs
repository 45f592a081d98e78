using Utility;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.Interfaces;
using Newtonsoft.Json;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData
    {
    }
}
