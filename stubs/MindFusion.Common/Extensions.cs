// Stand-in for MindFusion.Common's SizeF extension (not served), written from 023's calls.
using System.Drawing;

namespace MindFusion
{
    public static class SizeFExtensions
    {
        /// <summary>The rectangle at the origin with this size.</summary>
        public static RectangleF ToRectangleF(this SizeF size) => new RectangleF(PointF.Empty, size);
    }
}

// Namespaces that 023 only names in `using` lines: each holds one internal marker so that the line compiles.
namespace MindFusion.Common { internal static class NamespaceMarker { } }
namespace MindFusion.Common.Utilities { internal static class NamespaceMarker { } }
namespace MindFusion.Common.Win32 { internal static class NamespaceMarker { } }
namespace MindFusion.Common.WinForms { internal static class NamespaceMarker { } }
namespace MindFusion.Drawing.SVG { internal static class NamespaceMarker { } }
namespace MindFusion.LayoutEngine { internal static class NamespaceMarker { } }
