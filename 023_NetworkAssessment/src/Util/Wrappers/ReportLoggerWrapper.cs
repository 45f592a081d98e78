/*
 * Adapts the static ReportLogger to the ILogger interface; every level goes to the same log with
 * no level marker.
 */
using System;
using Ionic.Zip;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using NetworkAssessment.Util.Interfaces;

namespace NetworkAssessment.Util.Wrappers
{
  public class ReportLoggerWrapper : ILogger
  {
    public void Error(Exception e)
    {
      ReportLogger.Log(e);
    }

    /// <summary>
    /// The message is logged before the exception, so it precedes the exception text in the log.
    /// </summary>
    public void Error(Exception e, string msg)
    {
      ReportLogger.Log(msg);
      ReportLogger.Log(e);
    }

    public void Info(string msg)
    {
      ReportLogger.Log(msg);
    }

    public void Error(string msg)
    {
      ReportLogger.Log(msg);
    }
  }
}
