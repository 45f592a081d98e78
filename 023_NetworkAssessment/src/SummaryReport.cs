/*
 * Builds Word style definitions for the summary report and counts figures from the assessment
 * model. CreateStyles makes one shaded heading style through CreateStyleWithBackground, sets
 * document-wide defaults, and assigns the whole set to the document in place of what it held. The
 * two counting methods walk every domain in the model and return totals without changing it.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;
using NLog;
using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment {
	public class SummaryReport
	{
		/// <summary>
		/// These shared colours and the font name are read each time a style is built, so changing
		/// them beforehand changes the styles produced afterwards.
		/// </summary>
		public static Color _gray65 = new Color( System.Drawing.Color.FromArgb( 89, 89, 89 ) );
		public static Color _black = new Color( System.Drawing.Color.Black );
		public static string _defaultFontName = "Calibri";

		public static void CreateStyles( WordDocument doc )
		{
			// Styles
			StyleDefinitions styles = new StyleDefinitions();

			// Heading 1
			Independentsoft.Office.Word.Styles.Style style = CreateStyleWithBackground( "Heading11", 32, _defaultFontName, _black, System.Drawing.Color.LightGray );
			styles.Styles.Add( style );

			// These defaults apply to any run or paragraph that sets nothing itself: gray text at
			// size 20 in the default font, with no space after paragraphs.
			styles.DefaultProperties.RunProperties.Color = new RunContentColor( _gray65 );
			styles.DefaultProperties.RunProperties.FontSize = 20;
			styles.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;
			styles.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };
			doc.StyleDefinitions = styles;
		}

		/// <summary>
		/// The ID and the name both take the given name, so paragraphs refer to the style by that
		/// same string.
		/// </summary>
		public static Style CreateStyleWithBackground( string name, int fontSize, string fontName, Color runColor, System.Drawing.Color backgroundColor )
		{
			Style style = new Style();
			style.ID = name;
			style.Name = name;
			style.Type = StyleType.Paragraph;
			style.Primary = ExtendedBoolean.False;
			style.UserInterfacePriority = 9;

			// Clear pattern shading fills the paragraph with the background colour alone.
			style.ParagraphProperties.Shading = new Shading( ShadingPattern.Clear );
			style.ParagraphProperties.Shading.BackgroundColor = new Color( backgroundColor );

			Spacing spacing = new Spacing();
			spacing.After = 200;
			spacing.Line = 240;
			spacing.LineRule = LineSpacingRule.Auto;
			style.ParagraphProperties.Spacing = spacing;

			style.RunProperties.Fonts.AsciiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
			style.RunProperties.Fonts.EastAsiaThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorEastAsia;
			style.RunProperties.Fonts.HighAnsiThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorHighAnsi;
			style.RunProperties.Fonts.ComplexScriptThemeFont = Independentsoft.Office.Word.Fonts.ThemeFont.MajorBidirectional;
			style.RunProperties.Spacing = 5;
			style.RunProperties.FontKern = 28;
			style.RunProperties.FontSize = fontSize;
			style.RunProperties.ComplexScriptFontSize = fontSize;
			style.RunProperties.Bold = ExtendedBoolean.False;
			style.RunProperties.Color = new RunContentColor( runColor );
			return style;
		}
		/// <summary>
		/// Counts OUs across all domains that hold at least one user, group, contact or computer.
		/// An OU with 0 users, 0 groups, 2 contacts and 0 computers counts once, while one with all
		/// four at zero is skipped.
		/// </summary>
		public static int GetPopulatedOuCount( NetworkAssessmentModel data )
		{
			int count = 0;
			foreach( Domain d in data.Domains ) {
				for( int j = 0; j < d.Ous.Count; j++ ) {
					Ou ou = d.Ous[ j ];
					if( ( ou.NumUsers > 0 ) || ( ou.NumGroups > 0 ) || ( ou.NumContacts > 0 ) || ( ou.NumComputers > 0 ) )
						count++;
				}
			}
			return count;
		}
		/// <summary>
		/// Matching is exact and case-sensitive, so a controller whose Status is "Offline" is not
		/// counted.
		/// </summary>
		public static int GetOfflineDcCount( NetworkAssessmentModel data )
		{
			int count = 0;
			foreach( Domain d in data.Domains ) {
				foreach( Computer c in d.Controllers ) {
					if( c.Status == "offline" )
						count++;
				}
			}
			return count;
		}
	}
}
