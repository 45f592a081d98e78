/*
 * Adds a PCI issue type to IssueDetail and supplies a comparer that sorts details by ascending
 * Score.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace NetworkAssessment.Util
{

  [Serializable]
  public class PciIssueDetail : IssueDetail
  {
    public Issue.PciIssueType IssueType { get; set; }

  }

  class PciIssueDetailComparer : IComparer<PciIssueDetail>
  {
    /// <summary>
    /// A null argument makes the Score access throw, and the empty catch turns that into 0, so the
    /// pair compares as equal.
    /// </summary>
    public int Compare(PciIssueDetail x, PciIssueDetail y)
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
