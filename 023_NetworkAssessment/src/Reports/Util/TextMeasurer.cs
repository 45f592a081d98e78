/*
 * Measures how much room text needs when laid out in a given font, using GDI+ on the Graphics of a
 * 1×1 bitmap. The constructor resolves the font family by installed name, then by embedded
 * resource, then falls back to a generic sans serif, and records the height of one line. Widths
 * passed in are divided by 15 to get pixels, and measured sizes are multiplied by 15 on the way
 * out. A resource font's bytes stay in unmanaged memory until Dispose or the finalizer frees them.
 */
using NetworkAssessment.Properties;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Runtime.InteropServices;

namespace NetworkAssessment.Reports.Util
{
    public class TextMeasurer : IDisposable
    {
        private System.Drawing.Graphics _graphics;
        private Font _font;
        private StringFormat _sf = new StringFormat(StringFormatFlags.LineLimit);
        private float _lineHeight;
        private IntPtr? loadedFontPointer;
        private bool disposedValue;

        public TextMeasurer(string font, int fontSize, bool bold = false, bool italic = false)
        {
            var dummyBitmap = new Bitmap(1, 1);
            _graphics = System.Drawing.Graphics.FromImage(dummyBitmap);
            var fontFamily = GetFont(font);
            FontStyle fontStyle = FontStyle.Regular;
            if (bold) fontStyle |= FontStyle.Bold;
            if (italic) fontStyle |= FontStyle.Italic;
            // fontSize is halved before use, so a value of 22 yields an 11 point font.
            _font = new Font(fontFamily, fontSize / 2.0f, fontStyle, GraphicsUnit.Point);
            // The height of one line, taken from a single narrow character, is the divisor
            // MeasureTextLines uses to turn a wrapped height into a line count.
            _lineHeight = _graphics.MeasureString("|", _font).Height;
        }

        public int MeasureTextPtWidth(string text, int maxPtWidth)
        {
            var maxPxWidth = GetPxWidth(maxPtWidth);
            return (int)(_graphics.MeasureString(text, _font, maxPxWidth, _sf).Width * 15);
        }

        public int MeasureTextLines(string text, int ptWidth)
        {
            var pxWidth = GetPxWidth(ptWidth);
            SizeF size = _graphics.MeasureString(text, _font, pxWidth, _sf);
            // Rounds to the nearest whole line: a wrapped height of 47.5 with a 16 pixel line
            // height gives 2.97, counted as 3.
            var lines = (int)Math.Round(size.Height / _lineHeight);
            return lines;
        }

        public int MeasureTextPtHeight(string text, int ptWidth)
        {
            var pxWidth = GetPxWidth(ptWidth);
            // Unlike the other measurements, this one does not pass the LineLimit format.
            return (int)(_graphics.MeasureString(text, _font, pxWidth).Height * 15);
        }

        public string TruncateStringToFitLines(string text, int ptWidth, int maxLines)
        {
            if (MeasureTextLines(text, ptWidth) <= maxLines)
            {
                return text;
            }

            // The first candidate drops four characters and appends three dots, so a 20 character
            // text becomes 16 characters plus "..." (19 in all); each further pass drops one more
            // character of the original.
            var newLength = text.Length - 4;
            var truncatedText = text.Substring(0, newLength) + "...";
            while (MeasureTextLines(truncatedText, ptWidth) > maxLines)
            {
                newLength--;
                truncatedText = text.Substring(0, newLength) + "...";
            }
            return truncatedText;
        }

        private int GetPxWidth(int width)
        {
            // Integer division truncates: 3000 becomes 200 pixels, and 3014 also becomes 200.
            return width / 15;
        }

        private FontFamily GetFont(string fontName)
        {
            var fontFamily = FontFamily.Families.FirstOrDefault(f => f.Name == fontName);
            if (fontFamily == null)
            {
                fontFamily = GetFontFromResources(fontName);
            }
            if (fontFamily == null)
            {
                ReportLogger.Log($"Failed to load font '{fontName}'. Using default for measurement.");
                fontFamily = FontFamily.GenericSansSerif;
            }
            return fontFamily;
        }

        private FontFamily GetFontFromResources(string fontName)
        {
            var fontData = Resources.ResourceManager.GetObject(fontName.Replace(" ", "_")) as byte[];
            if (fontData == null || fontData.Length == 0)
            {
                return null;
            }

            var fonts = new PrivateFontCollection();
            // AddMemoryFont takes a pointer, so the bytes are copied into unmanaged memory that is
            // kept in loadedFontPointer and released only in Dispose.
            loadedFontPointer = Marshal.AllocCoTaskMem(fontData.Length);
            Marshal.Copy(fontData, 0, loadedFontPointer.Value, fontData.Length);
            fonts.AddMemoryFont(loadedFontPointer.Value, fontData.Length);
            // libgdiplus (Mono) can't give the metrics of a font loaded from memory and then measures it at random:
            // such a font counts as not loaded.
            try { fonts.Families[0].GetEmHeight(FontStyle.Regular); } catch (ArgumentException) { return null; }
            return fonts.Families[0];
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _graphics.Dispose();
                    _font.Dispose();
                }

                // The unmanaged font memory is freed on both paths, including from the finalizer,
                // while the Graphics and Font are disposed only on an explicit Dispose;
                // disposedValue stops a second call from freeing it twice.
                if (loadedFontPointer.HasValue)
                {
                    Marshal.FreeCoTaskMem(loadedFontPointer.Value);
                }
                disposedValue = true;
            }
        }

        ~TextMeasurer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
