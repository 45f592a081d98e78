/*
 * Renders four severity counts as a donut chart with a legend to its right, on a transparent
 * bitmap five times the requested size. CreateDonutChartBitmapWithLegend builds label, value and
 * colour arrays that line up by index. It applies a 5x scale through InitializeGraphics, then asks
 * GraphicsForDonutLegendValues for every position in unscaled units. Finally it draws the ring
 * segments, the centred total and the legend rows. Measuring and drawing use the same scaled
 * Graphics, so text sizes agree between them.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using System.Collections.Generic;
using System;
using NetworkAssessment.Reports.VulScan;

namespace NetworkAssessment {
	public class GraphicsForDonut
	{
		/// <summary>
		/// The list needs at least five entries: index 0 is the caption under the total, and
		/// indexes 1 to 4 label Critical, High, Medium and Low in that order. The caller owns the
		/// returned bitmap, e.g. 400x200 gives 2000x1000 pixels.
		/// </summary>
		public static Bitmap CreateDonutChartBitmapWithLegend(VulScanExecutiveSummaryReportVariables vars, int width, int height, List<string> totalCritHighMedLow) {
				
			int total = vars.Critical + vars.High + vars.Medium + vars.Low;
			string totalString = totalCritHighMedLow[0];

			string[] labels = { totalCritHighMedLow[1], totalCritHighMedLow[2], totalCritHighMedLow[3], totalCritHighMedLow[4] };
			float[] values = new float[] { vars.Critical, vars.High, vars.Medium, vars.Low };
			// Index i colours values[i] in both the ring and the legend, so labels, values and
			// colors must keep the same length and order.
			Color[] colors = {
				ColorTranslator.FromHtml("#811508"), // Darkest Red;
				ColorTranslator.FromHtml("#F3523E"), // Red;
				ColorTranslator.FromHtml("#F18D13"), // Orange;
				ColorTranslator.FromHtml("#FFCF33")  // Light Orange;
			};

			var bmp = new Bitmap(width * 5, height * 5);
			using (var g = System.Drawing.Graphics.FromImage(bmp)) {
				InitializeGraphics(g);

				var fonts = GraphicsForDonutChartFonts.InitializeFonts(width);
				var legendValues = GraphicsForDonutLegendValues.CalculateLegendValues(g, width, height, labels, values, fonts.LegendFont, fonts.LegendFontBold);

				DrawDonut(g, total, values, colors, fonts.TotalFont, fonts.LabelFont, legendValues);
				DrawDonutCenterText(g, total, fonts.TotalFont, fonts.LabelFont, totalString, legendValues.DonutCenterX, legendValues.DonutCenterY);
				DrawLegend(g, labels, values, colors, fonts.LegendFont, fonts.LegendFontBold, legendValues);
				
			}

			return bmp;
		}

		public static GraphicsPath RoundedRect(RectangleF bounds, float radius) {
			float diameter = radius * 2;
			var path = new GraphicsPath();
			var arc = new RectangleF(bounds.Location, new SizeF(diameter, diameter));
			path.AddArc(arc, 180, 90);
			arc.X = bounds.Right - diameter;
			path.AddArc(arc, 270, 90);
			arc.Y = bounds.Bottom - diameter;
			path.AddArc(arc, 0, 90);
			arc.X = bounds.Left;
			path.AddArc(arc, 90, 90);
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Scales by 5 to fill the enlarged bitmap, turns off antialiasing for shapes and text, and
		/// clears to transparent; it must run before any measuring or drawing.
		/// </summary>
		public static void InitializeGraphics(System.Drawing.Graphics g) {
			
			g.ScaleTransform(5, 5);
			g.SmoothingMode = SmoothingMode.None;
			g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;
			g.Clear(Color.Transparent);
		}

		/// <summary>
		/// Each non-zero value becomes a ring segment: an outer arc, then the inner arc traced
		/// back. Angles are GDI+ degrees clockwise from the x axis, so -90 starts at the top. A 2
		/// degree gap is cut from each segment and added back when advancing: values 5, 3, 2, 0
		/// give sweeps 180, 108 and 72, drawn as 178, 106 and 70 starting at -90, 90 and 198. Zero
		/// values and a zero total draw nothing.
		/// </summary>
		private static void DrawDonut(System.Drawing.Graphics g, int total, float[] values, Color[] colors, Font totalFont, Font labelFont, GraphicsForDonutLegendValues lv) {
			var rectOuter = lv.OuterRect;
			var rectInner = lv.InnerRect;

			float startAngle = -90;
			float gapAngle = 2;

			if (total > 0) {
				for (int i = 0; i < values.Length; i++) {
					float sweepAngle = (values[i] / (float)total) * 360f;

					if (sweepAngle > 0) {
						float arcSweep = sweepAngle - gapAngle;
						// A segment under 2 degrees is drawn with zero sweep but still advances
						// the start by the full gap.
						if (arcSweep < 0) arcSweep = 0;

						using (var path = new GraphicsPath()) {
							path.AddArc(rectOuter, startAngle, arcSweep);
							// The negative sweep walks the inner arc from the segment's end back
							// to its start, so the outline never crosses itself.
							path.AddArc(rectInner, startAngle + arcSweep, -arcSweep);
							path.CloseFigure();

							using (var brush = new SolidBrush(colors[i])) {
								g.FillPath(brush, path);
							}
						}

						// Advance angle for next slice
						startAngle += arcSweep + gapAngle;
					}
				}
			}
		}

		private static void DrawDonutCenterText(System.Drawing.Graphics g, int total, Font totalFont, Font labelFont, string totalString, float centerX, float centerY) {
			string centerText = total.ToString();
			SizeF totalTextSize = g.MeasureString(centerText, totalFont);
			SizeF labelTextSize = g.MeasureString(totalString, labelFont);

			int padding = -16;

			g.DrawString(centerText, totalFont, Brushes.Black,
				centerX - totalTextSize.Width / 2f,
				(centerY - totalTextSize.Height / 2f) - labelTextSize.Height / 2 - padding/2);

			Brush GRAY = new SolidBrush(VulScanExecutiveSummaryReport.COLOR_GRAY);

			g.DrawString(totalString, labelFont, GRAY,
				centerX - labelTextSize.Width / 2f,
				(centerY + totalTextSize.Height / 2f) - labelTextSize.Height / 2 + padding / 2);
		}

		/// <summary>
		/// Rows step down from TopY by one "M" line height times 1.25, and this spacingFactor must
		/// match the one in CalculateLegendValues or the block is no longer centred. Values are
		/// right-aligned: with MaxValueWidth 30, a value 10 wide starts 20 units after ValueStartX.
		/// </summary>
		private static void DrawLegend(System.Drawing.Graphics g, string[] labels, float[] values, Color[] colors, Font legendFont, Font legendFontBold, GraphicsForDonutLegendValues lv) {
			
			int n = labels.Length;

			float spacingFactor = 0.25f;

			for (int i = 0; i < n; i++) {
				float labelTextTop = lv.TopY + i * g.MeasureString("M", legendFont).Height * (1 + spacingFactor);
				// boxCenterY is used as the box's top edge, shifted by BoxVerticalOffset so the
				// box sits level with the text.
				float boxCenterY = labelTextTop + lv.BoxVerticalOffset;
				var boxRect = new RectangleF(lv.LegendLeftX, boxCenterY, lv.BoxSize, lv.BoxSize);

				using (var path = RoundedRect(boxRect, lv.BoxSize / 4f))
					using (var brush = new SolidBrush(colors[i]))
						g.FillPath(brush, path);

				float labelX = lv.LabelStartX;
				g.DrawString(labels[i], legendFont, Brushes.Black, labelX, labelTextTop);

				float valueX = lv.ValueStartX + (lv.MaxValueWidth - lv.ValueWidths[i]);
				g.DrawString(values[i].ToString(), legendFontBold, Brushes.Black, valueX, labelTextTop);
			}
		}
	}

	/// <summary>
	/// Bundles the four chart fonts; Dispose releases whichever are set.
	/// </summary>
	public class GraphicsForDonutChartFonts : System.IDisposable {
		public Font TotalFont { get; set; }
		public Font LabelFont { get; set; }
		public Font LegendFont { get; set; }
		public Font LegendFontBold { get; set; }

		public void Dispose() {
			TotalFont?.Dispose();
			LabelFont?.Dispose();
			LegendFont?.Dispose();
			LegendFontBold?.Dispose();
		}
		/// <summary>
		/// Sizes use the Font constructor's default point unit and scale with width: width 400
		/// gives 28 for the total, 18 for the caption and 16 for both legend fonts.
		/// </summary>
		public static GraphicsForDonutChartFonts InitializeFonts(int width) {
			var fonts = new GraphicsForDonutChartFonts();
			fonts.TotalFont = new Font("Roboto", width * 0.07f, FontStyle.Bold);
			fonts.LabelFont = new Font("Roboto", width * 0.045f, FontStyle.Bold);
			fonts.LegendFont = new Font("Roboto", width * 0.04f);
			fonts.LegendFontBold = new Font("Roboto", width * 0.04f, FontStyle.Bold);
			return fonts;
		}
	}

	public class GraphicsForDonutLegendValues {
		public float LegendLeftX { get; set; }
		public float BoxSize { get; set; }
		public float BoxVerticalOffset { get; set; }
		public float SpacingX { get; set; }
		public float TabGap { get; set; }
		public float MaxLabelWidth { get; set; }
		public float MaxValueWidth { get; set; }
		public float[] ValueWidths { get; set; }
		public float[] LabelWidths { get; set; }
		public float Height { get; set; }
		public float TopY { get; set; }
		public float LabelStartX { get; set; }
		public float ValueStartX { get; set; }
		public float DonutDiameter { get; set; }
		public float DonutThickness { get; set; }
		public float DonutCenterX { get; set; }
		public float DonutCenterY { get; set; }
		public RectangleF OuterRect { get; set; }
		public RectangleF InnerRect { get; set; }

		/// <summary>
		/// The donut sits flush left and is centred vertically, and the legend starts 96 units
		/// right of the ring. The diameter is the smaller of the height and the width left after
		/// the widest legend row, enlarged by 7%. E.g. width 400, height 200, box 15, longest label
		/// 60 and value 20 reserve 269 units, so min(131, 200) becomes about 140.2, with a ring
		/// 16.8 thick. Empty labels or values make Max throw.
		/// </summary>
		public static GraphicsForDonutLegendValues CalculateLegendValues(System.Drawing.Graphics g, int width, int height, string[] labels, float[] values, Font legendFont, Font legendFontBold) {
			float textHeight = g.MeasureString("M", legendFont).Height;

			// The box is 75% of the line height; centred it would sit (h - box) / 2 below the text
			// top, then it is raised by 5% of h and clamped at 0. For h = 20: box 15, offset 2.5 -
			// 1 = 1.5.
			float boxSize = textHeight * 0.75f;
			float boxCenterY = (textHeight - boxSize) / 2f;
			float boxYOffset = textHeight * 0.05f;
			float boxVerticalOffset = boxCenterY - boxYOffset;
			if (boxVerticalOffset < 0)
				boxVerticalOffset = 0;

			float spacingX = 6f; 
			float tabGap = 72f; // width of tab in pixels
			float innerPadding = 96f; // internal padding inside the right edge

			var labelWidths = labels.Select(l => g.MeasureString(l, legendFont).Width).ToArray();
			var valueWidths = values.Select(v => g.MeasureString(v.ToString(), legendFontBold).Width).ToArray();

			float maxLabelWidth = labelWidths.Max();
			float maxValueWidth = valueWidths.Max();

			// Total width of box + spacing + longest label + tab + longest value + padding
			float totalWidth = boxSize + spacingX + maxLabelWidth + tabGap + maxValueWidth + innerPadding;

			float maxDonutDiameter = Math.Min(width - totalWidth, height);
			float donutDiameter = maxDonutDiameter * 1.07f;

			float donutThickness = donutDiameter * 0.12f;  // Thinner ring, about 12% of the diameter

			float donutCenterX = donutDiameter / 2f;
			float donutCenterY = height / 2f;

			var rectOuter = new RectangleF(donutCenterX - donutDiameter / 2, donutCenterY - donutDiameter / 2, donutDiameter, donutDiameter);
			var rectInner = new RectangleF(rectOuter.X + donutThickness, rectOuter.Y + donutThickness, rectOuter.Width - 2 * donutThickness, rectOuter.Height - 2 * donutThickness);

			// Position the legend box with padding to the right
			float legendLeftX = rectOuter.Right + innerPadding;
			float labelStartX = legendLeftX + boxSize + spacingX;
			float valueStartX = labelStartX + maxLabelWidth + tabGap;

			// Adjust tabGap if needed to keep values inside padded area
			float legendRightX = width - legendLeftX;
			float requiredWidth = valueStartX + maxValueWidth - legendLeftX;

			// legendRightX is the width left from the legend's left edge, not a coordinate. When
			// the row overruns it, the tab shrinks, but never below 6. Continuing the example: 400
			// - 236.2 leaves 163.8, the row needs 173, so tabGap becomes 163.8 - 101 = 62.8.
			if (requiredWidth > legendRightX) {
				float shrinkBy = legendRightX - (labelStartX + maxLabelWidth - legendLeftX + maxValueWidth);
				tabGap = Math.Max(6f, shrinkBy);
				valueStartX = labelStartX + maxLabelWidth + tabGap;
			}

			float spacingFactor = 0.25f;

			int n = labels.Length;
			// Four rows of height 20 with three 25% gaps total 95, so topY = (200 - 95) / 2 =
			// 52.5. This block height, not the bitmap's, is what the returned Height holds.
			float totalTextHeight = textHeight * n + textHeight * (n - 1) * spacingFactor;
			float topY = (height - totalTextHeight) / 2f;

			return new GraphicsForDonutLegendValues {
				LegendLeftX = legendLeftX,
				BoxSize = boxSize,
				BoxVerticalOffset = boxVerticalOffset,
				SpacingX = spacingX,
				TabGap = tabGap,
				MaxLabelWidth = maxLabelWidth,
				MaxValueWidth = maxValueWidth,
				LabelWidths = labelWidths,
				ValueWidths = valueWidths,
				Height = totalTextHeight, 
				TopY = topY,
				LabelStartX = labelStartX,
				ValueStartX = valueStartX,
				DonutDiameter = donutDiameter,
				DonutThickness = donutThickness,
				DonutCenterX = donutCenterX,
				DonutCenterY = donutCenterY,
				OuterRect = rectOuter,
				InnerRect = rectInner
			};
		}
	}
}
