/*
 * Builds the formatting and assessment sections of a Word report with the Independentsoft library.
 * CreateListStyle and CreateStyles install a six-level bullet numbering definition, three heading
 * styles and the default run and paragraph properties on a WordDocument. The assessment methods
 * each read a Domain and append to the document body: bullet lists of groups, OUs and group
 * policies, and tables of FSMO roles, computers and OS install ages. The list methods and the FSMO
 * and computer tables cap their entries through GetMaxRows. When onlySummary is set they then add
 * a centered paragraph counting what was left out. The server and workstation aging methods filter
 * the domain's computers by OS caption and hand them to AddAgingTable, which flags outliers by
 * mean and standard deviation.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using Utility;
using Image = System.Drawing.Image;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System;

namespace NetworkAssessment.Ported
{
  public partial class ReportDocx
  {
    #region Styles and lists

    /// <summary>Create the Numbering Definitions to be used in the document.</summary>
    public static void CreateListStyle(WordDocument doc)
    {
      // Replaces any numbering definitions the document already holds with a fresh set.
      doc.NumberingDefinitions = new NumberingDefinitions();
      NumberingDefinitionInstanceCollection numberings = doc.NumberingDefinitions.Numberings;

      // The instance with ID 1 points at abstract numbering 1, built below. Paragraphs refer to
      // the instance ID, while the level formats live in the abstract definition.
      NumberingDefinitionInstance numberDef1 = new NumberingDefinitionInstance();
      numberDef1.AbstractNumberingID = 1;
      numberDef1.ID = 1;

      // Indentation is in twips (1440 per inch), so each level sits half an inch further in than
      // the one above: 720, 1440, 2160, 2880, 3600 and 4320 for levels 0 to 5.
      int indent = 720;
      int indentIncrement = 720;

      NumberingLevel level1 = new NumberingLevel();
      level1.Format = NumberingFormat.Bullet;
      level1.Level = 0;
      // Level 0 uses a filled circle glyph; levels 1 to 5 all use a lowercase "o".
      level1.Text = new NumberingLevelText("\u25CF");
      // Hanging 360 pulls the bullet back a quarter inch from the text's left edge, so at level 0
      // the bullet starts at 360 twips and the text at 720.
      level1.ParagraphProperties.Indentation = new Indentation { Left = indent, Hanging = 360 };
      indent += indentIncrement;

      NumberingLevel level2 = new NumberingLevel();
      level2.Format = NumberingFormat.Bullet;
      level2.Level = 1;
      level2.Text = new NumberingLevelText("o");
      level2.ParagraphProperties.Indentation = new Indentation { Left = indent, Hanging = 360 };
      indent += indentIncrement;

      NumberingLevel level3 = new NumberingLevel();
      level3.Format = NumberingFormat.Bullet;
      level3.Level = 2;
      level3.Text = new NumberingLevelText("o");
      level3.ParagraphProperties.Indentation = new Indentation { Left = indent, Hanging = 360 };
      indent += indentIncrement;

      NumberingLevel level4 = new NumberingLevel();
      level4.Format = NumberingFormat.Bullet;
      level4.Level = 3;
      level4.Text = new NumberingLevelText("o");
      level4.ParagraphProperties.Indentation = new Indentation { Left = indent, Hanging = 360 };
      indent += indentIncrement;

      NumberingLevel level5 = new NumberingLevel();
      level5.Format = NumberingFormat.Bullet;
      level5.Level = 4;
      level5.Text = new NumberingLevelText("o");
      level5.ParagraphProperties.Indentation = new Indentation { Left = indent, Hanging = 360 };
      indent += indentIncrement;

      NumberingLevel level6 = new NumberingLevel();
      level6.Format = NumberingFormat.Bullet;
      level6.Level = 5;
      level6.Text = new NumberingLevelText("o");
      // indent is not advanced after this level because no further level follows.
      level6.ParagraphProperties.Indentation = new Indentation { Left = indent, Hanging = 360 };

      // Levels are added in order 0 to 5, and the abstract ID set below has to equal
      // numberDef1.AbstractNumberingID for the instance to resolve.
      AbstractNumbering abs1 = new AbstractNumbering();
      abs1.Levels.Add(level1);
      abs1.Levels.Add(level2);
      abs1.Levels.Add(level3);
      abs1.Levels.Add(level4);
      abs1.Levels.Add(level5);
      abs1.Levels.Add(level6);
      abs1.ID = 1;

      // Both collections need their entry: the instance goes into Numberings and the level
      // definitions into AbstractNumberings.
      doc.NumberingDefinitions.Numberings.Add(numberDef1);
      doc.NumberingDefinitions.AbstractNumberings.Add(abs1);
    }

    /// <summary>Create the specified styles to be used with the document.</summary>
    public static void CreateStyles(WordDocument doc)
    {
      // Built fresh and assigned at the end, replacing whatever style definitions the document
      // had.
      StyleDefinitions styles = new StyleDefinitions();

      // Sizes are in half points, so Heading11 is 16 pt and Heading21 is 10 pt, both on light gray
      // shading. Heading31 is 8 pt, with a bottom border in the text colour instead of shading.
      Style style1 = CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray);
      styles.Styles.Add(style1);

      Style style2 = CreateStyleWithBackground("Heading21", 20, _defaultFontName, _black, System.Drawing.Color.LightGray);
      styles.Styles.Add(style2);

      Style style3 = CreateStyle("Heading31", 16, _black);
      styles.Styles.Add(style3);

      // Default Run Properties
      styles.DefaultProperties.RunProperties.Color = new RunContentColor(_gray65);
      // Gives 10 pt dark gray body text; the heading styles override size, colour and fonts for
      // their own paragraphs.
      styles.DefaultProperties.RunProperties.FontSize = 20; // half pts
      styles.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;

      // Default Paragraph Properties
      styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing { After = 0 };

      // Assigned last so the document receives the complete set at once.
      doc.StyleDefinitions = styles;
    }

    /// <summary>Create a new <see cref="Style"/> with the specified 
    /// attributes and return it.</summary>
    public static Style CreateStyle(string name, int fontSize, Independentsoft.Office.Word.Color runColor)
    {
      // ID and Name both take the given name, so paragraphs select this style by that string, e.g.
      // "Heading31".
      Style style = new Style();
      style.ID = name;
      style.Name = name;
      style.Type = StyleType.Paragraph;
      style.Primary = Independentsoft.Office.ExtendedBoolean.False;
      style.UserInterfacePriority = 9;

      // heading1 bottom border instance from Word documents
      BottomBorder bottomBorder = new BottomBorder(StandardBorderStyle.BoldLine1);
      bottomBorder.Space = 2;
      bottomBorder.Width = 4;
      // The border takes the same colour as the text, so the caller's runColor drives both.
      bottomBorder.Color = runColor;

      style.ParagraphProperties.BottomBorder = bottomBorder;
      style.ParagraphProperties.IgnoreSpace = Independentsoft.Office.ExtendedBoolean.False;

      // paragraph spacing
      Spacing spacing = new Spacing();
      spacing.After = 200;
      spacing.Line = 240;
      spacing.LineRule = LineSpacingRule.Auto;
      style.ParagraphProperties.Spacing = spacing;

      // fonts theme, not sure how barfed exactly
      style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
      style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.ComplexScriptThemeFont =
          Independentsoft.Office.Word.Fonts.ThemeFont.MajorComplexScript;

      // run spacing values
      style.RunProperties.Spacing = 5;
      // FontKern is a half-point threshold, so kerning applies to text of 14 pt and above.
      style.RunProperties.FontKern = 28;
      // The same half-point size goes to complex-script text, so both scripts render at one size.
      style.RunProperties.FontSize = fontSize;
      style.RunProperties.ComplexScriptFontSize = fontSize;
      style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
      style.RunProperties.Color = new RunContentColor(runColor);
      style.RunProperties.Fonts.AsciiFont = _defaultFontName;

      return style;
    }

    /// <summary>Create a new <see cref="Style"/> with the specified 
    /// attributes and return it.</summary>
    public static Style CreateStyleWithBackground(string name, int fontSize, string fontName, Independentsoft.Office.Word.Color runColor, System.Drawing.Color backgroundColor)
    {
      // Shares the ID, type, spacing and run settings of CreateStyle, but uses clear-pattern
      // shading in the given colour instead of a bottom border, and sets no explicit ASCII font.
      Style style = new Style();
      style.ID = name;
      style.Name = name;
      style.Type = StyleType.Paragraph;
      style.Primary = Independentsoft.Office.ExtendedBoolean.False;
      style.UserInterfacePriority = 9;

      style.ParagraphProperties.Shading = new Shading(ShadingPattern.Clear);
      // The System.Drawing colour is wrapped in the library's Color type, which the shading's
      // BackgroundColor takes.
      style.ParagraphProperties.Shading.BackgroundColor = new Independentsoft.Office.Word.Color(backgroundColor);

      // paragraph spacing
      Spacing spacing = new Spacing();
      spacing.After = 200;
      spacing.Line = 240;
      spacing.LineRule = LineSpacingRule.Auto;
      style.ParagraphProperties.Spacing = spacing;

      // fonts theme, not sure how barfed exactly
      style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
      style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
      style.RunProperties.Fonts.ComplexScriptThemeFont =
          Independentsoft.Office.Word.Fonts.ThemeFont.MajorComplexScript;

      // run spacing values
      style.RunProperties.Spacing = 5;
      style.RunProperties.FontKern = 28;
      style.RunProperties.FontSize = fontSize;
      style.RunProperties.ComplexScriptFontSize = fontSize;
      style.RunProperties.Bold = Independentsoft.Office.ExtendedBoolean.False;
      style.RunProperties.Color = new RunContentColor(runColor);

      return style;
    }

    #endregion

    #region Assessment

    /// <summary>
    /// Writes a level-0 line with the domain's total user count, then one level-1 line per group
    /// name with its number of distinct member display names, e.g. "Admins (3 users)".
    /// </summary>
    public static void AddActiveDirectoryList(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain)
    {
      AddListParagraph(IL8NHelper._getstring(category, "S148", "All Users") + " (" + domain.Users.Count.ToString() + " " + IL8NHelper._getstring(category, "S150", "users") + ")", 0, false, null, assessmentDoc);

      // Prepare to build OU list with users.
      Dictionary<String, List<String>> OuToUserList = new Dictionary<string, List<string>>();

      // Process groups and associate users to groups
      foreach (Group group in domain.Groups)
      {
        // Groups that share a name merge into one entry, so their members are pooled under a
        // single key.
        if (!OuToUserList.ContainsKey(group.Name))
        {
          OuToUserList.Add(group.Name, new List<string>());
        }

        List<String> usersSoFarForOu = OuToUserList[group.Name];

        foreach (User user in group.Members)
        {
          // Members are counted by DisplayName, so a user in two same-named groups, or two users
          // with one display name, count once.
          if (!usersSoFarForOu.Contains(user.DisplayName))
          {
            usersSoFarForOu.Add(user.DisplayName);
          }
        }
      }

      // Print OU findings.
      Int32 counter = 0;
      // The cap counts group entries, not users; the loop stops as soon as counter passes it.
      int maxNumberOfRows = GetMaxRows(onlySummary, OuToUserList.Keys.Count, 10);
      foreach (String OU in OuToUserList.Keys)
      {
        counter++;
        if (counter > maxNumberOfRows)
        {
          break;
        }

        // Grammar
        string userword = OuToUserList[OU].Count > 1 ? "users" : "user";

        // Only counts above 1 take "users", so both 0 and 1 read "user".
        AddListParagraph(OU + " (" + OuToUserList[OU].Count.ToString() + " " + userword + ")", 1, false, null, assessmentDoc);
      }

      if (onlySummary)
      {
        // The shortfall is the group total minus the cap: with a cap of 10 and 25 groups, 15 is
        // reported.
        int remainder = OuToUserList.Keys.Count - maxNumberOfRows;

        OfficeApiUtil.AddParagraph(assessmentDoc, remainder.ToString() + " " + IL8NHelper._getstring(category, "S152", "additional Organizational Unit") + HasS(remainder) + " " +
                                   IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
      }
    }

    /// <summary>
    /// Lists each OU under the domain name, with its GPO count and enabled count, then each of its
    /// GPOs one level deeper, passing the colour Green for enabled ones.
    /// </summary>
    public static void AddGroupPolicyList(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain)
    {
      AddListParagraph(domain.Name ?? "", 0, true, null, assessmentDoc);

      // One counter covers OU lines and GPO lines alike, so the cap limits the total number of
      // entries, not just OUs.
      Int32 counter = 0;
      int maxNumberOfRows = GetMaxRows(onlySummary, domain.Ous.Count, 10);

      foreach (Ou OU in domain.Ous)
      {
        counter++;

        if (counter > maxNumberOfRows)
        {
          break;
        }

        string ouAndSummary = OU.Name;

        int enabled = 0;
        foreach (GroupPolicy gp in OU.GroupPolicies)
        {
          // Enabled is compared as the exact string "True"; any other value, including "true",
          // counts as not enabled.
          if (gp.Enabled == "True")
          {
            enabled++;
          }
        }
        // OUs without GPOs get no parenthetical. Otherwise three GPOs with two enabled reads
        // "(3-GPO, 2-Enabled)".
        if (OU.GroupPolicies.Count > 0)
        {
          ouAndSummary += " (" + OU.GroupPolicies.Count.ToString() + "-GPO, " + enabled.ToString() + "-" + IL8NHelper._getstring(category, "S175", "Enabled") + ")";
        }

        AddListParagraph(ouAndSummary, 1, true, null, assessmentDoc);

        foreach (GroupPolicy gp in OU.GroupPolicies)
        {
          counter++;
          // This break leaves only the inner loop. The next OU then pushes counter past the cap
          // and ends the outer loop too.
          if (counter > maxNumberOfRows)
          {
            break;
          }

          if (gp.Enabled == "True")
            AddListParagraph(gp.DisplayName, 2, true, "Green", assessmentDoc);
          else
            AddListParagraph(gp.DisplayName, 2, false, null, assessmentDoc);
        }
      }

      if (onlySummary)
      {
        var remainder = counter - maxNumberOfRows;
        OfficeApiUtil.AddParagraph(assessmentDoc, remainder.ToString() + " " + IL8NHelper._getstring(category, "S155", "additional Group Policy Object") + HasS(remainder) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
      }
    }

    /// <summary>
    /// Sorts the domain's OUs and lists each as a level-1 entry followed by its count description,
    /// passing the colour Black when that description is non-empty.
    /// </summary>
    public static void AddOuList(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain)
    {
      AddListParagraph(domain.Name ?? "", 0, true, null, assessmentDoc);

      Int32 counter = 0;
      int maxNumberOfRows = GetMaxRows(onlySummary, domain.Ous.Count, 10);

      // previously not sorted.
      List<Ou> sortedOus = domain.Ous;
      // sortedOus refers to the same list as domain.Ous, so this sorts the domain's own list in
      // place by Ou's default comparison, and later readers of domain.Ous see the sorted order.
      sortedOus.Sort();

      foreach (Ou ou in sortedOus)
      {
        counter++;
        if (counter > maxNumberOfRows)
        {
          break;
        }

        string ouAndSummary = ou.Name;
        string CountDescription = ou.GetCountDescription();
        ouAndSummary += CountDescription;
        // An empty description means GetCountDescription added nothing, and the entry falls back
        // to plain formatting.
        if (CountDescription != String.Empty)
        {
          AddListParagraph(ouAndSummary, 1, true, "Black", assessmentDoc);
        }
        else
        {
          AddListParagraph(ouAndSummary, 1, false, null, assessmentDoc);
        }
      }

      if (onlySummary)
      {
        // The shortfall uses the full OU count minus the cap.
        var remainder = sortedOus.Count - maxNumberOfRows;
        OfficeApiUtil.AddParagraph(assessmentDoc, remainder.ToString() + " " + IL8NHelper._getstring(category, "S137", "additional") + " OU" + HasS(remainder) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
      }
    }

    /// <summary>
    /// Builds a three-column table of role, domain controller and best practice, one row per FSMO
    /// role up to the cap, and appends it to the body.
    /// </summary>
    public static void AddFsmoRolesTable(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain)
    {
      Table table = new Table(StandardBorderStyle.BoldLine1);

      //Table Formatting
      int[] columnWidthPercents = [34, 33, 33];

      // This heading row is row 0, so data rows start at index 1; the banding below depends on
      // that offset.
      Row headingRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S158", "Role"), IL8NHelper._getstring(category, "S159", "Domain Controller"), IL8NHelper._getstring(category, "S160", "Best Practice") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, columnWidthPercents,
                                                      ShadingPattern.Clear);

      // Add Padding inside cells on all sides
      table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);
      // 50 twips gives 2.5 pt of padding on each side.
      table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);

      AddTableHeadingRowRepeat(headingRow);

      // The loop indexes FsmoRoles up to this bound, so it has to be no larger than the role
      // count.
      var maxNumberOfRows = GetMaxRows(onlySummary, domain.FsmoRoles.Count);
      for (int i = 0; i < maxNumberOfRows; i++)
      {
        FsmoRole fsmoRole = domain.FsmoRoles[i];
        OfficeApiUtil.AddRowToTable(table, new string[] { fsmoRole.Role, fsmoRole.DomainController, fsmoRole.BestPractice.ToString() ?? "" },
                                  HorizontalAlignmentType.Center, _defaultFontName, 20, false, false, columnWidthPercents, ShadingPattern.Clear);

        // Data row i sits at table row i + 1, so odd values of i tint table rows 2, 4, 6 and so on
        // in pale yellow (255, 255, 220), giving banded rows.
        if (i % 2 == 1)
        {
          OfficeApiUtil.SetRowColor(table, i + 1, System.Drawing.Color.FromArgb(255, 255, 220));
        }
      }

      // The heading colour is applied to row 0 after all data rows exist.
      OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

      assessmentDoc.Body.Add(table);

      if (onlySummary)
      {
        int remainder = domain.FsmoRoles.Count - maxNumberOfRows;
        OfficeApiUtil.AddParagraph(assessmentDoc, remainder.ToString() + " " + IL8NHelper._getstring(category, "S161", "additional FSMO Role") + HasS(remainder) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
      }
    }

    /// <summary>
    /// Builds a five-column table of computer name, IP addresses, DNS entries, OS and last login,
    /// marking stale or unreadable logins in red. With no computers it writes a single notice
    /// instead.
    /// </summary>
    public static void AddComputersTable(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain, NetworkAssessmentModel data)
    {
      if (domain.Computers.Count > 0)
      {
        Table table = new Table(StandardBorderStyle.BoldLine1);

        //Table Formatting
        int[] columnWidthPercents = [20, 17, 20, 22, 21];

        Row headingRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S162", "Computer Name"), IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                                                                                    IL8NHelper._getstring(category, "S164", "DNS Entry"), IL8NHelper._getstring(category, "S165", "Operating System"), IL8NHelper._getstring(category, "S166", "Last Login") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false,
                                              columnWidthPercents, ShadingPattern.Clear);

        // Add Padding inside cells on all sides
        table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);
        table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);

        table.Layout = TableLayout.AutoFit;

        AddTableHeadingRowRepeat(headingRow);
        var maxNumberOfRows = GetMaxRows(onlySummary, domain.Computers.Count);
        for (int i = 0; i < maxNumberOfRows; i++)
        {
          Computer computer = domain.Computers[i];
          Paragraph para1 = new();
          try
          {
            // DateTime.Parse follows the current culture; text it can't read, or a null value,
            // lands in the catch block.
            DateTime lastLogin = DateTime.Parse(computer.LastLogin);

            DateTime RunDate = data.RunDate;
            // A run date before 2000 is taken as unset (a default DateTime has year 1), and the
            // current time is used instead.
            if (RunDate.Year < 2000)
              RunDate = DateTime.Now;

            // A login more than 30 days before the run date is stale: one 45 days back is flagged,
            // one 20 days back is not.
            if (RunDate > lastLogin.AddDays(30))
            {
              Independentsoft.Office.Word.Color red = new("Red");
              // Stale logins get the red colour plus the flag passed after the font size.
              para1 = OfficeApiUtil.CreateParagraph(computer.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, red);
            }
            else
            {
              para1 = OfficeApiUtil.CreateParagraph(computer.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 22, false, false);
            }
          }
          catch (Exception)
          {
            // An unreadable or missing LastLogin is flagged the same way as a stale one and still
            // shows its raw text.
            Independentsoft.Office.Word.Color red = new("Red");
            para1 = OfficeApiUtil.CreateParagraph(computer.LastLogin, HorizontalAlignmentType.Center, _defaultFontName, 22, true, false, red);
          }

          Paragraph para2 = OfficeApiUtil.CreateParagraph(computer.Name,
                                                 HorizontalAlignmentType.Center, _defaultFontName,
                                                 22, false, false);

          Paragraph para3 = OfficeApiUtil.CreateParagraph(computer.IpAddresses,
                                                 HorizontalAlignmentType.Center, _defaultFontName,
                                                 22, false, false);

          Paragraph para4 = OfficeApiUtil.CreateParagraph(computer.DnsEntries,
                                                 HorizontalAlignmentType.Center, _defaultFontName,
                                                 22, false, false);

          Paragraph para5 = OfficeApiUtil.CreateParagraph(computer.osBestValue,
                                                 HorizontalAlignmentType.Center, _defaultFontName,
                                                 22, false, false);

          // Cells go in heading order (name, IP addresses, DNS, OS, last login), even though the
          // last-login paragraph was built first.
          Row row = OfficeApiUtil.AddRowToTable(table, [para2,para3 , para4, para5, para1], [HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center, HorizontalAlignmentType.Center],
                                                _defaultFontName, 20, false, false, columnWidthPercents,
                                                 ShadingPattern.Clear);

          // Same banding as the FSMO table: odd values of i shade table row i + 1.
          if (i % 2 == 1)
          {
            OfficeApiUtil.SetRowColor(table, i + 1, System.Drawing.Color.FromArgb(255, 255, 220));
          }
        }

        OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);

        //"If the table cell contents do not fit into the preferred column widths, 
        //    then tables will automatically grow as needed. This attribute specifies 
        //    in twentieths of a point the smallest that any column of this table may 
        //    be set to a smaller width than that specified on the grid column. 
        OfficeApiUtil.SetColumnWidthPoints(table, 1, 2160);

        assessmentDoc.Body.Add(table);

        if (onlySummary)
        {
          int remainder = domain.Computers.Count - maxNumberOfRows;
          OfficeApiUtil.AddParagraph(assessmentDoc, remainder.ToString() + " " + IL8NHelper._getstring(category, "S167", "additional Computer") + HasS(remainder) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
        }
      }
      else
      {
        // Reached only when the domain has no computers at all; no table is added.
        OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S125", "No Computers were found."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
      }
    }



    /// <summary>
    /// Lists computers with their OS, install date and age in months. Rows above the mean plus one
    /// standard deviation turn red, and rows above the mean plus two deviations are also bold.
    /// </summary>
    public static void AddAgingTable(Independentsoft.Office.Word.WordDocument assessmentDoc, List<Computer> computers, DateTime runDate, string osType)
    {
      Table table = new Table(StandardBorderStyle.BoldLine1);

      //Table Formatting
      int[] columnWidthPercents = [25, 30, 30, 15];

      Row headingRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S146", "Computer"), IL8NHelper._getstring(category, "S165", "Operating System"),
                                                                                IL8NHelper._getstring(category, "S168", "OS Install Date"), IL8NHelper._getstring(category, "S169", "Age (months)") }, HorizontalAlignmentType.Center, _defaultFontName, 20, false, false,
                                          columnWidthPercents, ShadingPattern.Clear);

      // Add Padding inside cells on all sides
      table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);
      table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Twips, 50);

      table.Layout = TableLayout.AutoFit;
      // Full page width as a percentage; the column percents split it.
      table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percentage, 100);

      AddTableHeadingRowRepeat(headingRow);

      // Add contents
      computers.Sort(new ComputerComparerByAge());

      // add code for standard deviation
      List<double> ages = new();
      // Negative ages are skipped, so only computers with a usable install date feed the mean and
      // deviation. count is a double, so the average below uses floating-point division.
      double ageSum = 0;
      double count = 0;
      foreach (Computer computer in computers)
      {
        int age = computer.GetOsInstallAgeInMonths(runDate);
        if (age < 0)
        {
          continue;
        }
        ages.Add(System.Convert.ToDouble(age));
        ageSum += age;
        count++;
      }

      // With no usable ages the method writes a notice naming osType and returns. The table built
      // so far is not added to the body.
      if (count < 1)
      {
        OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S11", "No") + " " + osType + " " + IL8NHelper._getstring(category, "S149", "with OS Install Date information were found."),
                           HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
        return;
      }

      // For example, ages 12, 24 and 36 give a mean of 24. If the deviation is 10, rows above 34
      // turn red and rows above 44 are also bold.
      double stdev = Extend.StandardDeviation(ages);
      double average = ageSum / count;

      double outlierWarning = average + stdev;
      double outlier = average + stdev * 2;

      foreach (Computer computer in computers)
      {
        // This loop keeps the sorted order; computers without OS data or with an age of -1 get no
        // row.
        if (computer.Os == null)
        {
          continue;
        }
        var age = computer.GetOsInstallAgeInMonths(runDate);
        if (age == -1)
        {
          continue;
        }
        Row oneRow = OfficeApiUtil.AddRowToTable(table, new string[] { computer.Name, computer.osBestValue, computer.Os.InstallDate, age.ToString() ?? "" },
                                                    HorizontalAlignmentType.Center, _defaultFontName, 22, false, false, columnWidthPercents, ShadingPattern.Clear);

        // Both tests are strict, and an age past two deviations also passes the first test, so
        // such a row ends up both red and bold.
        if (age > outlierWarning)
          OfficeApiUtil.SetRowTextColor(oneRow, "Red");

        if (age > outlier)
          OfficeApiUtil.SetRowTextBoldness(oneRow, true);
      }

      // The heading colour is applied last, on row 0.
      OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
      OfficeApiUtil.SetColumnWidthPoints(table, 1, 2160);

      assessmentDoc.Body.Add(table);
    }

    /// <summary>
    /// Collects computers whose OS caption contains SERVER in any letter case and passes them to
    /// AddAgingTable with the run date and a localized label.
    /// </summary>
    public static void AddServerAgingTable(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain, NetworkAssessmentModel data)
    {
      DateTime runDate = data.RunDate;

      // put the servers in a sorted (by age) array
      List<Computer> sortedComputers = new();

      foreach (Computer computer in domain.Computers)
      {
        if (computer.Os != null)
        {
          // Upper-casing makes the match case-insensitive, so "Windows Server" and "windows
          // server" both qualify. Computers with no OS or an empty caption are left out of both
          // the server and workstation tables.
          if (!String.IsNullOrEmpty(computer.Os.Caption) && computer.Os.Caption.ToUpper().Contains("SERVER"))
          {
            sortedComputers.Add(computer);
          }
        }
      }

      // This notice covers having no servers at all. AddAgingTable writes its own notice when
      // servers exist but none has a usable install date.
      if (sortedComputers.Count < 1)
      {
        OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S171", "No Servers with OS Install Date information were found."),
                           HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
        return;
      }

      // Sorted here by age, and AddAgingTable sorts the list again with the same comparer.
      sortedComputers.Sort(new ComputerComparerByAge());
      AddAgingTable(assessmentDoc, sortedComputers, runDate, IL8NHelper._getstring(category, "S34", "Servers"));
    }

    /// <summary>
    /// Mirrors AddServerAgingTable, but takes the computers whose non-empty OS caption lacks
    /// SERVER.
    /// </summary>
    public static void AddWorkstationAgingTable(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain, NetworkAssessmentModel data)
    {
      DateTime runDate = data.RunDate;

      // put the workstations in a sorted (by age) array
      List<Computer> sortedComputers = [];

      foreach (Computer computer in domain.Computers)
      {
        if (computer.Os != null)
        {
          if (!String.IsNullOrEmpty(computer.Os.Caption) && !computer.Os.Caption.ToUpper().Contains("SERVER"))
          {
            sortedComputers.Add(computer);
          }
        }
      }

      if (sortedComputers.Count < 1)
      {
        OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S172", "No Workstations with OS Install Date information were found."),
                           HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
        return;
      }

      sortedComputers.Sort(new ComputerComparerByAge());
      AddAgingTable(assessmentDoc, sortedComputers, runDate, IL8NHelper._getstring(category, "S144", "Workstations"));
    }

    /// <summary>
    /// Forwards to the five-argument overload with false as the last argument.
    /// </summary>
    public static void AddUsersTable(Independentsoft.Office.Word.WordDocument assessmentDoc, bool onlySummary, Domain domain, NetworkAssessmentModel data)
    {
      AddUsersTable(assessmentDoc, onlySummary, domain, data, false);
    }
    #endregion
  }
}
