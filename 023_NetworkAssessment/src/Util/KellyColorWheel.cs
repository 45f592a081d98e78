using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace NetworkAssessment.Util
{
    /// <summary>
    /// Palette of 20 highly distinct colours. The first seven also stay apart for viewers with
    /// colour-deficient vision.
    /// </summary>
    public class KellyColorWheel
    {
        private static readonly List<Color> _kellysMaxContrastSet = new List<Color>
        {
            // See http://www.iscc.org/pdf/PC54_1724.pdf for dark hues.
            UIntToColor(0xFFFFB300), // Vivid Yellow
            UIntToColor(0xFF803E75), // Strong Purple
            UIntToColor(0xFFFF6800), // Vivid Orange
            UIntToColor(0xFFA6BDD7), // Very Light Blue
            UIntToColor(0xFFC10020), // Vivid Red
            UIntToColor(0xFFCEA262), // Grayish Yellow
            UIntToColor(0xFF817066), // Medium Gray

            // The following don't work well for people with defective color vision
            UIntToColor(0xFF007D34), // Vivid Green
            UIntToColor(0xFFF6768E), // Strong Purplish Pink
            UIntToColor(0xFF00538A), // Strong Blue
            UIntToColor(0xFFFF7A5C), // Strong Yellowish Pink
            UIntToColor(0xFF53377A), // Strong Violet
            UIntToColor(0xFFFF8E00), // Vivid Orange Yellow
            UIntToColor(0xFFB32851), // Strong Purplish Red
            UIntToColor(0xFFF4C800), // Vivid Greenish Yellow
            UIntToColor(0xFF7F180D), // Strong Reddish Brown
            UIntToColor(0xFF93AA00), // Vivid Yellowish Green
            UIntToColor(0xFF593315), // Deep Yellowish Brown
            UIntToColor(0xFFF13A13), // Vivid Reddish Orange
            UIntToColor(0xFF232C16), // Dark Olive Green
        };

        /// <summary>
        /// Each call wraps the list in a new read-only view, so callers cannot change the shared
        /// palette.
        /// </summary>
        public static ReadOnlyCollection<Color> KellysMaxContrastSet 
        {
            get
            {
                return _kellysMaxContrastSet.AsReadOnly();
            }
        }

        public KellyColorWheel()
        {
        }

        /// <summary>
        /// Directly convert an unsigned integer into a Color instance
        /// </summary>
        /// <param name="color">A 32-bit value where the most significant 8 bits define the alpha component, and where the least significant 8 bits define the blue component.</param>
        /// <returns>The color instance.</returns>
        public static Color UIntToColor(uint color)
        {
            // Each cast to byte keeps the low 8 bits after the shift, e.g. 0xFFFFB300 gives A 255,
            // R 255, G 179, B 0.
            var argb = (byte)(color >> 24);
            var r = (byte)(color >> 16);
            var g = (byte)(color >> 8);
            var b = (byte)(color >> 0);
            return Color.FromArgb(argb, r, g, b);
        }
    }
}
