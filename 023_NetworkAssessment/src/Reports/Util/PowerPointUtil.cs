/*
 * Adds one text box of prepared-by paragraphs to a slide's shape tree, always built by
 * OfficeWordAPIUtil.GetShape with the same position and size arguments.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Presentation;
using Independentsoft.Office.Presentation.Drawing;

namespace NetworkAssessment.Reports.Util
{
  public static class PowerPointUtil
  {
    //inspired by: https://stackoverflow.com/questions/20525266/how-do-you-insert-a-date-stamp-on-a-powerpoint-slide-using-openxml-sdk
    internal static void AddPreparedByShape(GroupShape shapeTree, string preparedBy, TextParagraph paragraph2, TextParagraph paragraph3, TextParagraph paragraph4, TextParagraph paragraph5)
    {
      Shape drawingShape;

      // A blank preparedBy, or the literal "PreparedBy" in any letter case, drops paragraph4 and
      // paragraph5; for example "preparedby" gives a two-paragraph box, while any other non-blank
      // text gives a four-paragraph one.
      if (!String.IsNullOrWhiteSpace(preparedBy) && !preparedBy.Equals("PreparedBy", StringComparison.InvariantCultureIgnoreCase))
      {
        drawingShape = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2, paragraph3, paragraph4, paragraph5 }, 1.5, 4.25, 7, 1.92);
      }
      else
      {
        drawingShape = OfficeWordAPIUtil.GetShape(new List<TextParagraph> { paragraph2, paragraph3 }, 1.5, 4.25, 7, 1.92);
      }

      shapeTree.Elements.Add(drawingShape);
    }


  }
}
