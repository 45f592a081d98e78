using System;

namespace NetworkAssessment.Util.Interfaces
{
    public interface ILogger
    {
        void Error(Exception e);
        void Error(Exception e, string msg);
        void Info(string msg);
        void Error(string msg);
    }
}
