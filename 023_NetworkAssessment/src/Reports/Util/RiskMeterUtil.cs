/*
 * Renders report gauges as bitmaps with System.Drawing and passes them to the Word document
 * builder. There are four kinds: a risk meter showing one or two scores on a 0–100 scale, a ranked
 * health meter for ranks 0–10, a score meter scaled to any maximum, and an internet speedometer
 * with a rotating needle. Each drawer creates a canvas, clears it to white, draws a resized
 * background taken from Resources, then places bubble bitmaps or text at x positions computed from
 * the score. In every score list the first element is the current value and the optional second is
 * the previous or comparison value. Most drawers catch exceptions, write them to the console and
 * still return the canvas as far as it was drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using Font = System.Drawing.Font;
using SolidBrush = System.Drawing.SolidBrush;
using Point = System.Drawing.Point;

namespace NetworkAssessment.Reports.Util
{
	public class RiskMeterUtil
	{
		private OfficeWordAPIUtil office = new OfficeWordAPIUtil();

		/// <summary>
		/// Builds the risk meter bitmap and appends it to doc at a fixed display size. The 2020
		/// meter is shown at a third of its pixel size, so a one-score image of 1882x375 becomes
		/// 627x125 and a two-score image of 1882x593 becomes 627x197, using integer division. With
		/// useNewRiskMeter2020 set, issueScore must hold at most two values, because the 2020
		/// drawer returns null for larger counts and image.Width would then throw.
		/// </summary>
		public static void AddRiskMeterImageDrawingObjectToDoc(WordDocument doc, List<int> issueScore, bool useNewRiskMeter, bool useNewRiskMeter2020 = false)
		{
			var image = GetRiskMeterImage(issueScore, useNewRiskMeter, useNewRiskMeter2020);

			int width = image.Width / 3;
			int height = image.Height / 3;

			// The older meters ignore their own pixel size, so both the 1060x580 and the 1060x350
			// canvases land in the same 640x200 frame in the document.
			if (useNewRiskMeter2020 == false)
			{
				width = 640;
				height = 200;
			}


			// The bitmap is turned into bytes and wrapped by NetworkAssessment.Graphics.GetPicture
			// at the chosen size before it is added as a drawing object.
			byte[] bytes = OfficeWordAPIUtil.BmpToBytes(image);
			var pic3 = global::NetworkAssessment.Graphics.GetPicture(bytes, width, height);
			OfficeWordAPIUtil.AddDrawingObject(doc, pic3);
		}

		/// <summary>
		/// Picks one of the three risk meter drawers, and meter2020 wins over newMeter. An empty
		/// list is padded in place with a single 0, so the caller's list is changed and a current
		/// bubble reading 0 is drawn.
		/// </summary>
		public static Bitmap GetRiskMeterImage(List<int> score, bool newMeter, bool meter2020)
		{
			Bitmap img = null;
			if (score.Count == 0)
			{
				score.Add(0);
			}

			if (meter2020)
			{
				// The 2020 drawer gets true for its newMeter argument whatever the caller passed.
				img = DrawRiskMeter2020(score, true);
			}
			else
			{
				if (newMeter == false)
					img = DrawRiskMeterOld(score, newMeter);
				else
					img = DrawRiskMeterNew(score, newMeter);
			}
			return img;
		}

		/// <summary>
		/// Draws the second-generation meter on a 1060x580 canvas. The dial, resized to 900x350,
		/// sits at (80,180), which leaves the top band free for the current bubble. The current
		/// bubble's x is about 9.2 pixels per score point, so 50 lands near x=460; 100 uses 9.1 per
		/// point, giving about 910. Scores outside the one-or-two-value cases leave only the dial.
		/// </summary>
		private static Bitmap DrawRiskMeterNew(List<int> score, bool newMeter)
		{
			var img = new Bitmap(1060, 580);

			try
			{
				// The using blocks dispose the resource image and its 900x350 resized copy once
				// drawing ends; only the returned canvas stays alive.
				using (var imgCircle = Resources.risk_meter_2)
				using (var dmpRound = new Bitmap(imgCircle, 900, 350))
				{
					using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
					{
						// High-quality smoothing, text hinting and bicubic interpolation are set
						// because the dial is scaled from the resource and the bubbles carry
						// antialiased text.
						graphic.SmoothingMode = SmoothingMode.AntiAlias;
						graphic.CompositingQuality = CompositingQuality.HighQuality;
						graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
						graphic.CompositingQuality = CompositingQuality.HighQuality;
						graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

						graphic.Clear(Color.White);
						if (score.Count == 2)
						{
							graphic.DrawImage(dmpRound, 80, 180);
						}
						else
						{
							graphic.DrawImage(dmpRound, 80, 180);
						}

						int current = 0;
						int previous = 0;
						int currentPoint = 0;
						int previousPoint = 0;

						// With one score the 265-pixel-tall current bubble is drawn at y=60, so it
						// overlaps the top of the dial at y=180. Scores of 0 and 1 are both pinned
						// at x=35 and printed as 0.
						if (score.Count == 1)
						{
							current = score.ElementAt(0);
							if (current == 1 || current == 0)
							{
								current = 0;
								currentPoint = 35;
							}
							else if (current == 100)
							{
								currentPoint = (int)(current * 9.1);
							}
							else
							{
								currentPoint = (int)(current * 9.2);
							}
							using (Bitmap b = CurrentNew(current, newMeter))
							{
								b.MakeTransparent();
								graphic.DrawImage(b, currentPoint, 60);
							}
						}

						else if (score.Count == 2)
						{
							// With two scores the current bubble moves up to y=30 and the previous
							// bubble sits on the dial at y=180. Here only a current score of 1 is
							// pinned to x=35; a score of 0 follows the 9.2 rule and lands at x=0.
							current = score.ElementAt(0);
							previous = score.ElementAt(1);
							if (current == 1)
							{
								current = 0;
								currentPoint = 35;
							}
							else if (current == 100)
							{
								currentPoint = (int)(current * 9.1);
							}
							else
							{
								currentPoint = (int)(current * 9.2);
							}

							// The previous bubble uses whole-number arithmetic plus a 37-pixel
							// offset, so 50 gives 50*9+37 = 487. A score of 1 becomes 0 at x=55,
							// and 100 uses 8.99 per point, about 899+37 = 936.
							if (previous == 1)
							{
								previous = 0;
								previousPoint = 55;
							}
							else if (previous == 100)
							{
								previousPoint = (int)(previous * 8.99) + 37;
							}
							else
							{
								previousPoint = previous * 9 + 37;
							}

							// CurrentNew and PreviousNew return new bitmaps, which are disposed
							// right after drawing. MakeTransparent is applied first so the
							// bitmap's default transparent colour does not paint over the dial.
							using (Bitmap currentImg = CurrentNew(current, newMeter))
							{
								currentImg.MakeTransparent();
								graphic.DrawImage(currentImg, currentPoint, 30);
							}
							using (Bitmap previousImg = PreviousNew(previous, newMeter))
							{
								previousImg.MakeTransparent();
								graphic.DrawImage(previousImg, previousPoint, 180);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Errors thrown inside the try are written to the console and swallowed, and the
				// caller gets the canvas in whatever state drawing reached.
				Console.WriteLine(ex);
			}
			return img;
		}

		/// <summary>
		/// Draws the first-generation meter on a shorter 1060x350 canvas. The 900x350 dial sits at
		/// (80,0), so every bubble overlaps it at y=60. With one score the position is about 9.1
		/// pixels per point, or about 8.99 for 100, and a score of 1 is drawn as 0.
		/// </summary>
		private static Bitmap DrawRiskMeterOld(List<int> score, bool newMeter)
		{
			var img = new Bitmap(1060, 350);

			try
			{
				using (var imgCircle = Resources.riskmeter900x350)
				using (var dmpRound = new Bitmap(imgCircle, 900, 350))
				{
					using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
					{
						graphic.SmoothingMode = SmoothingMode.AntiAlias;
						graphic.CompositingQuality = CompositingQuality.HighQuality;
						graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
						graphic.Clear(Color.White);
						graphic.DrawImage(dmpRound, 80, 0);

						int current = 0;
						int previous = 0;
						int currentPoint = 0;
						int previousPoint = 0;

						if (score.Count == 1)
						{
							current = score.ElementAt(0);
							if (current == 1) current = 0;
							if (current == 100)
								currentPoint = (int)(current * 8.99);
							else
								currentPoint = (int)(current * 9.1);
							using (Bitmap b = Current(current, newMeter))
							{
								b.MakeTransparent();
								graphic.DrawImage(b, currentPoint, 60);
							}
						}
						else if (score.Count == 2)
						{
							// With two scores the current bubble uses exact multiples of 9, so 40
							// gives x=360. A score of 0, including a 1 turned into 0, is fixed at
							// x=8, and 100 lands near 899.
							current = score.ElementAt(0);
							previous = score.ElementAt(1);
							if (current == 1) current = 0;
							if (current == 100)
								currentPoint = (int)(current * 8.99);
							else if (current == 0)
								currentPoint = 8;
							else
								currentPoint = current * 9;

							// The previous bubble uses the same nine-pixel scale shifted 37 pixels
							// right, so 40 gives 40*9+37 = 397.
							if (previous == 1) previous = 0;
							if (previous == 100)
								previousPoint = (int)(previous * 8.99) + 37;
							else if (current == 0)
								previousPoint = 44;
							else
								previousPoint = previous * 9 + 37;

							// The current bubble is drawn first, so where the two bubbles overlap
							// the previous bubble ends up on top.
							using (Bitmap currentImg = Current(current, newMeter))
							{
								currentImg.MakeTransparent();
								graphic.DrawImage(currentImg, currentPoint, 60);
							}
							using (Bitmap previousImg = Previous(previous, newMeter))
							{
								previousImg.MakeTransparent();
								graphic.DrawImage(previousImg, previousPoint, 60);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return img;
		}

		/// <summary>
		/// Draws the 2020 meter, a horizontal strip stretched to 1882x157 and placed at y=218. The
		/// current bubble goes in the 218-pixel band above the strip. With two scores a second band
		/// of the same height is added below for the previous bubble, so the canvas is 218+157+218
		/// = 593 pixels tall. Score counts other than one or two return null.
		/// </summary>
		public static Bitmap DrawRiskMeter2020(List<int> score, bool newMeter)
		{
			if (score.Count == 1)
			{
				var img = new Bitmap(1882, 375);

				try
				{
					using (var imgCircle = Resources.riskmeter2020)
					using (var dmpRound = new Bitmap(imgCircle, 1882, 157))
					{
						using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
						{
							graphic.SmoothingMode = SmoothingMode.AntiAlias;
							graphic.CompositingQuality = CompositingQuality.HighQuality;
							graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
							graphic.CompositingQuality = CompositingQuality.HighQuality;
							graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

							graphic.Clear(Color.White);
							graphic.DrawImage(dmpRound, 0, 218);


							// When report modernization is on, ReplaceBitmapColor is asked to
							// replace #FFC309 with the theme's primary colour, or with its
							// tertiary colour under the modern black theme. The call comes before
							// the bubbles are drawn, so the bubble art and text are not part of
							// the replacement.
							if (OfficeWordAPIUtil.ReportModernizationEnabled)
							{
								Color color = ColorTranslator.FromHtml(OfficeWordAPIUtil.ReportModernizationPrimaryColor);
								if (ReportModernUtil.IsTheme2020ModernBlack())
								{
									color = ColorTranslator.FromHtml(OfficeWordAPIUtil.ReportModernizationTertiaryColor);
								}
								ReportModernUtil.ReplaceBitmapColor(ref img, ColorTranslator.FromHtml("#FFC309"), color);
							}

							DrawCurrentBubble2020(graphic, score[0]);
						}
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
				return img;
			}
			else if (score.Count == 2)
			{
				// The two-score canvas is 593 pixels tall instead of 375 so the previous bubble
				// has room under the strip.
				var img = new Bitmap(1882, 593);

				try
				{
					using (var imgCircle = Resources.riskmeter2020)
					using (var dmpRound = new Bitmap(imgCircle, 1882, 157))
					{
						using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
						{
							graphic.SmoothingMode = SmoothingMode.AntiAlias;
							graphic.CompositingQuality = CompositingQuality.HighQuality;
							graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
							graphic.CompositingQuality = CompositingQuality.HighQuality;
							graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

							graphic.Clear(Color.White);
							graphic.DrawImage(dmpRound, 0, 218);

							if (OfficeWordAPIUtil.ReportModernizationEnabled)
							{
								Color color = ColorTranslator.FromHtml(OfficeWordAPIUtil.ReportModernizationPrimaryColor);
								if (ReportModernUtil.IsTheme2020ModernBlack())
								{
									color = ColorTranslator.FromHtml(OfficeWordAPIUtil.ReportModernizationTertiaryColor);
								}
								ReportModernUtil.ReplaceBitmapColor(ref img, ColorTranslator.FromHtml("#FFC309"), color);
							}

							DrawCurrentBubble2020(graphic, score[0]);
							// The previous bubble uses the flipped bubble art and is drawn after
							// the current one, beneath the strip.
							DrawPreviousBubble2020(graphic, score[1]);
						}
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
				return img;
			}

			// Reached only when the list holds no scores or more than two.
			return null;
		}

		//Ranked Meter
		public static Bitmap DrawRankedMeter2020(int score)
		{
			// Draws the 2020 ranked meter for a score on a 0–100 scale; GetRankedMeterImage passes
			// the 0–10 rank times ten. The canvas is 1282x214, with a 1282x107 strip at y=60 and
			// the value bubble above it. Negative scores return null.
			if (score > -1)
			{
				var img = new Bitmap(1282, 214);

				try
				{
					using (var imgCircle = Resources.healthmeter2020)
					using (var dmpRound = new Bitmap(imgCircle, 1282, 107))
					{
						using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
						{
							graphic.SmoothingMode = SmoothingMode.AntiAlias;
							graphic.CompositingQuality = CompositingQuality.HighQuality;
							graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
							graphic.CompositingQuality = CompositingQuality.HighQuality;
							graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

							graphic.Clear(Color.White);
							graphic.DrawImage(dmpRound, 0, 60);

							// Same theme recolouring as the 2020 risk meter, done before the
							// bubble is drawn so the bubble keeps its own colours.
							if (OfficeWordAPIUtil.ReportModernizationEnabled)
							{
								Color color = ColorTranslator.FromHtml(OfficeWordAPIUtil.ReportModernizationPrimaryColor);
								if (ReportModernUtil.IsTheme2020ModernBlack())
								{
									color = ColorTranslator.FromHtml(OfficeWordAPIUtil.ReportModernizationTertiaryColor);
								}
								ReportModernUtil.ReplaceBitmapColor(ref img, ColorTranslator.FromHtml("#FFC309"), color);
							}

							DrawRankedBubble(graphic, score);
						}
					}
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
				}
				return img;
			}
			return null;
		}

		//Ranked Meter 2020
		private static void DrawRankedBubble(System.Drawing.Graphics graphic, int score)
		{
			// Places the ranked bubble at y=0 with x in proportion to the score across 1200
			// pixels, so 70 gives 0.70*1200 = 840. The score text starts 12 pixels into the
			// bubble. For values of 100 or more it moves back to the bubble's left edge to make
			// room for the third digit.
			using (var bubble = Resources.RankedMeterBubble)
			{
				int y = 0;
				// The division is done in decimal because integer division would make every score
				// below 100 come out as 0.
				decimal rounded = score / (decimal)100;
				int x = (int)(rounded * 1200);

				graphic.DrawImage(bubble, x, y);
				var font1 = new Font(OfficeWordAPIUtil.DefaultFontName, 30, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(89, 89, 89));
				Point point = new Point(x + 12, y + 15);
				if (score >= 100)
				{
					point = new Point(x, y + 15);
				}
				graphic.DrawString(score.ToString() ?? "", font1, fontColorbrush, point);

			}
		}

		/// <summary>
		/// Places the current bubble at y=0 with x = score/100*1445, truncated, so 50 gives 722 and
		/// 100 gives 1445. A score of 1 is placed and printed as 0. The upper-cased localized label
		/// is drawn at (x+80, y+32) and the number at (x+166, y+80), both in 40-point bold Arial.
		/// </summary>
		private static void DrawCurrentBubble2020(System.Drawing.Graphics graphic, int score)
		{
			using (var bubble = Resources.riskmeter2020bubble)
			{
				int y = 0;
				if (score == 1)
				{
					score = 0;
				}
				decimal rounded = score / (decimal)100;
				int x = (int)(rounded * 1445);

				graphic.DrawImage(bubble, x, y);
				string currentString = IL8NHelper._getstring("QuarterlyBusinessReviewReport", "S21", "Current").ToUpper();
				var fontCurrent = new Font("Arial", 40, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrushCurrent = new SolidBrush(Color.FromArgb(89, 89, 89));
				Point pointCurrent = new Point(x + 80, y + 32);
				graphic.DrawString(currentString, fontCurrent, fontColorbrushCurrent, pointCurrent);

				var font1 = new Font("Arial", 40, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(89, 89, 89));
				Point point = new Point(x + 166, y + 80);
				graphic.DrawString(score.ToString() ?? "", font1, fontColorbrush, point);
			}
		}

		/// <summary>
		/// Mirrors the current bubble below the strip. y=375 is the strip's top (218) plus its
		/// height (157), so the flipped bubble hangs from the strip's lower edge. Both text lines
		/// sit 48 pixels lower than on the current bubble. A score of 1 is again shown as 0.
		/// </summary>
		private static void DrawPreviousBubble2020(System.Drawing.Graphics graphic, int score)
		{
			using (var bubble = Resources.riskmeter2020bubbleFlipped)
			{
				int y = 218 + 157;
				if (score == 1)
				{
					score = 0;
				}
				decimal rounded = score / (decimal)100;
				int x = (int)(rounded * 1445);

				graphic.DrawImage(bubble, x, y);
				string previousString = IL8NHelper._getstring("QuarterlyBusinessReviewReport", "S22", "Previous").ToUpper();
				var fontPrevious = new Font("Arial", 40, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrushPrevious = new SolidBrush(Color.FromArgb(89, 89, 89));
				Point pointPrevious = new Point(x + 80, y + 32 + 48);
				graphic.DrawString(previousString, fontPrevious, fontColorbrushPrevious, pointPrevious);

				var font1 = new Font("Arial", 40, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(89, 89, 89));
				Point point = new Point(x + 166, y + 80 + 48);
				graphic.DrawString(score.ToString() ?? "", font1, fontColorbrush, point);
			}
		}

		//Speedometer 2020
		public static Bitmap DrawInternetSpeedometer2020(float speed, string stringUnitPerS)
		{
			// Draws a speedometer on a 936x890 canvas. It has the background dial, the speed with
			// two decimals followed by stringUnitPerS near y=632, eleven scale labels from 0 up to
			// a power-of-ten maximum, and a needle rotated about (468,445). The speed is formatted
			// with the current culture, so the decimal separator follows it.
			var img = new Bitmap(936, 890);
			SolidBrush regularColor = new SolidBrush(ColorTranslator.FromHtml("#333333"));
			SolidBrush centerColor = new SolidBrush(ColorTranslator.FromHtml("#DEDEDE"));
			Font dialFont = new Font("Arial", 24, FontStyle.Bold, GraphicsUnit.Point);
			Font speedFont = new Font("Arial", 48, FontStyle.Bold, GraphicsUnit.Point);
			Font unitFont = new Font("Arial", 48, FontStyle.Regular, GraphicsUnit.Point);
			SolidBrush fontSpeedBrush = new SolidBrush(Color.FromArgb(89, 89, 89));
			SolidBrush fontUnitBrush = new SolidBrush(Color.FromArgb(0, 0, 0));

			try
			{
				using (var imgCircle = Resources.InternetSpeedometer2020)
				using (var dmpCircle = new Bitmap(imgCircle, 936, 890))
				using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
				{
					graphic.SmoothingMode = SmoothingMode.AntiAlias;
					graphic.CompositingQuality = CompositingQuality.HighQuality;
					graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

					graphic.CompositingQuality = CompositingQuality.HighQuality;
					graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

					graphic.Clear(Color.White);
					graphic.DrawImage(dmpCircle, 0, 0);

					// The speed text moves left as the integer part gains digits, and the unit
					// moves right, so 42.5 prints at x=300 with the unit at x=480. Speeds of 10000
					// and above also drop to 44-point fonts. A negative speed matches no band, so
					// it prints no text and no scale labels.
					if (speed >= 0 && speed < 10)
					{
						
						//one digit
						Point point1Decimals = new Point(320, 632);
						graphic.DrawString((speed).ToString("0.00"), speedFont, fontUnitBrush, point1Decimals);

						Point point1Decimals1 = new Point(460, 632);
						graphic.DrawString(stringUnitPerS, unitFont, fontSpeedBrush, point1Decimals1);
					}


					if (speed >= 10 && speed < 100)
					{
						//two digitss
						Point point1Decimals = new Point(300, 632);
						graphic.DrawString((speed).ToString("0.00"), speedFont, fontUnitBrush, point1Decimals);

						Point point1Decimals1 = new Point(480, 632);
						graphic.DrawString(stringUnitPerS, unitFont, fontSpeedBrush, point1Decimals1);
					}
					else if (speed >= 100 && speed < 1000)
					{
						//three digits
						Point point1Decimals = new Point(280, 632);
						graphic.DrawString((speed).ToString("0.00"), speedFont, fontUnitBrush, point1Decimals);

						Point point1Decimals1 = new Point(500, 632);
						graphic.DrawString(stringUnitPerS, unitFont, fontSpeedBrush, point1Decimals1);
					}
					else if (speed >= 1000 && speed < 10000)
					{
						//four digits
						Point point1Decimals = new Point(274, 632);
						graphic.DrawString((speed).ToString("0.00"), speedFont, fontUnitBrush, point1Decimals);

						Point point1Decimals1 = new Point(514, 632);
						graphic.DrawString(stringUnitPerS, unitFont, fontSpeedBrush, point1Decimals1);
					}
					else if (speed >= 10000)
					{
						Font speedFont2 = new Font("Arial", 44, FontStyle.Bold, GraphicsUnit.Point);
						Point point1Decimals = new Point(274, 637);
						graphic.DrawString((speed).ToString("0.00"), speedFont2, fontUnitBrush, point1Decimals);

						Font unitFont2 = new Font("Arial", 44, FontStyle.Regular, GraphicsUnit.Point);
						Point point1Decimals1 = new Point(524, 637);
						graphic.DrawString(stringUnitPerS, unitFont2, fontSpeedBrush, point1Decimals1);
					}

					bool curveTrace = true;
					if (curveTrace == true)
					{
						// In each band 0 goes at the lower left, the band maximum from
						// GetNotchMaxValue at the lower right, and tenths of that maximum around
						// the arc. A speed of 250, for example, uses maximum 1000 and is labelled
						// 0, 100, 200 up to 1000. The right-hand labels start further left in the
						// higher bands, where the numbers have more digits.
						if (speed >= 0 && speed < 100)
						{
							//100
							Point pnt1Label = new Point(148, 610);
							graphic.DrawString("0", dialFont, regularColor, pnt1Label);
							Point pnt2Label = new Point(715, 610);
							graphic.DrawString((GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt2Label);

							Point pnt3Label = new Point(105, 485);
							graphic.DrawString((0.1*GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt3Label);
							Point pnt4Label = new Point(785, 485);
							graphic.DrawString((0.9 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt4Label);

							Point pnt5Label = new Point(130, 310);
							graphic.DrawString((0.2 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt5Label);
							Point pnt6Label = new Point(770, 310);
							graphic.DrawString((0.8 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt6Label);

							Point pnt7Label = new Point(197, 205);
							graphic.DrawString((0.3 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt7Label);
							Point pnt8Label = new Point(715, 205);
							graphic.DrawString((0.7 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt8Label);

							Point pnt9Label = new Point(305, 118);
							graphic.DrawString((0.4 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt9Label);
							Point pnt10Label = new Point(600, 118);
							graphic.DrawString((0.6 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt10Label);
							Point pnt11abel = new Point(437, 89);
							graphic.DrawString((0.5 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt11abel);
						}

						if (speed >= 100 && speed < 1000)
						{
							//111
							Point pnt1Label = new Point(148, 610);
							graphic.DrawString("0", dialFont, regularColor, pnt1Label);
							Point pnt2Label = new Point(705, 610);
							graphic.DrawString((GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt2Label);

							Point pnt3Label = new Point(105, 485);
							graphic.DrawString((0.1 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt3Label);
							Point pnt4Label = new Point(775, 485);
							graphic.DrawString((0.9 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt4Label);

							Point pnt5Label = new Point(130, 310);
							graphic.DrawString((0.2 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt5Label);
							Point pnt6Label = new Point(760, 310);
							graphic.DrawString((0.8 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt6Label);

							Point pnt7Label = new Point(197, 205);
							graphic.DrawString((0.3 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt7Label);
							Point pnt8Label = new Point(705, 205);
							graphic.DrawString((0.7 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt8Label);

							Point pnt9Label = new Point(305, 118);
							graphic.DrawString((0.4 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt9Label);
							Point pnt10Label = new Point(600, 118);
							graphic.DrawString((0.6 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt10Label);
							Point pnt11abel = new Point(437, 89);
							graphic.DrawString((0.5 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt11abel);
						}

						if (speed >= 1000 && speed < 10000)
						{
							//1111
							Point pnt1Label = new Point(148, 610);
							graphic.DrawString("0", dialFont, regularColor, pnt1Label);
							Point pnt2Label = new Point(685, 610);
							graphic.DrawString((GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt2Label);

							Point pnt3Label = new Point(105, 485);
							graphic.DrawString((0.1 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt3Label);
							Point pnt4Label = new Point(755, 485);
							graphic.DrawString((0.9 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt4Label);

							Point pnt5Label = new Point(130, 310);
							graphic.DrawString((0.2 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt5Label);
							Point pnt6Label = new Point(740, 310);
							graphic.DrawString((0.8 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt6Label);

							Point pnt7Label = new Point(197, 205);
							graphic.DrawString((0.3 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt7Label);
							Point pnt8Label = new Point(685, 205);
							graphic.DrawString((0.7 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt8Label);

							Point pnt9Label = new Point(305, 118);
							graphic.DrawString((0.4 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt9Label);
							Point pnt10Label = new Point(590, 118);
							graphic.DrawString((0.6 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt10Label);
							Point pnt11abel = new Point(437, 89);
							graphic.DrawString((0.5 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt11abel);
						}

						// This band also covers speeds of 100000 and more, where GetNotchMaxValue
						// still returns 100000.
						if (speed >= 10000)
						{
							//five digits
							Point pnt1Label = new Point(148, 610);
							graphic.DrawString("0", dialFont, regularColor, pnt1Label);
							Point pnt2Label = new Point(675, 610);
							graphic.DrawString((GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt2Label);

							Point pnt3Label = new Point(105, 485);
							graphic.DrawString((0.1 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt3Label);
							Point pnt4Label = new Point(735, 485);
							graphic.DrawString((0.9 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt4Label);

							Point pnt5Label = new Point(130, 310);
							graphic.DrawString((0.2 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt5Label);
							Point pnt6Label = new Point(720, 310);
							graphic.DrawString((0.8 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt6Label);

							Point pnt7Label = new Point(197, 205);
							graphic.DrawString((0.3 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt7Label);
							Point pnt8Label = new Point(665, 205);
							graphic.DrawString((0.7 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt8Label);

							Point pnt9Label = new Point(305, 118);
							graphic.DrawString((0.4 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt9Label);
							Point pnt10Label = new Point(570, 118);
							graphic.DrawString((0.6 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt10Label);
							Point pnt11abel = new Point(417, 89);
							graphic.DrawString((0.5 * GetNotchMaxValue(speed)).ToString() ?? "", dialFont, regularColor, pnt11abel);
						}
					}

					// The origin moves to the dial hub at (468,445). The rotation happens inside a
					// graphics container, so EndContainer undoes it while the translation stays.
					// The arrow points along negative y for 160 pixels, so angle 0 points straight
					// up. GDI+ rotates clockwise on screen, which sends -120 to the lower left and
					// +120 to the lower right.
					graphic.TranslateTransform(468, 445);
					var container = graphic.BeginContainer();
					// For example, 50 in the 0–100 band is half the sweep and gives angle 0, while
					// 250 in the 0–1000 band gives a quarter and angle -60.
					var rotation = ConvertSpeedFloatToAngle(speed);
					graphic.RotateTransform(rotation);

					//Draw Arrow
					var arrowP1 = new Point(-24, 0);
					var arrowP2 = new Point(24, 0);
					var arrowP3 = new Point(0, -160);

					var arrow = new Point[]
					{
						arrowP1,
						arrowP2,
						arrowP3
					};

					// The hub discs are drawn after the needle so the 64-pixel dark disc and the
					// 24-pixel light centre cover the needle's base.
					graphic.FillPolygon(regularColor, arrow);

					//Unit Circle
					graphic.FillEllipse(regularColor, new Rectangle(-32, -32, 64, 64));
					graphic.FillEllipse(centerColor, new Rectangle(-12, -12, 24, 24));

					graphic.EndContainer(container);
				}
			}


			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}

			return img;
		}

		/// <summary>
		/// Returns the top of the band the speed falls in: 100 below 100, 1000 below 1000, 10000
		/// below 10000, and 100000 from 10000 upward. These are the same bands
		/// ConvertSpeedFloatToAngle uses. Negative speeds fall into the 100 band.
		/// </summary>
		private static float GetNotchMaxValue(float speed)
		{
			float notchMax = 0;
			if (speed < 100)
			{
				notchMax = 100;
			}
			else if (speed < 1000)
			{
				notchMax = 1000;
			}
			else if (speed < 10000)
			{
				notchMax = 10000;
			}
			else if (speed < 100000)
			{
				notchMax = 100000;
			}
			else
			{
				notchMax = 100000;
			}
			return notchMax;
		}

		//Return angle from -120 to 120
		private static float ConvertSpeedFloatToAngle(float speed)
		{
			// Maps a speed to a needle angle by its share of the band maximum: angle = 240*share −
			// 120. So the bottom of a band gives -120 and the top approaches +120. Crossing into
			// the next band resets the needle: 99 gives about 117.6, but 100 falls in the 0–1000
			// band and gives -96. Speeds of 100000 or more return 120, and negative speeds give
			// angles below -120.
			float outAngle = -120;
			
			float notchMax = 10;
			float percent = 0;

			if (speed < 100)
			{
				notchMax = 100;
			}
			else if (speed < 1000)
			{
				notchMax = 1000;
			}
			else if (speed < 10000)
			{
				notchMax = 10000;
			}
			else if (speed < 100000)
			{
				notchMax = 100000;
			}
			else
			{
				return 120;
			}

			percent = speed / notchMax;

			outAngle = (240 * percent) - 120;

			return outAngle;
		}

		//OLD
		private static Bitmap Current(int number, bool newMeter)
		{
			// Makes the first-generation current bubble. The resource is resized to 158x265 and
			// the number is drawn in 40-point bold at y=170. Its x depends on the digit count: 30
			// for 100, 50 below 10, and 45 otherwise. The caller owns and disposes the returned
			// bitmap.
			var imgRound = Resources.current158x265;
			var img = new Bitmap(imgRound, 158, 265);
			var graphicMed = System.Drawing.Graphics.FromImage(img);
			graphicMed.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			graphicMed.CompositingQuality = CompositingQuality.HighQuality;

			var font = new Font(OfficeWordAPIUtil.DefaultFontName, 40, FontStyle.Bold, GraphicsUnit.Point);
			SolidBrush fontColorbrush2 = new SolidBrush(Color.FromArgb(89, 89, 89));

			Point point;
			if (number == 100)
				point = new Point(30, 170);
			else if (number < 10)
				point = new Point(50, 170);
			else
				point = new Point(45, 170);
			graphicMed.DrawString(number + "", font, fontColorbrush2, point);

			return img;
		}

		//NEW
		private static Bitmap CurrentNew(int number, bool newMeter)
		{
			// Makes the second-generation current bubble at 125x265. The number is drawn in
			// 40-point bold at y=65, with x 10 for 100, 40 below 10, and 20 otherwise.
			var imgRound = Resources.risk_meter_2_current;
			var img = new Bitmap(imgRound, 125, 265);
			var graphicMed = System.Drawing.Graphics.FromImage(img);
			graphicMed.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
			graphicMed.CompositingQuality = CompositingQuality.HighQuality;

			var font = new Font(OfficeWordAPIUtil.DefaultFontName, 40, FontStyle.Bold, GraphicsUnit.Point);
			SolidBrush fontColorbrush2 = new SolidBrush(Color.FromArgb(89, 89, 89));

			Point point;
			if (number == 100)
				point = new Point(10, 65);
			else if (number < 10)
				point = new Point(40, 65);
			else
				point = new Point(20, 65);
			graphicMed.DrawString(number + "", font, fontColorbrush2, point);

			return img;
		}

		//OLD
		private static Bitmap Previous(int number, bool newMeter)
		{
			// Makes the first-generation previous bubble at 82x117. The number is drawn in
			// 25-point bold at y=70, with x 7 for 100, 23 below 10, and 15 otherwise.
			var imgRound = Resources.previous82x117;
			var img = new Bitmap(imgRound, 82, 117);
			var graphicMed = System.Drawing.Graphics.FromImage(img);
			graphicMed.CompositingQuality = CompositingQuality.HighQuality;
			graphicMed.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

			var font = new Font(OfficeWordAPIUtil.DefaultFontName, 25, FontStyle.Bold, GraphicsUnit.Point);
			SolidBrush fontColorbrush2 = new SolidBrush(Color.FromArgb(89, 89, 89));

			Point point;
			if (number == 100)
				point = new Point(7, 70);
			else if (number < 10)
				point = new Point(23, 70);
			else
				point = new Point(15, 70);
			graphicMed.DrawString(number + "", font, fontColorbrush2, point);
			return img;
		}

		//NEW
		private static Bitmap PreviousNew(int number, bool newMeter)
		{
			// Makes the second-generation previous bubble at 82x170. The number is drawn in
			// 20-point bold at y=60, with x 10 for 100, 30 below 10, and 19 otherwise.
			var imgRound = Resources.risk_meter_2_previous;
			var img = new Bitmap(imgRound, 82, 170);
			var graphicMed = System.Drawing.Graphics.FromImage(img);
			graphicMed.CompositingQuality = CompositingQuality.HighQuality;
			graphicMed.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

			var font = new Font(OfficeWordAPIUtil.DefaultFontName, 20, FontStyle.Bold, GraphicsUnit.Point);
			SolidBrush fontColorbrush2 = new SolidBrush(Color.FromArgb(89, 89, 89));

			Point point;
			if (number == 100)
				point = new Point(10, 60);
			else if (number < 10)
				point = new Point(30, 60);
			else
				point = new Point(19, 60);
			graphicMed.DrawString(number + "", font, fontColorbrush2, point);

			return img;
		}

		/// <summary>
		/// Draws the ranked meter and scales it to the requested width, keeping its aspect ratio. A
		/// 2020 image of 1282x214 at width 600 has factor 600/1282 ≈ 0.468, giving height 100 after
		/// truncation. With meter2020 set the score must be 0 or more, because the 2020 drawer
		/// returns null otherwise.
		/// </summary>
		public static Paragraph GetScaledRankedMeter(int score, int width, bool newMeter, bool meter2020)
		{
			var scImg = GetRankedMeterImage(score, newMeter, meter2020);
			// The cast to float keeps the ratio from collapsing to 0 under integer division
			// whenever width is smaller than the image.
			var sdScae = (float)width / scImg.Width;
			return ChartsAndGraphs.GetParagraphFromImageScale(scImg, width, (int)(scImg.Height * sdScae));
		}

		/// <summary>
		/// score is a rank from 0 to 10. The 2020 meter works on 0–100, so the rank is multiplied
		/// by ten. The other two meters draw a health meter image chosen per rank, and newMeter
		/// picks the 1920x450 version over the 640x150 one.
		/// </summary>
		public static Bitmap GetRankedMeterImage(int score, bool newMeter, bool meter2020)
		{
			Bitmap img;

			if (meter2020)
			{
				img = DrawRankedMeter2020(score * 10);
			}
			else if (newMeter)
			{
				img = DrawRankedMeterNewBigger(score, true);
			}
			else
			{
				img = DrawRankedMeterNew(score, false);
			}

			return img;
		}

		/// <summary>
		/// Thin wrappers that reach the 640x150 and 1920x450 ranked meters directly, without the
		/// 2020 option.
		/// </summary>
		public static Bitmap GetRankedMeter(int score, bool newMeter) => DrawRankedMeterNew(score, newMeter);

		public static Bitmap GetRankedMeterBigger(int score, bool newMeter) => DrawRankedMeterNewBigger(score, newMeter);

		/// <summary>
		/// Three-times-scale copy of DrawRankedMeterNew. The canvas 1920x450 is 3×640x150, the dial
		/// at 1785x390 placed at (90,30) is 595x130 at (30,10) tripled, and the NumberPoint
		/// position is tripled as well. For rank 5 the label "50" goes at (939,75).
		/// </summary>
		private static Bitmap DrawRankedMeterNewBigger(int rankNumber, bool newMeter)
		{
			var img = new Bitmap(1920, 450);
			try
			{
				// A rank outside 0–10 gets no background from GetHealthMeter. Any exception from
				// here on is swallowed by the empty catch, and the canvas is returned as far as it
				// was drawn.
				var imgCircle = GetHealthMeter(rankNumber);
				Bitmap dmpRound = new Bitmap(imgCircle, 1785, 390);
				System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img);
				graphic.CompositingQuality = CompositingQuality.HighQuality;
				graphic.SmoothingMode = SmoothingMode.AntiAlias;
				graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				graphic.SmoothingMode = SmoothingMode.HighQuality;
				graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

				graphic.Clear(Color.White);
				graphic.DrawImage(dmpRound, 90, 30);

				Point point = NumberPoint(rankNumber);
				point.X = point.X * 3;
				point.Y = point.Y * 3;

				Font font1 = new Font(OfficeWordAPIUtil.DefaultFontName, 42, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(89, 89, 89));
				graphic.DrawString((rankNumber * 10) + "", font1, fontColorbrush, point);


				graphic.Flush();
				graphic.Dispose();
			}
			catch
			{ }


			return img;
		}

		/// <summary>
		/// Draws the 640x150 ranked meter. The per-rank health meter image is resized to 595x130 at
		/// (30,10), and the rank times ten is printed in 14-point bold at the NumberPoint position.
		/// </summary>
		private static Bitmap DrawRankedMeterNew(int rankNumber, bool newMeter)
		{
			var img = new Bitmap(640, 150);
			try
			{
				var imgCircle = GetHealthMeter(rankNumber);
				Bitmap dmpRound = new Bitmap(imgCircle, 595, 130);
				System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img);
				graphic.CompositingQuality = CompositingQuality.HighQuality;
				graphic.SmoothingMode = SmoothingMode.AntiAlias;
				graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				graphic.SmoothingMode = SmoothingMode.HighQuality;
				graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

				graphic.Clear(Color.White);
				graphic.DrawImage(dmpRound, 30, 10);

				Point point = NumberPoint(rankNumber);

				Font font1 = new Font(OfficeWordAPIUtil.DefaultFontName, 14, FontStyle.Bold, GraphicsUnit.Point);
				SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(89, 89, 89));
				graphic.DrawString((rankNumber * 10) + "", font1, fontColorbrush, point);


				graphic.Flush();
				graphic.Dispose();
			}
			catch
			{ }


			return img;
		}

		/// <summary>
		/// Label positions set per rank over the 640x150 layout, all at y=25. The steps between
		/// ranks are uneven, for example 210 for rank 3 and 241 for rank 4. Any other rank keeps
		/// x=0.
		/// </summary>
		private static Point NumberPoint(int rankNumber)
		{
			Point p = new Point();
			p.Y = 25;
			switch (rankNumber)
			{
				case 0:
					p.X = 55;
					break;
				case 1:
					p.X = 112;
					break;
				case 2:
					p.X = 155;
					break;
				case 3:
					p.X = 210;
					break;
				case 4:
					p.X = 241;
					break;
				case 5:
					p.X = 313;
					break;
				case 6:
					p.X = 367;
					break;
				case 7:
					p.X = 419;
					break;
				case 8:
					p.X = 472;
					break;
				case 9:
					p.X = 527;
					break;
				case 10:
					p.X = 573;
					break;
			}
			return p;
		}

		/// <summary>
		/// Selects the resource for a rank from 0 to 10, each named after rank×10. Any other rank
		/// returns null.
		/// </summary>
		private static Bitmap GetHealthMeter(int rankNumber)
		{
			Bitmap img = null;
			switch (rankNumber)
			{
				case 0:
					img = Resources.health_meter2_0;
					break;
				case 1:
					img = Resources.health_meter2_10;
					break;
				case 2:
					img = Resources.health_meter2_20;
					break;
				case 3:
					img = Resources.health_meter2_30;
					break;
				case 4:
					img = Resources.health_meter2_40;
					break;
				case 5:
					img = Resources.health_meter2_50;
					break;
				case 6:
					img = Resources.health_meter2_60;
					break;
				case 7:
					img = Resources.health_meter2_70;
					break;
				case 8:
					img = Resources.health_meter2_80;
					break;
				case 9:
					img = Resources.health_meter2_90;
					break;
				case 10:
					img = Resources.health_meter2_100;
					break;
			}
			return img;
		}

		/// <summary>
		/// Draws a meter whose scale runs from 0 to max, using the 1060x580 layout of
		/// DrawRiskMeterNew. The 900x350 dial sits at (80,180), tick labels run along y=340, and
		/// bubbles at y=180 are titled "Score" for the first value and "Average" for the second.
		/// Positions are linear: x = value/max*895 + 40, so with max 10 a score of 5 lands at
		/// (int)447.5+40 = 487. max must be non-zero for these positions to be numbers.
		/// </summary>
		public static Bitmap GetSecureScoreMeterImage(List<double> score, int max)
		{
			var img = new Bitmap(1060, 580);
			try
			{
				using (var imgCircle = Resources.risk_meter_blank_reversed)
				using (var dmpRound = new Bitmap(imgCircle, 900, 350))
				{
					using (System.Drawing.Graphics graphic = System.Drawing.Graphics.FromImage(img))
					{
						graphic.SmoothingMode = SmoothingMode.AntiAlias;
						graphic.CompositingQuality = CompositingQuality.HighQuality;
						graphic.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
						graphic.CompositingQuality = CompositingQuality.HighQuality;
						graphic.InterpolationMode = InterpolationMode.HighQualityBicubic;

						graphic.Clear(Color.White);
						if (score.Count == 2)
						{
							graphic.DrawImage(dmpRound, 80, 180);
						}
						else
						{
							graphic.DrawImage(dmpRound, 80, 180);
						}

						//get tick mark numbers
						List<decimal> values = new List<decimal>();
						for (int counter = 1; counter <= 10; counter++)
						{
							decimal numberBeforeRound = 0.1m * counter * max;
							decimal topNumberFinal = Math.Round(numberBeforeRound);
							values.Add(topNumberFinal);
						}

						//set up fonts
						var whyFont = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Point);
						SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(0, 0, 0));
						SolidBrush fontColorbrushLast = new SolidBrush(Color.FromArgb(255, 255, 255));


						// The loop draws only the first nine tick values, at x = 60+(i+1)*90,
						// which gives 150, 240 and so on up to 870. Values below 100 move 8 pixels
						// right.
						for (int current = 0; current < values.Count - 1; current++)
						{
							Point point;
							//stick in numbers
							int adjust = 60 + ((current + 1) * 90);
							if (values[current] < 100)
							{
								adjust += 8;
							}
							point = new Point(adjust, 340);
							if (current == values.Count - 1)
								graphic.DrawString(values[current] + "", whyFont, fontColorbrush, point);
							else
								graphic.DrawString(values[current] + "", whyFont, fontColorbrushLast, point);

						}

						//place scores
						double currentD = 0;
						double previousD = 0;
						int currentPoint = 0;
						int previousPoint = 0;

						// With one value, scores of 0 and 1 are both treated as 0 and end up at x
						// = 0+40 = 40.
						if (score.Count == 1)
						{
							currentD = score.ElementAt(0);

							if (currentD == 1 || currentD == 0)
							{
								currentD = 0;
								currentPoint = 35;
							}

							int totalLength = 895;
							currentPoint = (int)((double)currentD / (double)max * (double)totalLength) + 40;

							using (Bitmap b = customBubble(currentD, "Score"))
							{
								b.MakeTransparent();
								graphic.DrawImage(b, currentPoint, 180);
							}
						}

						else if (score.Count == 2)
						{

							currentD = score.ElementAt(0);
							previousD = score.ElementAt(1);

							if (currentD == 1)
							{
								currentD = 0;
								currentPoint = 35;
							}


							// With two values, only a 1 is turned into 0, for either bubble. The
							// previous bubble drops the 40-pixel offset when it equals max, so it
							// lands at 895 instead of 935. It is drawn after the current bubble,
							// so it ends up on top where they overlap.
							int totalLength = 895;
							currentPoint = (int)((double)currentD / (double)max * (double)totalLength) + 40;
							if (previousD == 1)
							{
								previousD = 0;
								previousPoint = 35;
							}
							else if (previousD == max)
							{
								previousPoint = (int)((double)previousD / (double)max * (double)totalLength);
							}
							else
							{
								previousPoint = (int)((double)previousD / (double)max * (double)totalLength) + 40;
							}

							using (Bitmap currentImg = customBubble(currentD, "Score"))
							{
								currentImg.MakeTransparent();
								graphic.DrawImage(currentImg, currentPoint, 180);
							}
							using (Bitmap previousImg = customBubble(previousD, "Average"))
							{
								previousImg.MakeTransparent();
								graphic.DrawImage(previousImg, previousPoint, 180);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
			return img;
		}

		/// <summary>
		/// Builds an 82x170 bubble with the title in 14-point at (12,40) and the value in 18-point
		/// at y=60. The value's x depends on how many digits the ".##" format gives once the point
		/// is removed: three or more, as in 12.5 → "12.5", uses 10; one or none uses 30; two uses
		/// 19. The text drawn is the number's default ToString, not the ".##" string, so the format
		/// only decides the position.
		/// </summary>
		private static Bitmap customBubble(double number, string title)
		{
			var imgRound = Resources.riskmeterRanked;
			var img = new Bitmap(imgRound, 82, 170);
			var graphicMed = System.Drawing.Graphics.FromImage(img);
			graphicMed.CompositingQuality = CompositingQuality.HighQuality;
			graphicMed.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

			var font = new Font(OfficeWordAPIUtil.DefaultFontName, 18, FontStyle.Bold, GraphicsUnit.Point);
			var fontSmall = new Font(OfficeWordAPIUtil.DefaultFontName, 14, FontStyle.Bold, GraphicsUnit.Point);
			SolidBrush fontColorbrush = new SolidBrush(Color.FromArgb(89, 89, 89));

			Point point;
			string stringNum = number.ToString(".##");
			if (stringNum.Replace(".", "").Length >= 3)
				point = new Point(10, 60);
			else if (stringNum.Replace(".", "").Length <= 1)
				point = new Point(30, 60);
			else
				point = new Point(19, 60);

			Point point2 = new Point(12, 40);

			graphicMed.DrawString(title, fontSmall, fontColorbrush, point2);
			graphicMed.DrawString(number + "", font, fontColorbrush, point);

			return img;
		}

	}
}
