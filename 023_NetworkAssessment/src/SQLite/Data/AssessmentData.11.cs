using System;

using Utility;
using NetworkAssessment.SQLite.Data.Interfaces;
using NetworkAssessment.style;

namespace NetworkAssessment.SQLite.Data
{
    public partial class AssessmentData : IDisposable
    {
    }
}
