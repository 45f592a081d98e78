/*
 * Builds a Word questionnaire from a survey model, as a byte array, a file or any output stream,
 * optionally pre-filled with stored responses. GenerateSurveyTemplateDocument creates the
 * document, page section and styles, then lets the report style add headers, footers and a cover
 * table. It then adds an optional instructions page and hands each category to AddCategoryTable,
 * which renders each enabled topic through AddTopicTable. AddTopicTable picks a content control
 * from the GetForm* builders and recurses into follow-up topics. The report style is held in a
 * static field that each generation overwrites, so every call in this class shares it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.CustomMarkup;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Reports;
using NetworkAssessment.style;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Survey.Reports
{
  public class SurveyResponseDocx
  {
    public static string alternateRowColor = "FFFFDC";
    public static string domianHeadingSize = "28";
    public static string domianHeadingColor = "555555";
    public static bool withHyperLinks = true;
    public static string[] printerExcludes = new string[] { "xps", "document image", "snagit", "fax" };
    public static string _defaultFontName = "Calibri";
    public static int tableFontSize = 18;

    /// <summary>
    /// Dark gray used by CreateStyles as the default text color of every run without its own color.
    /// </summary>
    public static Color _gray65 = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
    public static Color _black = new Color(System.Drawing.Color.Black);
    public static Color hyperLinkColor = new Color("Blue");
    public static int _spacesBetweenSections = 5;

    /// <summary>
    /// Set at the start of GenerateSurveyTemplateDocument and read there for page size, headers,
    /// footers and the cover table.
    /// </summary>
    private static IReportStyle _reportStyle = null;

    public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
    public static System.Drawing.Color _altRowColor = System.Drawing.Color.FromArgb(255, 255, 220);


    /// <summary>
    /// Builds a named paragraph style with light background shading, a thin bottom rule in the text
    /// color, the theme's major fonts and the given size; CreateStyles registers it under a name
    /// that AddParagraph calls can then refer to.
    /// </summary>
    public static Independentsoft.Office.Word.Styles.Style CreateStyle(string name, int fontSize, Color runColor)
    {
      Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style
      {
        ID = name,
        Name = name,
        Type = StyleType.Paragraph,
        Primary = Independentsoft.Office.ExtendedBoolean.False,
        UserInterfacePriority = 9
      };

      // Clear shading with a white fill, also bound to the Background1 theme color with a tint of
      // 15.
      style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
      style.ParagraphProperties.Shading.BackgroundColor = new Color("White");
      style.ParagraphProperties.Shading.BackgroundThemeColor = ThemeColor.Background1;
      style.ParagraphProperties.Shading.BackgroundThemeColorTint = 15;

      // The rule under the paragraph takes the same color as the text.
      BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.Single);
      bottomBorder.Space = 2;
      bottomBorder.Width = 4;
      bottomBorder.Color = runColor;
      style.ParagraphProperties.BottomBorder = bottomBorder;

      style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;

      Spacing spacing = new Spacing();
      spacing.After = 200;
      spacing.Line = 240;
      spacing.LineRule = LineSpacingRule.Auto;
      style.ParagraphProperties.Spacing = spacing;


      style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
      style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidi;

      style.RunProperties.Spacing = 5;
      style.RunProperties.FontKern = 28;
      style.RunProperties.FontSize = fontSize;
      style.RunProperties.ComplexScriptFontSize = fontSize;
      style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
      
      style.RunProperties.Color = new RunContentColor(runColor);

      return style;
    }

    /// <summary>
    /// Same as CreateStyle except that the paragraph gets a plain fill in the given background
    /// color and no bottom rule.
    /// </summary>
    public static Independentsoft.Office.Word.Styles.Style CreateStyleWithBackground(string name, int fontSize, string fontName, Color runColor, System.Drawing.Color backgroundColor)
    {
      Independentsoft.Office.Word.Styles.Style style = new Independentsoft.Office.Word.Styles.Style
      {
        ID = name,
        Name = name,
        Type = StyleType.Paragraph,
        Primary = Independentsoft.Office.ExtendedBoolean.False,
        UserInterfacePriority = 9
      };

      style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear)
      {
        BackgroundColor = new Color(backgroundColor)
      };
      
      Spacing spacing = new Spacing();
      spacing.After = 200;
      spacing.Line = 240;
      spacing.LineRule = LineSpacingRule.Auto;
      style.ParagraphProperties.Spacing = spacing;


      style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorAscii;
      style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidi;

      style.RunProperties.Spacing = 5;
      style.RunProperties.FontKern = 28;
      style.RunProperties.FontSize = fontSize;
      style.RunProperties.ComplexScriptFontSize = fontSize;
      style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;

      style.RunProperties.Color = new RunContentColor(runColor);

      return style;
    }

    /// <summary>
    /// Renders into an in-memory stream and returns its contents; failures are caught inside
    /// GenerateSurveyTemplateDocument, so the caller then gets whatever bytes were written.
    /// </summary>
    public static byte[] GenerateSurveyTemplateDocumentBytes(IReportStyle reportStyle, Model.Survey data, bool populateResponses = false)
    {
      MemoryStream memoryStream = new MemoryStream();
      GenerateSurveyTemplateDocument(reportStyle, memoryStream, data, populateResponses);
      return memoryStream.ToArray();
    }

    public static void GenerateSurveyTemplateDocumentFile(string fileName, IReportStyle reportStyle, Model.Survey data, bool populateResponses = false)
    {
      // FileMode.Create replaces any existing file at that path.
      FileStream fileStream = new FileStream(fileName, FileMode.Create);
      GenerateSurveyTemplateDocument(reportStyle, fileStream, data, populateResponses);
      fileStream.Flush();
      fileStream.Close();
    }

    /// <summary>
    /// Main entry point: every other public builder here writes into the document this method
    /// creates, in the order laid out below.
    /// </summary>
    public static void GenerateSurveyTemplateDocument(IReportStyle reportStyle, Stream outStream, Model.Survey data, bool populateResponses = false)
    {
      _reportStyle = reportStyle;

      // Save the current culture so that it can be restored properly.
      System.Globalization.CultureInfo startingCulture = Thread.CurrentThread.CurrentCulture;

      try
      {
	      var doc = new WordDocument();

        // All generated documents use the same shared margin settings.
        var margins = global::NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
        var section = new Section() ;
        		section.PageMargins = margins;
        		
        section.PageSize = _reportStyle.GetPortraitPageSize();

	      doc.Body.Section = section; 
	      
        // Must run before any AddParagraph call that names a Heading style, because those styles
        // are defined here.
        CreateStyles(doc);
       
        
        /* Update all sectionnumbers in survey and section numbers in topics based on their order */
        data.PopulateCategoryTopicSectionNumbersIfNotFilled();
        // Used both upper-cased in the header and as the first entry of the report name list.
        string reportTitle = data.GetModuleDescription();

        if (reportStyle != null)
        {
          // The report style adds the headers and footers first, then the cover table that uses
          // ReportName.
          _reportStyle.HeaderPadding = 81;
          _reportStyle.SetHeadersAndFooters(doc, !string.IsNullOrEmpty(data.Name)? data.Name : "", reportTitle.ToUpper());
          _reportStyle.ReportName = new List<string>() {reportTitle, !string.IsNullOrEmpty(data.Name) ? data.Name : ""};
          _reportStyle.AddCoverTable(doc);
        }
        
        // Survey content always starts on a new page after the cover.
        OfficeApiUtil.AddPageBreak(doc);

        // The instructions page is added only when the survey has instruction text.
        if (!string.IsNullOrEmpty(data.Instructions))
        {
          AddInstructionsPage(doc, data);
        }

        AddTemplateTable(doc, data, populateResponses);

	      doc.Save(outStream);
      }
      catch(Exception e)
      {
        // Exceptions are written to the console and not rethrown, so callers receive no error
        // signal.
        Console.WriteLine(e.ToString());
      }
      // Runs after both success and a caught exception, so the culture is restored either way.
      Thread.CurrentThread.CurrentCulture = startingCulture;
    }

    /// <summary>
    /// Writes a Heading11 title, then the survey instructions as left-aligned 22-size Calibri text,
    /// each followed by one empty paragraph.
    /// </summary>
    public static void AddInstructionsPage(WordDocument doc, Model.Survey data)
    {
      // Add the section title to the document
      OfficeApiUtil.AddParagraph(doc, "Instructions", "Heading11", _defaultFontName);
      OfficeApiUtil.AddEmptyParagraph(doc, 1);

      OfficeApiUtil.AddParagraph(doc, data.Instructions, HorizontalAlignmentType.Left, "Calibri", 22, false, true);
      OfficeApiUtil.AddEmptyParagraph(doc, 1);
    }

    /// <summary>
    /// Keeps only categories that have topics and puts a page break before each kept category
    /// except the first. A category whose topics are all disabled still counts toward that rule but
    /// adds no content. Example: categories A, B (no topics), C (all topics disabled) and D give A,
    /// break, nothing, break, D.
    /// </summary>
    public static void AddTemplateTable(WordDocument doc, Model.Survey data, bool populateResponses)
    {
      List<Category> filteredCategories = new List<Category>();
      foreach (Category category in data.Categories)
      {
        if (category.Topics.Count > 0)
        {
          filteredCategories.Add(category);
        }
      }
      
      int cntr = 0;
      foreach (Category category in filteredCategories)
      {
        if (cntr != 0)
        {
          OfficeApiUtil.AddPageBreak(doc);
        }
        List<Topic> enabledTopics = category.Topics.FindAll(item => item.Enabled);
        if (enabledTopics != null && enabledTopics.Count > 0)
        {
          AddCategoryTable(doc, category, populateResponses);
        }
        cntr++;
      }
    }

    /// <summary>
    /// Builds a rich-text content control for a free-form answer. The tag is the topic id followed
    /// by its tags, joined by pipes; for id 7 with tags a and b it is "7|a|b". The trailing pipe is
    /// always trimmed, so with no tags it is "7".
    /// </summary>
    public static StructuredDocumentTag GetFormTextBox(Topic topic, bool populateResponses, Indentation indentation = null)
    {
      StructuredDocumentTag tag = new StructuredDocumentTag();
      StringBuilder tagBuilder = new StringBuilder();
      tagBuilder.Append(topic.Id).Append("|");
      if (topic.Tags != null){
        foreach(string tag_ in topic.Tags){
          tagBuilder.Append(tag_).Append("|");
        }
      }
      if (tagBuilder.Length > 0){
        tagBuilder.Length =  tagBuilder.Length - 1;
      }
      tag.Properties.Tag = tagBuilder.ToString();
      tag.Properties.Alias = topic.Name;

      // The placeholder text is used unless responses are being populated and the stored response
      // is not blank.
      string copyStr = !(populateResponses && !string.IsNullOrWhiteSpace(topic.Response)) ? "Enter response here" : topic.Response;
      // Each line of the response becomes its own paragraph inside the control, and each run is
      // shaded pale yellow.
      string[] lines = copyStr.Split(new string[] { "\n" }, StringSplitOptions.None);
      Color c = new Color(System.Drawing.Color.FromArgb(251, 250, 174));
      foreach(string line in lines){
        Run run = new Run();
        run.Shading = new Shading() {
                      PatternColor = c, 
                      Pattern = ShadingPattern.Solid,
                      BackgroundColor = c.Clone()
                    };
        run.AddText(line);
        Paragraph paragraph = new Paragraph();
        paragraph.Add(run);
        if (indentation != null)
        {
          paragraph.Indentation = indentation;
        }
	      tag.Content.Add(paragraph);
      }
      
      return tag;
    }

    /// <summary>
    /// Builds a drop-down content control offering Yes and No, with stored values YES and NO.
    /// </summary>
    public static StructuredDocumentTag GetFormYesNoChoice(Topic topic, bool populateResponses, Indentation indentation = null)
    {
      StructuredDocumentTag tag = new StructuredDocumentTag();
      StringBuilder tagBuilder = new StringBuilder();
      tagBuilder.Append(topic.Id);
      // A pipe is appended only when tags exist; for id 7 and no tags the tag stays "7", which
      // matches the format of the other builders.
      if (topic.Tags != null){
        tagBuilder.Append("|");
        foreach(string tag_ in topic.Tags){
          tagBuilder.Append(tag_).Append("|");
        }
        if (tagBuilder.Length > 0){
          tagBuilder.Length =  tagBuilder.Length - 1;
        }
      }
      tag.Properties.Tag = tagBuilder.ToString();
      tag.Properties.Alias = topic.Name;
      
      tag.Properties.DropDownList = new DropDownList();
      DropDownListItem item1 = new DropDownListItem();
      item1.DisplayText = "Yes";
      item1.Value = "YES";
      DropDownListItem item2 = new DropDownListItem();
      item2.DisplayText = "No";
      item2.Value = "NO";
      tag.Properties.DropDownList.Items.Add(item1);
      tag.Properties.DropDownList.Items.Add(item2);
      
      Run run= new Run();
      string copyStr = "Select Yes or No.";
      // A stored response of "checked" or "unchecked", in any letter case, is shown as Yes or No;
      // any other response keeps the placeholder.
      if (populateResponses && !string.IsNullOrWhiteSpace(topic.Response))
      {
        if (topic.Response.ToLower() == "checked")
          copyStr = "Yes";
        else if (topic.Response.ToLower() == "unchecked")
          copyStr = "No";
      }
      run.AddText(copyStr);
      Color c = new Color(System.Drawing.Color.FromArgb(251, 250, 174));
      run.Shading = new Shading() {
                      PatternColor = c, 
                      Pattern = ShadingPattern.Solid,
                      BackgroundColor = c.Clone()
                    };
      Paragraph paragraph = new Paragraph();
      paragraph.Add(run);
      if (indentation != null)
      {
        paragraph.Indentation = indentation;
      }
      tag.Content.Add(paragraph);

      return tag;
    }

    /// <summary>
    /// Builds a drop-down content control whose items use each choice as both display text and
    /// value; when populated, the stored response is shown as it is, whether or not it matches a
    /// choice.
    /// </summary>
    public static StructuredDocumentTag GetFormChoice(Topic topic, List<string> choices, bool populateResponses, Indentation indentation = null)
    {
      StructuredDocumentTag tag = new StructuredDocumentTag();
      StringBuilder tagBuilder = new StringBuilder();
      tagBuilder.Append(topic.Id).Append("|");
      if (topic.Tags != null){
        foreach(string tag_ in topic.Tags){
          tagBuilder.Append(tag_).Append("|");
        }
      }
      if (tagBuilder.Length > 0){
        tagBuilder.Length =  tagBuilder.Length - 1;
      }
      tag.Properties.Tag = tagBuilder.ToString();
      tag.Properties.Alias = topic.Name;
      
      tag.Properties.DropDownList = new DropDownList();
      foreach(string choice in choices)
      {
        DropDownListItem item = new DropDownListItem();
        item.DisplayText = choice;
        item.Value = choice;
        tag.Properties.DropDownList.Items.Add(item);
      }
      
      Run run= new Run();
      string copyStr = !(populateResponses && !string.IsNullOrWhiteSpace(topic.Response))?"Choose an answer.":topic.Response;
      run.AddText(copyStr);
      Color c = new Color(System.Drawing.Color.FromArgb(251, 250, 174));
      run.Shading = new Shading() {
                      PatternColor = c, 
                      Pattern = ShadingPattern.Solid,
                      BackgroundColor = c.Clone()
                    };
      Paragraph paragraph = new Paragraph();
      paragraph.Add(run);
      if (indentation != null)
      {
        paragraph.Indentation = indentation;
      }
      tag.Content.Add(paragraph);

      return tag;
    }

    /// <summary>
    /// Renders one topic as a borderless full-width table, adds it to the document body, then
    /// renders its follow-up topics recursively, each below the one before. The index gives both
    /// the number shown and the indentation.
    /// </summary>
    public static void AddTopicTable(WordDocument doc, Topic topic, string index, bool isFollowUp, string followupHeader, bool populateResponses)
    {
      var topicTable = new Table(StandardBorderStyle.None);
      topicTable.Width = new Width(TableWidthUnit.Percent, 100);

      Indentation topicIndentation = new Indentation();

      // Depth is the number of dots in the index: "2.3.1" gives level 2 and a left indentation of
      // 1000, while a top-level "2" gets none.
      int level = index.Split(new char[]{'.'}).Length - 1;
      if (level > 0){
        topicIndentation.Left = level*500;
      }
      
      int[] topicGridWidths = new int[100];
      // Heading row.
      string topicName = index + ". " + topic.Name;
      // Follow-up topics use size 16 and top-level topics use size 20.
      var topic_name_paragraph = OfficeApiUtil.CreateParagraph(topicName, HorizontalAlignmentType.Left, _defaultFontName, isFollowUp?16:20, true, false);
      topic_name_paragraph.Indentation = topicIndentation;
      
      // A follow-up gets a row with the "Follow-up:" label and the condition text, then its
      // numbered name.
      if (isFollowUp)
      {
        Paragraph followUpNameParagraph = new Paragraph();
        followUpNameParagraph.Indentation = topicIndentation;
        Run followUpLabelName = OfficeApiUtil.CreateRun("Follow-up: ", _defaultFontName, 18, true, true);
        Run followUpName = OfficeApiUtil.CreateRun(followupHeader, _defaultFontName, 18, false, true);
        followUpNameParagraph.Add(followUpLabelName);
        followUpNameParagraph.Add(followUpName);
        OfficeApiUtil.AddRowToTable(topicTable, new Paragraph[] { followUpNameParagraph }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left }, _defaultFontName, 16, true, false, topicGridWidths, ShadingPattern.Clear);
        OfficeApiUtil.AddRowToTable(topicTable, new Paragraph[] { topic_name_paragraph }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left }, _defaultFontName, 16, true, false, topicGridWidths, ShadingPattern.Clear);
      }
      else
      {
        // Top-level topics start with a blank spacer row, and SetRowBorders applies its border
        // setting to that row alone.
        Paragraph priorRow = new Paragraph();
        priorRow.Indentation = topicIndentation;
        priorRow.Add(new Run(" "));
        Row row2 = OfficeApiUtil.AddRowToTable(topicTable, new Paragraph[] { priorRow }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left }, _defaultFontName, 20, true, false, topicGridWidths, ShadingPattern.Clear);
        OfficeApiUtil.AddRowToTable(topicTable, new Paragraph[] { topic_name_paragraph }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left }, _defaultFontName, 20, true, false, topicGridWidths, ShadingPattern.Clear);
        OfficeApiUtil.SetRowBorders(row2, true, false, false, false);
      }

      if (!string.IsNullOrEmpty(topic.Note))
      {
        // Each note line becomes a light-gray row of size 16. A last empty piece is skipped, so
        // "a" + NewLine + "b" + NewLine gives two rows, not three.
        string[] lines = topic.Note.Split(new string[] {System.Environment.NewLine}, StringSplitOptions.None);
        for(int i = 0; i < lines.Length; i++)
        {
          string line = lines[i];
          if (i == lines.Length-1 && string.IsNullOrEmpty(line))
            break;
          Paragraph paragraph = new Paragraph();
          paragraph.Indentation = topicIndentation;
          Run run = new Run(line);
          run.Color = new RunContentColor(new Color(System.Drawing.Color.FromArgb(191,191,191)));
          run.FontSize = 16;
          paragraph.Add(run);
          OfficeApiUtil.AddRowToTable(topicTable, new Paragraph[] { paragraph }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left }, _defaultFontName, 20, true, false, topicGridWidths, ShadingPattern.Clear);
        }
      }
      // Heading row
      var iTextEx = string.Empty;
      // The instructions row is always added, as an empty paragraph when the topic has no
      // instructions.
      if (!string.IsNullOrEmpty(topic.Instructions)) {
        iTextEx = topic.Instructions;
      }
      var iText = OfficeApiUtil.CreateParagraph(iTextEx, HorizontalAlignmentType.Left, _defaultFontName, isFollowUp?16:20, false, false);
      iText.Indentation = topicIndentation;
      OfficeApiUtil.AddRowToTable(topicTable, new Paragraph[] { iText }, new HorizontalAlignmentType[] { HorizontalAlignmentType.Left }, _defaultFontName, isFollowUp?16:20, false, false, topicGridWidths, ShadingPattern.Clear);

      // The response row holds the control for free-form, checklist and multiple-choice topics;
      // for other styles its cell stays empty.
      Row row = new Row();
      Cell cell = new Cell();
      if (topic.Style == SurveyHelper.TopicStyle.FreeForm)
      {
        cell.Content.Add(GetFormTextBox(topic, populateResponses, topicIndentation));
      }
      else if (topic.Style == SurveyHelper.TopicStyle.CheckList)
      {
        cell.Content.Add(GetFormYesNoChoice(topic, populateResponses, topicIndentation));
      }
      else if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice)
      {
        List<string> choices = new List<string>();
        foreach(var choice in topic.Choices)
        {
          choices.Add(choice.Label);
        }
        cell.Content.Add(GetFormChoice(topic, choices, populateResponses, topicIndentation));
      }
      cell.Width = new Width(){Type = TableWidthUnit.Percent, Value =  100};
      row.Content.Add(cell);
      topicTable.Content.Add(row);

      doc.Body.Add(topicTable);
      
      // One counter numbers all follow-ups of this topic in sequence across every choice or
      // branch. Example: topic "3.2" with two follow-ups under choice A and one under B gives
      // 3.2.1, 3.2.2 and 3.2.3.
      int fukp = 1;
      if (topic.Style == SurveyHelper.TopicStyle.MultipleChoice)
      {
        if (topic.Choices != null)
        {
          foreach (var choice in topic.Choices)
          {
            if (choice.FollowUpTopics != null)
            {
              foreach (var followUp in choice.FollowUpTopics)
              {
                var followUpSectionNumber = $"{index}.{fukp}";
                AddTopicTable(doc, followUp, followUpSectionNumber, true, $"If you responded '{choice.Label}'", populateResponses);
                fukp++;
              }
            }
          }
        }
      }
      else if (topic.Style == SurveyHelper.TopicStyle.FreeForm)
      {
        // Follow-ups for a blank answer are numbered before those for a non-blank answer.
        if (topic.BlankResponseFollowUpTopics != null)
        {
          foreach (var followUp in topic.BlankResponseFollowUpTopics)
          {
            var followUpSectionNumber = $"{index}.{fukp}";
            AddTopicTable(doc, followUp, followUpSectionNumber, true, $"If you responded with no answer", populateResponses);
            fukp++;
          }
        }
        if (topic.NotBlankResponseFollowUpTopics != null)
        {
          foreach (var followUp in topic.NotBlankResponseFollowUpTopics)
          {
            var followUpSectionNumber = $"{index}.{fukp}";
            AddTopicTable(doc, followUp, followUpSectionNumber, true, $"If you responded with an answer", populateResponses);
            fukp++;
          }
        }
      }
      else if (topic.Style == SurveyHelper.TopicStyle.CheckList)
      {
        // Follow-ups for a yes answer are numbered before those for a no answer.
        if (topic.CheckedFollowUpTopics != null)
        {
          foreach (var followUp in topic.CheckedFollowUpTopics)
          {
            var followUpSectionNumber = $"{index}.{fukp}";
            AddTopicTable(doc, followUp, followUpSectionNumber, true, $"If you responded yes", populateResponses);
            fukp++;
          }
        }
        if (topic.UncheckedFollowUpTopics != null)
        {
          foreach (var followUp in topic.UncheckedFollowUpTopics)
          {
            var followUpSectionNumber = $"{index}.{fukp}";
            AddTopicTable(doc, followUp, followUpSectionNumber, true, $"If you responded no", populateResponses);
            fukp++;
          }
        }
      }
      else if (topic.Style == SurveyHelper.TopicStyle.Table)
      {
        // add a paragraph and then continue on with the table.
        OfficeApiUtil.AddEmptyParagraph(doc);
        // Table-style topics get their details from SurveyResults after an empty paragraph,
        // instead of a control in the response row.
        SurveyResults.GDPRTopicDetails(doc, topic, false, populateResponses, "", false);
      }
    }

    /// <summary>
    /// Writes a Heading11 heading from the section number and name, then the category instructions,
    /// then each enabled topic followed by an empty paragraph.
    /// </summary>
    public static void AddCategoryTable(WordDocument doc, Category category, bool populateResponses)
    {
      OfficeApiUtil.AddParagraph(doc, $"{category.SectionNumber} {category.Name}", "Heading11", _defaultFontName);
      OfficeApiUtil.AddEmptyParagraph(doc, 1);

      OfficeApiUtil.AddParagraph(doc, category.Instructions, HorizontalAlignmentType.Left, "Calibri", 22, false, true);
      OfficeApiUtil.AddEmptyParagraph(doc, 1);

      int cCnt = 0;
      foreach (var topic in category.Topics)
      {
        if (!topic.Enabled)
          continue;
     
        if (cCnt> Globals.INFORM_MAXTOPICS_PER_CATEGORY )
          break;

        // The topic's section number, filled in earlier by
        // PopulateCategoryTopicSectionNumbersIfNotFilled, is used both as the label and for the
        // depth of indentation.
        AddTopicTable(doc, topic, topic.SectionNumber, false, string.Empty, populateResponses);
        OfficeApiUtil.AddEmptyParagraph(doc, 1);
      }
      OfficeApiUtil.AddEmptyParagraph(doc, 1);
    }
      /// <summary>
      /// Replaces the document's style definitions with the three custom heading styles and sets
      /// the defaults that every paragraph without a style inherits.
      /// </summary>
      public static void CreateStyles(WordDocument doc)
      {
        StyleDefinitions styleDefinitions = new StyleDefinitions();
      
        Independentsoft.Office.Word.Styles.Style s1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
        styleDefinitions.Styles.Add(s1);
        Independentsoft.Office.Word.Styles.Style s2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
        styleDefinitions.Styles.Add(s2);
        Independentsoft.Office.Word.Styles.Style s3 = CreateStyle("Heading31", 16, _black);
        styleDefinitions.Styles.Add(s3);

        styleDefinitions.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
        styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
        styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
        // Zero spacing after by default, so unstyled paragraphs sit directly below one another.
        styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };

        doc.StyleDefinitions = styleDefinitions;
      }
  }
}
