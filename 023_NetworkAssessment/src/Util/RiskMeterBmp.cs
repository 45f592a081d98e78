/*
 * Draws a needle and a value label for a given risk value onto the blank meter bitmap resource and
 * returns that bitmap.
 */
using System;
using System.Drawing;
using NetworkAssessment.Util.Interfaces;

namespace NetworkAssessment.Util
{
  public class RiskMeterBmp
  {
    public static Bitmap GetMeterImage(int meterValue)
    {
      //load bitmap
      var bitmap = NetworkAssessment.Util.ResourceMeter.meterblank;
      try
      {
        //draw needle on bitmap
        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bitmap);

        // The needle's x position is 40 plus 5.22 pixels per unit, truncated: 0 gives 40, 50 gives
        // 301 and 100 gives 562. Because y2 equals x, the needle is vertical from y 36 to y 111.
        var x10 = 40;
        var x = x10;
        if (meterValue != 0)
          x = x10 + (int)(5.22 * meterValue);
        var y1 = 36;
        var y2 = x;
        var y3 = 111;
        g.DrawLine(Pens.LightGray, x, y1, y2, y3);
        // The two lines offset by one pixel widen the needle to three pixels.
        g.DrawLine(Pens.LightGray, x + 1, y1, y2 + 1, y3);
        g.DrawLine(Pens.LightGray, x - 1, y1, y2 - 1, y3);

        // The triangles at both ends point inward toward the needle.
        g.FillPolygon(Brushes.Black, new Point[] { new Point(x, y1 + 5), new Point(x - 10, y1 - 5), new Point(x + 10, y1 - 5) }); //Top arrow
        g.FillPolygon(Brushes.Black, new Point[] { new Point(x, y3 - 5), new Point(x - 10, y3 + 5), new Point(x + 10, y3 + 5) }); //Bottom arrow
        // The label sits 8 pixels below the needle's bottom end, shifted 15 pixels left of it.
        g.DrawString(meterValue.ToString(), new Font("Arial", 12, FontStyle.Bold), Brushes.Black, new Point(y2 - 15, y3 + 8));
      }
      catch (Exception e)
      {
        // Drawing errors are printed to the console and the bitmap is still returned.
        Console.WriteLine(e);
      }

      return bitmap;
    }
  }
}
