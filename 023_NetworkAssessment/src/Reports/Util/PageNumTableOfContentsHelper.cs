/*
 * Builds Word complex fields by hand: a table-of-contents field wrapped around content the caller
 * supplies, and a page-reference field that points at a bookmark. The constructor creates three
 * runs holding the field start, separator and end characters, and the same run objects are added
 * to each paragraph this instance builds. AddToCToDoc appends a paragraph with the start, the TOC
 * instruction and the separator, then the content as the field's shown result, then a paragraph
 * with the end character, so these steps must run in that order. GetPageNumPara returns a whole
 * page-reference field in one paragraph.
 */
using Ionic.Zip;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.Util
{
  class PageNumTableOfContentsHelper
  {
    /// <summary>
    /// Field start character; with the two runs below it gives the start, separator and end markers
    /// that bracket every field built here.
    /// </summary>
    Run StartComplexFieldRun;
    Run EndComplexFieldRun;
    Run SeperatorComlpexFieldRun;

    public PageNumTableOfContentsHelper()
    {
      //Native api's don't support these complex fields (field code, type = page). So we create them manually.
      //https://support.microsoft.com/en-us/office/field-codes-page-field-11275cc7-0ff5-4f9a-af57-28d7a3956610
      StartComplexFieldRun = new Independentsoft.Office.Word.Run();
      StartComplexFieldRun.Add(new ComplexField(ComplexFieldCharacterType.Start));

      EndComplexFieldRun = new Independentsoft.Office.Word.Run();
      EndComplexFieldRun.Add(new ComplexField(ComplexFieldCharacterType.End));

      SeperatorComlpexFieldRun = new Independentsoft.Office.Word.Run();
      SeperatorComlpexFieldRun.Add(new ComplexField(ComplexFieldCharacterType.Separator));
    }

    public void BeginToC(Independentsoft.Office.Word.WordDocument doc)
    {
      //add a toc to the document, following this: https://devblogs.microsoft.com/openxmldeveloper/word-table-of-contents-with-named-anchors-522fc6d87278/
      var tocRun = new Independentsoft.Office.Word.Run();
      var toc = new FieldCode(new TableOfContents());
      tocRun.Add(toc);
      var startComplexFieldParagraph = new Paragraph();
      startComplexFieldParagraph.Add(StartComplexFieldRun);
      startComplexFieldParagraph.Add(tocRun);
      // The separator ends the instruction part, so body content added between this paragraph and
      // the one from EndToC becomes the field's displayed result.
      startComplexFieldParagraph.Add(SeperatorComlpexFieldRun);

      OfficeWordAPIUtil.SetPageBreakParagraphSpacing(startComplexFieldParagraph);

      doc.Body.Add(startComplexFieldParagraph);

    }

    public void EndToC(Independentsoft.Office.Word.WordDocument doc)
    {
      var endComplexFieldParagraph = new Paragraph();
      endComplexFieldParagraph.Add(EndComplexFieldRun);
      OfficeWordAPIUtil.SetPageBreakParagraphSpacing(endComplexFieldParagraph);
      doc.Body.Add(endComplexFieldParagraph);
    }

    public void AddToCToDoc(Independentsoft.Office.Word.IBlockContent tocContent, Independentsoft.Office.Word.WordDocument doc)
    {
      //see https://docs.microsoft.com/en-us/office/open-xml/how-to-update-the-fields-in-a-document?redirectedfrom=MSDN
      BeginToC(doc);
      // The cast throws InvalidCastException when tocContent does not also implement
      // IBlockElement.
      doc.Body.Add((IBlockElement)tocContent);
      EndToC(doc);
    }

    public Paragraph GetPageNumPara(string bookMarkId, bool bold = false, bool italic = false, bool appendRightTag = false)
    {
      var startComplexFieldPara = new Paragraph();
      // appendRightTag puts a tab before the number so it stands at the paragraph's right tab stop.
      if (appendRightTag) { var tabRun = new Independentsoft.Office.Word.Run(); tabRun.Add(new Independentsoft.Office.Word.Tab()); startComplexFieldPara.Add(tabRun); }
      startComplexFieldPara.Add(StartComplexFieldRun);
      var pageField = new PageReference();
      pageField.Value = bookMarkId;
      var pageNumRun = new Independentsoft.Office.Word.Run();
      pageNumRun.Add(new FieldCode(pageField));
      if (bold)
      {
        pageNumRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
      }
      if (italic)
      {
        pageNumRun.Italic = Independentsoft.Office.ExtendedBoolean.True;
      }
      startComplexFieldPara.Add(pageNumRun);
      startComplexFieldPara.Add(SeperatorComlpexFieldRun);
      // Separator and end follow at once, so the field holds no cached page number and shows one
      // only after the document's fields are updated.
      startComplexFieldPara.Add(EndComplexFieldRun);
      return startComplexFieldPara;
    }

  }
}
