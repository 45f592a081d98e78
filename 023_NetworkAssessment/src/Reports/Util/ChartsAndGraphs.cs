/*
 * Holds the chart styling shared by all report charts (font name, Word text and risk colors, and
 * the palettes gChartColor, gTopFiveColor and gTwoColor) and the static helpers that turn that
 * styling into color lists and render horizontal bar charts to bitmaps. These members are static,
 * but only the instance constructors fill them from a ReportTheme, so creating any ChartsAndGraphs
 * restyles every later static call, and the last theme applied wins. Palette-based builders read
 * the current static lists, which are empty until a theme has been applied. Each bar chart method
 * builds its colors, configures a MindFusion BarChart from a sorted key/value map, sizes it by
 * item count, renders it through GetChartImage or GetChartImageBigger, and disposes the chart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

using System.Drawing;
using NetworkAssessment.Reports.Customization;

using MindFusion.Charting;
using MindFusion.Drawing;
using MindFusion.Charting.WinForms;
using MindFusion.Charting.Primitives;

using Independentsoft.Office.Word;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word.Enums;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Drawing.Enums;

using NetworkAssessment.SQLite;
using System.Windows.Forms;
using NetworkAssessment.Reports.ClientProgressReports;

namespace NetworkAssessment.Reports.Util
{
	public partial class ChartsAndGraphs
	{
		public const string APIcategory = "ChartsAndGraphs";
		/// <summary>
		/// Defaults in effect until a constructor runs SetTheme, which overwrites every one of
		/// these styling fields.
		/// </summary>
		public static string DefaultFontName = "Open Sans";
		public static Independentsoft.Office.Word.Color DefaultTextColor = new Independentsoft.Office.Word.Color( 35, 31, 32 );
		public static Independentsoft.Office.Word.Color TitleColor = new Independentsoft.Office.Word.Color( 0x26, 0x40, 0x58 );
		public static Independentsoft.Office.Word.Color SubTitleColor = new Independentsoft.Office.Word.Color( 0x26, 0x40, 0x58 );
		public static Independentsoft.Office.Word.Color XAxisColor = new Independentsoft.Office.Word.Color( 0x26, 0x40, 0x58 );
		public static Independentsoft.Office.Word.Color YAxisColor = new Independentsoft.Office.Word.Color( 0x26, 0x40, 0x58 );
		public static Independentsoft.Office.Word.Color OutlineColor = new Independentsoft.Office.Word.Color( 39, 174, 96 );

		/// <summary>
		/// Risk colors read at call time by RiskLevelColorMap, so they follow whichever theme was
		/// applied last.
		/// </summary>
		public static Independentsoft.Office.Word.Color CriticalRiskColor = new Independentsoft.Office.Word.Color( 189, 50, 49 );
		public static Independentsoft.Office.Word.Color HighRiskColor = new Independentsoft.Office.Word.Color( 221, 99, 47 );
		public static Independentsoft.Office.Word.Color MediumRiskColor = new Independentsoft.Office.Word.Color( 55, 157, 239 );
		public static Independentsoft.Office.Word.Color LowRiskColor = new Independentsoft.Office.Word.Color( 109, 143, 155 );
		public static Independentsoft.Office.Word.Color Disabled = new Independentsoft.Office.Word.Color( 105, 105, 105 );

		/// <summary>
		/// Start empty and are replaced with the theme's palettes in SetTheme; builders that index
		/// gChartColor need it filled first.
		/// </summary>
		public static List<System.Drawing.Color> gChartColor = new List<System.Drawing.Color>();
		public static List<System.Drawing.Color> gTopFiveColor = new List<System.Drawing.Color>();
		public static List<System.Drawing.Color> gTwoColor = new List<System.Drawing.Color>();
		//Colors based on MindFusion system for red orange
		public const string HighVsLowRiskBlueHex = "3FA1EF";
		public const string HighVsLowRiskRedHex = "FF6700";

		//Colors based on MindFusion system for red orange
		public const string ActiveComputerRedHex = "BD3231";
		public const string ActiveUserBlueHex = "92D050";


		public const string AppPieRedHex = "BD3231";
		public const string AppPieBlueHex = "379DEF";
		public const string AppPieOrangeHex = "DD632F";
		public const string AppPieGreenHex = "478D2C";
		public const string AppPieYellowHex = "D9D912";
		public const string ExtVulLowGreenHex = "92D050";
		public const string ExtVulMedYellowHex = "FFC000";
		public const string ExtVulHighRedHex = "FF6700";

		private const double MAX_SUPPORTED_ISSUE_SCORE_WIDTH = 10000.0d;

		/// <summary>
		/// Minute counts used as thresholds by GetChartDateTimeIntervalMonthlyDefault; years are
		/// 365 days (525600 = 365 × 1440, and 1576800 = 3 × 525600), and 89280 = 62 × 1440.
		/// </summary>
		public const int MINUTES_IN_3_YEARS = 1576800;
		public const int MINUTES_IN_1_YEAR = 525600;
		public const int MINUTES_IN_62_DAYS = 89280;
		public const int MINUTES_IN_7_DAYS = 10080;
		public const int MINUTES_IN_1_DAY = 1440;
		public const int MINUTES_IN_6_HOURS = 360;
		public const int MINUTES_IN_1_HOUR = 60;
		public const int MINUTES_IN_15_MINUTES = 15;

		/// <summary>
		/// Date format patterns per interval; quarterly and monthly share abbreviated month plus
		/// two-digit year, the hourly formats use 12-hour time with AM/PM, and the minute formats
		/// use 24-hour time.
		/// </summary>
		public const string DF_YEARLY = "yyyy";
		public const string DF_QUARTERLY = "MMM-yy";
		public const string DF_MONTHLY = "MMM-yy";
		public const string DF_WEEKLY = "MMM-dd-yy";
		public const string DF_DAILY = "MMM-dd-yy";
		public const string DF_HOURS6 = "MMM-dd-yy h tt";
		public const string DF_HOURLY = "MMM-dd-yy h tt";
		public const string DF_MINUTES15 = "MMM-dd-yy H:mm";
		public const string DF_MINUTES2 = "MMM-dd-yy H:mm";

		//Instance constructor. Needs to point to a specific theme, as sometimes this can get crossed with pptx updater which may use different themes from other generation types.
		public ChartsAndGraphs()
		{
			// A null theme makes SetTheme fall back to the "Default Style" theme.
			ReportTheme theme = null;
			SetTheme(theme);
		}

		//Instance constructor based on a theme
		public ChartsAndGraphs( ReportTheme theme )
		{
			// Applying the theme rewrites static fields, so this affects every other user of
			// ChartsAndGraphs, not just this instance.
			SetTheme(theme);
		}

		/// <summary>
		/// Copies every styling value from the theme into the static fields, replacing both the
		/// Word colors and the three palettes in one pass.
		/// </summary>
		private void SetTheme(ReportTheme theme)
		{
			//default to classic theme.
			if (theme == null)
			{
				// Null theme falls back to the named default so the getters below always have an
				// object to read from.
				theme = ThemePicker.GetTheme( "Default Style" );
			}
			DefaultFontName = theme.DefaultFontName;
			DefaultTextColor = theme.GetDefaultTextColor();
			TitleColor = theme.GetGraphTitleColor();
			SubTitleColor = theme.GetGraphSubTitleColor();
			XAxisColor = theme.GetXColor();
			YAxisColor = theme.GetYColor();
			OutlineColor = theme.GetGraphOutlineColor();
			CriticalRiskColor = theme.GetCriticalRiskColor();
			HighRiskColor = theme.GetHighRiskColor();
			MediumRiskColor = theme.GetMediumRiskColor();
			LowRiskColor = theme.GetLowRiskColor();
			Disabled = theme.GetDisabledColor();
			// The palette fields now hold whatever lists the theme properties return, so later
			// builders use the theme's palettes.
			gChartColor = theme.ChartColorsPalette;
			gTopFiveColor = theme.ChartTopFivePalette;
			gTwoColor = theme.ChartTwoColorPalette;
		}

		/// <summary>
		/// Picks a chart time bucket from the span between two dates, starting coarse and letting
		/// each smaller threshold override the previous choice. Example: a 30-day span is 43200
		/// minutes, which gives Quarterly, then Monthly (under a year), then Weekly (at most
		/// 89280); it is above 10080, so Weekly is returned.
		/// </summary>
		public static ChartDateTimeInterval GetChartDateTimeIntervalMonthlyDefault(DateTime firstDate, DateTime lastDate)
		{
			ChartDateTimeInterval chartDateTimeInterval = ChartDateTimeInterval.Monthly;

			// Dates may arrive in either order; swapping keeps the span non-negative so the
			// thresholds below compare correctly.
			if ( firstDate > lastDate )
			{
				DateTime temp = firstDate;
				firstDate = lastDate;
				lastDate = temp;
			}

			double minutesInterval = ( lastDate - firstDate ).TotalMinutes;
			// Identical dates keep the Monthly default instead of dropping to the smallest
			// interval.
			if ( minutesInterval == (double)0.0 )
			{
				return chartDateTimeInterval;
			}
			else if ( minutesInterval >= MINUTES_IN_3_YEARS )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Yearly;
			}
			else if ( minutesInterval < MINUTES_IN_3_YEARS )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Quarterly;
			}
			// These tests are independent ifs, not else-ifs, so the last matching (smallest)
			// threshold decides. Example: 120 minutes passes the 1-day and 6-hour checks but not
			// the 1-hour one, ending at Hourly.
			if ( minutesInterval < MINUTES_IN_1_YEAR )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Monthly;
			}
			if ( minutesInterval <= MINUTES_IN_62_DAYS )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Weekly;
			}
			if ( minutesInterval <= MINUTES_IN_7_DAYS )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Daily;
			}
			if ( minutesInterval <= MINUTES_IN_1_DAY )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Hours6;
			}
			if ( minutesInterval <= MINUTES_IN_6_HOURS )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Hourly;
			}
			if ( minutesInterval <= MINUTES_IN_1_HOUR )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Minutes15;
			}
			if ( minutesInterval <= MINUTES_IN_15_MINUTES )
			{
				chartDateTimeInterval = ChartDateTimeInterval.Minutes2;
			}

			return chartDateTimeInterval;
		}

		/// <summary>
		/// Produces one color per data item by cycling through the theme palette and applying the
		/// settings' alpha. Example: 5 items over a 3-color palette use palette indexes 0, 1, 2, 0,
		/// 1. With an empty palette and a positive count, the index read throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public static List<System.Drawing.Color> BuildColorMapping( int data, bool is3D, ChartSettings chartSettings )
		{
			int i = 0;
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			for ( int x = 0 ; x < data ; x++ )
			{
				// Wraps the palette index back to the start once every palette color has been
				// used.
				if ( i >= gChartColor.Count )
				{
					i = 0;
				}
				byte r = gChartColor[i].R;
				byte g = gChartColor[i].G;
				byte b = gChartColor[i].B;
				byte alpha = (byte)chartSettings.colorAlphaValue;
				System.Drawing.Color newColorT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
				newBookListForms.Add( newColorT );
				i++;
			}
			return newBookListForms;
		}

		/// <summary>
		/// Like BuildColorMapping but cycles the grade colors A, B, C, F from
		/// ClientProgressReport2.GetColorFromGrade; 6 items give A, B, C, F, A, B.
		/// </summary>
		public static List<System.Drawing.Color> BuildSeverityColorMapping(int data, bool is3D, ChartSettings chartSettings)
		{
			int i = 0;
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			var gradeArr = new string[] { "A", "B", "C", "F" };
			for (int x = 0; x < data; x++)
			{
				if (i >= gradeArr.Length)
				{
					i = 0;
				}
				var tempColor = ClientProgressReport2.GetColorFromGrade(gradeArr[i]);
				byte r = tempColor.SystemColor.R;
				byte g = tempColor.SystemColor.G;
				byte b = tempColor.SystemColor.B;
				byte alpha = (byte)chartSettings.colorAlphaValue;
				System.Drawing.Color newColorT = System.Drawing.Color.FromArgb((int)alpha, (int)r, (int)g, (int)b);
				newBookListForms.Add(newColorT);
				i++;
			}
			return newBookListForms;
		}

		/// <summary>
		/// Gives each key its own grade color when the key is exactly one of A, B, C or F
		/// (case-sensitive match); any other key gets the grade at its cyclic position. Example:
		/// keys ["B", "X"] give B for "B" and gradeArr[1] = B for "X". The position advances for
		/// every key either way.
		/// </summary>
		public static List<System.Drawing.Color> BuildSeverityColorMappingSubset(List<string> keys, bool is3D, ChartSettings chartSettings)
		{
			int i = 0;
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			var gradeArr = new string[] { "A", "B", "C", "F" };
			for (int x = 0; x < keys.Count; x++)
			{
				if (i >= gradeArr.Length)
				{
					i = 0;
				}
				var tempColor = ClientProgressReport2.GetColorFromGrade(gradeArr.Contains(keys[x])? keys[x] : gradeArr[i]);
				byte r = tempColor.SystemColor.R;
				byte g = tempColor.SystemColor.G;
				byte b = tempColor.SystemColor.B;
				byte alpha = (byte)chartSettings.colorAlphaValue;
				System.Drawing.Color newColorT = System.Drawing.Color.FromArgb((int)alpha, (int)r, (int)g, (int)b);
				newBookListForms.Add(newColorT);
				i++;
			}
			return newBookListForms;
		}

		/// <summary>
		/// Alternates a blue and a gray by index parity, each with the settings' alpha. The index
		/// restarts when it reaches the palette size, so an odd palette size breaks the
		/// alternation: with 3 palette colors, 4 items give blue, gray, blue, blue. An empty
		/// palette resets the index on every pass, so every item is blue.
		/// </summary>
		public static List<System.Drawing.Color> BuildColorMappingBlueGrayOnly( int data, bool is3D, ChartSettings chartSettings )
		{
			int i = 0;
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			for ( int x = 0 ; x < data ; x++ )
			{
				if ( i >= gChartColor.Count )
				{
					i = 0;
				}
				if (( i % 2 ) == 0 )
				{
					byte r = (byte)95;
					byte g = (byte)177;
					byte b = (byte)242;
					byte alpha = (byte)chartSettings.colorAlphaValue;
					System.Drawing.Color newColorT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
					newBookListForms.Add( newColorT );
				}
				else
				{ 
					byte r = (byte)177;
					byte g = (byte)177;
					byte b = (byte)177;
					byte alpha = (byte)chartSettings.colorAlphaValue;
					System.Drawing.Color newColorT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
					newBookListForms.Add( newColorT );
				}
				i++;
			}

			return newBookListForms;
		}

		//Colors representing Active Computers:  red and Active Users:  blue
		public static List<System.Drawing.Color> BuildColorMappingRedOrangeBlueOnly( ChartSettings chartSettings )
		{
			// Always returns exactly three colors in the order red, orange, blue, all with the
			// settings' alpha; the values are fixed here and do not follow the theme.
			int i = 0;
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();

			byte alpha = (byte)chartSettings.colorAlphaValue;
			byte r = (byte)189;
			byte g = (byte)50;
			byte b = (byte)49;

			System.Drawing.Color newColorT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
			newBookListForms.Add( newColorT );

			//Paler color for small coverages of loss
			r = (byte)221;
			g = (byte)99;
			b = (byte)47;

			System.Drawing.Color newColorPalerT = System.Drawing.Color.FromArgb((int)alpha, (int)r, (int)g, (int)b );
			newBookListForms.Add( newColorPalerT );

			//Blue
			r = (byte)55;
			g = (byte)157;
			b = (byte)239;

			System.Drawing.Color newColorBlueT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
			newBookListForms.Add( newColorBlueT );

			return newBookListForms;
		}

		/// <summary>
		/// Copies the theme's top-five palette at alpha 204 (about 80% opacity); the number of
		/// colors follows the palette, not the method name.
		/// </summary>
		public static List<System.Drawing.Color> TopFiveColorMap()
		{
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			foreach ( System.Drawing.Color color in gTopFiveColor )
			{
				byte r = color.R;
				byte g = color.G;
				byte b = color.B;
				byte alpha = (byte)204;
				System.Drawing.Color newColorT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
				newBookListForms.Add( newColorT );
			}
			return newBookListForms;
		}

		/// <summary>
		/// Returns seven fixed opaque colors; callers that index past six use the seventh entry.
		/// </summary>
		public static List<System.Drawing.Color> TopSixColorMap()
		{
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#3498DB"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#E67E22"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#27AE60"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#F1C40F"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#9B59B6"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#E74C3C"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#34495E"));
			return newBookListForms;
		}

		/// <summary>
		/// Seven fixed colors, the same count as TopSixColorMap so the two lists can be indexed in
		/// parallel.
		/// </summary>
		public static List<System.Drawing.Color> TopSixColorMapLight()
		{
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();

			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#D0DAE5"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#EFDCC5"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#C3DBCB"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#ECE9C9"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#E0D4DA"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#ECCEC6"));
			newBookListForms.Add(System.Drawing.ColorTranslator.FromHtml("#DDE2E5"));

			return newBookListForms;
		}

		/// <summary>
		/// Order is critical, high, medium, low, disabled, taken from the static risk colors as
		/// they stand when called.
		/// </summary>
		public static List<System.Drawing.Color> RiskLevelColorMap()
		{
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>()
			{
				CriticalRiskColor.SystemColor,
				HighRiskColor.SystemColor,
				MediumRiskColor.SystemColor,
				LowRiskColor.SystemColor,
				Disabled.SystemColor
			};

			return newBookListForms;
		}

		/// <summary>
		/// Theme two-color palette at alpha 204; TopTwoColorMapSolid below returns the same colors
		/// fully opaque.
		/// </summary>
		public static List<System.Drawing.Color> TopTwoColorMap()
		{
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			foreach ( System.Drawing.Color color in gTwoColor )
			{
				byte r = color.R;
				byte g = color.G;
				byte b = color.B;
				byte alpha = (byte)204;
				System.Drawing.Color newColorT = System.Drawing.Color.FromArgb( (int)alpha, (int)r, (int)g, (int)b );
				newBookListForms.Add( newColorT );
			}
			return newBookListForms;
		}

		public static List<System.Drawing.Color> TopTwoColorMapSolid()
		{
			List<System.Drawing.Color> newBookListForms = new List<System.Drawing.Color>();
			foreach (System.Drawing.Color color in gTwoColor)
			{
				byte r = color.R;
				byte g = color.G;
				byte b = color.B;
				byte alpha = (byte)255;
				System.Drawing.Color newColorT = System.Drawing.Color.FromArgb((int)alpha, (int)r, (int)g, (int)b);
				newBookListForms.Add(newColorT);
			}
			return newBookListForms;
		}

		/// <summary>
		/// Renders a horizontal bar chart of the sorted map at 640 px wide, with alternating
		/// blue/gray bars and each value drawn as a top label. The keys become the category labels.
		/// An empty map makes intData.Max() throw InvalidOperationException.
		/// </summary>
		public static System.Drawing.Bitmap BarChartCurrentPreviousPatches(
			SortedDictionary<string, int> items, string title,
			string subTitle, string xAxis,
			ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null
		)
		{
			List<System.Drawing.Color> colorMap = new List<System.Drawing.Color>();
			// Colors are built per item in key order and are reversed later along with the data so
			// each bar keeps its color.
			colorMap = ChartsAndGraphs.BuildColorMappingBlueGrayOnly(items.Count, is3D: false, chartSettings);

			MindFusion.Charting.WinForms.BarChart bChart = new MindFusion.Charting.WinForms.BarChart();

			MindFusion.Charting.Margins margins = new MindFusion.Charting.Margins(1f, 10f, 9f, 0f);
			bChart.ChartMargins = margins;
			bChart.BackColor = System.Drawing.Color.White;
			bChart.BarType = MindFusion.Charting.BarType.LargeVertical;
			bChart.ResizeType = MindFusion.Charting.WinForms.ResizeType.ResizeBoth;
			bChart.BorderType = MindFusion.Charting.WinForms.BorderType.Shadow;
			bChart.SortOrder = MindFusion.Charting.SortOrder.ValueLabelDescending;

			bChart.Horizontal = true;
			bChart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Auto;
			bChart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Automatic;
			bChart.XAxisSettings.DrawZero = true;
			bChart.XAxisSettings.TitleLabel = xAxis;

			bChart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Auto;
			bChart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Values;
			bChart.YAxisSettings.RotationAngle = 45;
			bChart.YAxisSettings.LabelOffset = 2f;
			bChart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Thousands;

			List<int> intData = new List<int>();
			List<string> numericData = new List<string>();
			List<string> topData = new List<string>();
			List<int> itemLength = new List<int>();

			int maxValue = 0;

			// SortedDictionary enumerates keys in ascending order, keeping values, labels and top
			// labels in step by index.
			foreach ( string itemKey in items.Keys )
			{
				int itemValue = items[itemKey];
				intData.Add( itemValue );
				maxValue = Math.Max( maxValue, itemValue );
				itemLength.Add( itemKey.Length );
				string labelKey = itemKey;
				numericData.Add( labelKey );
				topData.Add( itemValue.ToString() ?? "" );
			}

			// All three lists are reversed together; reversing only some of them would attach
			// labels and values to the wrong bars.
			topData.Reverse();
			numericData.Reverse();
			intData.Reverse();

			bChart.Data.Clear();
			bChart.Data = intData;

			bChart.XAxisSettings.AxisLength = 400;
			// The later assignment is the one in effect, so the value axis is 300 long.
			bChart.XAxisSettings.AxisLength = 300;
			// Adds 40 units of headroom past the largest value so the value labels at the bar ends
			// stay inside the axis.
			bChart.XAxisSettings.MaxValue = (double)intData.Max() + (double)40;
			bChart.XAxisSettings.DivMarkerLength = 5;

			MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
			colorMap.Reverse();
			foreach ( System.Drawing.Color tempColor in colorMap )
			{
				brushes.Add( new MindFusion.Drawing.SolidBrush( tempColor ) );
			}
			bChart.ChartBrushes = brushes;

			int nHeight = 0;
			if ( !String.IsNullOrEmpty( subTitle ) )
			{
				// Height grows 25 px per bar, plus room for titles: 4 items with a subtitle give 4
				// × 25 + 130 = 230 px, and without one 200 px.
				nHeight = ( items.Count * 25 ) + 130;
			}
			else
			{
				nHeight = ( items.Count * 25 ) + 100;
			}

			int height = nHeight;
			int width = 640;

			bChart.YLabels = numericData;
			// One axis unit per bar, from 0 to the bar count.
			bChart.YAxisSettings.MaxValue = (double)intData.Count;
			bChart.YAxisSettings.MinValue = 0.0;
			bChart.Size = new System.Drawing.Size( width, height );

			ArrayList labels = new ArrayList();
			foreach ( string label in topData )
			{
				labels.Add( " " );
			}

			bChart.TopLabelType = MindFusion.Charting.LabelType.ValueLabels;
			bChart.TopLabels = topData;
			bChart.TopLabelBorder = MindFusion.Charting.Border.FlatBorder;
			bChart.GridType = MindFusion.Charting.GridType.ValueAxis;
			bChart.TopLabelOffset = 1;

			// The subtitle is set only together with a non-empty title, so a subtitle given
			// without a title is not shown.
			if ( !String.IsNullOrEmpty( title ) )
			{
				bChart.TitleText = title;
				bChart.SubTitleText = subTitle;
			}

			// The image is taken before the chart is disposed.
			System.Drawing.Bitmap returnBitmap = ChartsAndGraphs.GetChartImage( bChart, extraChartSettingsReportModernization );

			bChart.Dispose();
			return returnBitmap;
		}

		/// <summary>
		/// Larger version of BarChartCurrentPreviousPatches, scaled for high-resolution output:
		/// 1920 px wide (3 × 640), with a tripled height, longer axis and markers. It can draw 3D
		/// cylinder bars, and it renders through GetChartImageBigger.
		/// </summary>
		public static System.Drawing.Bitmap BarChartBiggerCurrentPreviousPatches(
			SortedDictionary<string, int> items, string title, string subTitle,
			string xAxis, bool is3D, ChartSettings chartSettings, ExtraChartSettingsReportModernization extraChartSettingsReportModernization = null
		)
		{
			List<System.Drawing.Color> colorMap = new List<System.Drawing.Color>();
			colorMap = ChartsAndGraphs.BuildColorMappingBlueGrayOnly(items.Count, is3D, chartSettings);

			MindFusion.Charting.WinForms.BarChart bChart = new MindFusion.Charting.WinForms.BarChart();

			MindFusion.Charting.Margins margins = new MindFusion.Charting.Margins(180f, 30f, 50f, 0f);
			bChart.ChartMargins = margins;
			bChart.BackColor = System.Drawing.Color.White;
			if ( is3D )
			{
				// 3D mode switches to cylinder bars with depth 36 and pushes the value labels
				// further out (offset 30 instead of 4) to clear that depth.
				bChart.BarType = MindFusion.Charting.BarType._30LargeVerticalCylinder;
				bChart.Depth3D = 36f;
			}
			else
			{
				bChart.BarType = MindFusion.Charting.BarType.LargeVertical;
			}
			bChart.ResizeType = MindFusion.Charting.WinForms.ResizeType.ResizeBoth;
			bChart.BorderType = MindFusion.Charting.WinForms.BorderType.Shadow;
			bChart.SortOrder = MindFusion.Charting.SortOrder.ValueLabelDescending;

			bChart.Horizontal = true;
			bChart.XAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Auto;
			bChart.XAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Automatic;
			bChart.XAxisSettings.DrawZero = true;
			bChart.XAxisSettings.TitleLabel = xAxis;

			bChart.YAxisSettings.DataFormat = MindFusion.Charting.DataFormat.Auto;
			bChart.YAxisSettings.LabelType = MindFusion.Charting.AxisLabelType.Values;
			bChart.YAxisSettings.RotationAngle = 45;
			bChart.YAxisSettings.LabelOffset = 6f;
			bChart.XAxisSettings.NumberFormat = MindFusion.Charting.NumberFormat.Thousands;

			List<int> intData = new List<int>();
			List<string> numericData = new List<string>();
			List<string> topData = new List<string>();
			List<int> itemLength = new List<int>();

			int maxValue = 0;

			foreach ( string itemKey in items.Keys )
			{
				int itemValue = items[itemKey];
				intData.Add( itemValue );
				maxValue = Math.Max( maxValue, itemValue );
				itemLength.Add( itemKey.Length );
				string labelKey = itemKey;
				numericData.Add( labelKey );
				topData.Add( itemValue.ToString() ?? "" );
			}

			topData.Reverse();
			numericData.Reverse();
			intData.Reverse();

			bChart.Data.Clear();
			bChart.Data = intData;

			bChart.XAxisSettings.AxisLength = 720;
			// Same 40-unit headroom as the smaller chart; an empty map throws here as well.
			bChart.XAxisSettings.MaxValue = (double)intData.Max() + (double)40;
			bChart.XAxisSettings.DivMarkerLength = 15;

			MindFusion.Drawing.BrushCollection brushes = new MindFusion.Drawing.BrushCollection();
			colorMap.Reverse();
			foreach ( System.Drawing.Color tempColor in colorMap )
			{
				if ( is3D )
				{
					// In 3D mode the brush color is rebuilt with the settings' alpha over the
					// mapped color's RGB.
					brushes.Add( new MindFusion.Drawing.SolidBrush( System.Drawing.Color.FromArgb( chartSettings.colorAlphaValue, tempColor ) ) );
				}
				else
				{
					brushes.Add( new MindFusion.Drawing.SolidBrush( tempColor ) );
				}
			}
			bChart.ChartBrushes = brushes;

			int nHeight = 0;
			if ( !String.IsNullOrEmpty( subTitle ) )
			{
				// Same height formula as the smaller chart, then tripled: 4 items with a subtitle
				// give (100 + 130) × 3 = 690 px.
				nHeight = ( items.Count * 25 ) + 130;
				nHeight *= 3;
			}
			else
			{
				nHeight = ( items.Count * 25 ) + 100;
				nHeight *= 3;
			}

			int height = nHeight;
			int width = 1920;

			bChart.YLabels = numericData;
			bChart.YAxisSettings.MaxValue = (double)intData.Count;
			bChart.YAxisSettings.MinValue = 0.0;
			bChart.Size = new System.Drawing.Size( width, height );

			ArrayList labels = new ArrayList();
			foreach ( string label in topData )
			{
				labels.Add( " " );
			}

			bChart.TopLabelType = MindFusion.Charting.LabelType.ValueLabels;
			bChart.TopLabels = topData;
			bChart.TopLabelBorder = MindFusion.Charting.Border.FlatBorder;
			bChart.GridType = MindFusion.Charting.GridType.ValueAxis;
			if ( is3D )
			{
				bChart.TopLabelOffset = 30;
			}
			else
			{
				bChart.TopLabelOffset = 4;
			}

			if ( !String.IsNullOrEmpty( title ) )
			{
				bChart.TitleText = title;
				bChart.SubTitleText = subTitle;
			}

			// Renders with the larger-image path, then disposes the chart control.
			System.Drawing.Bitmap returnBitmap = ChartsAndGraphs.GetChartImageBigger( bChart, extraChartSettingsReportModernization );
			bChart.Dispose();
			return returnBitmap;
		}
	}
}
