/*
 * Turns an upload and a download speed into two gauge images, each wrapped in a Word paragraph.
 * TestSpeed chooses one scale that both speeds fit and stores it in static fields. It then calls
 * GetMeterImage for each speed, which draws a BandwidthGauge using that scale. The scale must be
 * set before any gauge is built, and it is shared across calls. If either speed is above 1440, the
 * scale left by the previous call stays in effect.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using MindFusion.Gauges;
using MindFusion.Gauges.CircularGauges;
using MindFusion.Gauges.WinForms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace NetworkAssessment.Reports.Util
{
    public class SpeedMeterUtil
    {
        /// <summary>
        /// The max, min and step fields are shared by every call and read by GetBandwidthMeter.
        /// </summary>
        private static float max;
        private static float min;
        private static float step;

        public static void TestSpeed(float uploadSpeed, float downloadSpeed, ref Paragraph uploadParagraph, ref Paragraph downloadParagraph)
        {
            // Brackets are tested smallest first, and both speeds must fit. For example, upload 50
            // and download 120 fail the 9 and 90 checks, so the code picks max 180, min 120, step
            // 20.
            if (uploadSpeed <= 9 && downloadSpeed <= 9)
            {
                max = 9;
                min = 6;
                step = 1;
            }
            else if (uploadSpeed <= 90 && downloadSpeed <= 90)
            {
                max = 90;
                min = 60;
                step = 10;
            }
            else if (uploadSpeed <= 180 && downloadSpeed <= 180)
            {
                max = 180;
                min = 120;
                step =20;
            }
            else if (uploadSpeed <= 360 && downloadSpeed <= 360)
            {
                max = 360;
                min = 240;
                step = 40;
            }
            else if (uploadSpeed <= 720 && downloadSpeed <= 720)
            {
                max = 720;
                min = 480;
                step = 80;
            }
            else if (uploadSpeed <= 1440 && downloadSpeed <= 1440)
            {
                max = 1440;
                min = 960;
                step = 160;
            }

            uploadParagraph = new Paragraph();
            uploadParagraph = GetMeterImage(uploadSpeed);
            downloadParagraph = new Paragraph();
            downloadParagraph = GetMeterImage(downloadSpeed);
        }

        private static OvalGauge GetBandwidthMeter(float speedValue)
        {
            return GetBandwidthMeter(speedValue, 356, 256);
        }

        private static OvalGauge GetBandwidthMeter(float speedValue, int width, int height)
        {
            // The gauge reads its scale from the static fields set by TestSpeed.
            var gauge = new BandwidthGauge(width, height, max, min, step);
            gauge.BackColor = System.Drawing.Color.White;
            gauge.SetPointerValue(speedValue);
            return gauge;          
        }

        private static Paragraph GetMeterImage(float speed)
        {
            var gauge = GetBandwidthMeter(speed);
            // This adds a 25-pixel white margin on every side, so the default 356x256 gauge
            // becomes a 406x306 bitmap.
            Bitmap bitmap = new Bitmap(gauge.Width + 50, gauge.Height + 50);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.FillRectangle(Brushes.White, 0, 0, gauge.Width + 50, gauge.Height + 50);
            gauge.DrawToBitmap(bitmap, new Rectangle(25, 25, gauge.Width, gauge.Height));
            MemoryStream imageStream = new MemoryStream();
            bitmap.Save(imageStream, ImageFormat.Png);
            var byteArray = imageStream.ToArray();
            // The requested picture size is the bitmap size minus 100, which is 306x206 for the
            // default gauge.
            var imgPicture = Graphics.GetPicture(byteArray, bitmap.Width - 100, bitmap.Height - 100);
            Paragraph p = new Paragraph();
            Run r = new Run();
            r.Add(imgPicture);
            p.Add(r);
            return p;
        }
    }
}
