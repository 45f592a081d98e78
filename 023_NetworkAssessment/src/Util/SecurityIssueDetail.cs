/*
 * Adds a security issue type to IssueDetail and supplies a comparer that orders details from
 * lowest to highest Score.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{

  [Serializable]
  public class SecurityIssueDetail : IssueDetail
  {
    public Issue.SecurityIssueType IssueType { get; set; }

  }

  class SecurityIssueDetailComparer : IComparer<SecurityIssueDetail>
  {
    /// <summary>
    /// If either argument is null, the Score access throws and the catch makes the result 0, so the
    /// two rank as equal.
    /// </summary>
    public int Compare(SecurityIssueDetail x, SecurityIssueDetail y)
    {
      try
      {
        var xScore = x.Score;
        var yScore = y.Score;
        if (xScore != yScore)
          return xScore - yScore;
      }
      catch { }
      return 0;
    }
  }
}
