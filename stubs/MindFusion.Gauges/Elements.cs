// Stand-in for the MindFusion.Gauges element model (not served), written from 023's calls: scales with tick
// settings, custom intervals, ranges and pointers, the arc areas that a Prepaint handler paints, and the
// event arguments of the Prepaint events. OvalGauge paints them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Drawing;
using Brush = MindFusion.Drawing.Brush;
using Pen = MindFusion.Drawing.Pen;

namespace MindFusion.Gauges
{
    /// <summary>Something the gauge paints; RenderSize is its size in pixels at the last paint.</summary>
    public abstract class VisualElement
    {
        public SizeF RenderSize { get; internal set; }
    }

    /// <summary>A size: FontSize in points, every other Length in percent of the scale's radius.</summary>
    public class Length
    {
        public Length(float value) { Value = value; }

        internal float Value;
    }

    /// <summary>Margins in fractions of the element's size (0.1 = 10%); one value sets all four.</summary>
    public class Thickness
    {
        public Thickness(float all) : this(all, all, all, all) { }

        public Thickness(float left, float top, float right, float bottom)
        {
            Left = left; Top = top; Right = right; Bottom = bottom;
        }

        internal float Left, Top, Right, Bottom;

        internal RectangleF Apply(RectangleF r) => RectangleF.FromLTRB(r.Left + Left * r.Width, r.Top + Top * r.Height,
            r.Right - Right * r.Width, r.Bottom - Bottom * r.Height);
    }

    /// <summary>Where labels and ranges sit against the scale's arc.</summary>
    public enum Alignment
    {
        InnerCenter = 1, OuterCenter
    }

    public enum LabelRotation
    {
        AutoWidthMajor = 1
    }

    public enum TickShape
    {
        Box = 1
    }

    /// <summary>Ticks from MinValue up are filled with this interval's Fill.</summary>
    public class CustomInterval
    {
        public Brush Fill { get; set; }
        public float MinValue { get; set; }
    }

    /// <summary>The labelled ticks, one every Step.</summary>
    public class MajorTickSettings
    {
        public List<CustomInterval> CustomIntervals { get; } = new List<CustomInterval>();
        public Brush Fill { get; set; }
        public Pen Stroke { get; set; }
        public string FontFamily { get; set; }
        public Length FontSize { get; set; }
        public Alignment LabelAlignment { get; set; }
        public Color LabelForeground { get; set; } = Color.Black;
        public Length LabelOffset { get; set; }
        public LabelRotation LabelRotation { get; set; }
        public float Step { get; set; } = 10;
        public Length TickHeight { get; set; }
        public TickShape TickShape { get; set; }
    }

    /// <summary>The unlabelled ticks between two major ticks: Count of them.</summary>
    public class MiddleTickSettings
    {
        public int Count { get; set; }
        public List<CustomInterval> CustomIntervals { get; } = new List<CustomInterval>();
        public Brush Fill { get; set; }
        public Pen Stroke { get; set; }
        public bool ShowLabels { get; set; }
        public Length TickHeight { get; set; }
        public Length TickWidth { get; set; }
    }

    /// <summary>A needle at Value; RenderSize is its length (from the hub to the tip) by its thickness.</summary>
    public class Pointer : VisualElement
    {
        public string Name { get; set; }
        public float Value { get; set; }
        public Brush Fill { get; set; }
        public Pen Stroke { get; set; } = new Pen(Color.Black);
        public Thickness Margin { get; set; }
        /// <summary>Length in percent of the radius.</summary>
        public Length PointerWidth { get; set; }
    }

    /// <summary>A band along the scale from MinValue to MaxValue, widening from StartWidth to EndWidth.</summary>
    public class Range
    {
        public Alignment Alignment { get; set; }
        public Length StartWidth { get; set; }
        public Length EndWidth { get; set; }
        public Brush Fill { get; set; }
        public Thickness Margin { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; }
    }

    /// <summary>A scale over 270 degrees, from MinValue at the lower left clockwise to MaxValue at the lower right.</summary>
    public class OvalScale : VisualElement
    {
        public string Name { get; set; }
        public Brush Fill { get; set; }
        public Pen Stroke { get; set; }
        public float MinValue { get; set; }
        public float MaxValue { get; set; } = 100;
        public MajorTickSettings MajorTickSettings { get; set; } = new MajorTickSettings();
        public MiddleTickSettings MiddleTickSettings { get; set; } = new MiddleTickSettings();
        public List<Pointer> Pointers { get; } = new List<Pointer>();
        public List<Range> Ranges { get; } = new List<Range>();
    }

    /// <summary>The area between an arc and its chord. Angles in degrees, counter-clockwise from three o'clock.</summary>
    public class ArcArea : VisualElement
    {
        public float StartAngle { get; set; }
        public float EndAngle { get; set; }
        public Brush Fill { get; set; }
        public Thickness Margin { get; set; }
        public bool RelativeCoordinates { get; set; }

        internal void Paint(Graphics g, SizeF size)
        {
            RenderSize = size;
            RectangleF bounds = new RectangleF(PointF.Empty, size);
            if (Margin != null) bounds = Margin.Apply(bounds);
            if (bounds.Width <= 0 || bounds.Height <= 0 || Fill == null) return;
            using (var path = new GraphicsPath())
            {
                path.AddArc(bounds, -StartAngle, -(EndAngle - StartAngle));
                path.CloseFigure();
                using (System.Drawing.Brush b = Fill.CreateGdiBrush(bounds))
                    g.FillPath(b, path);
            }
        }
    }

    public class PrepaintEventArgs : EventArgs
    {
        internal PrepaintEventArgs(Graphics graphics, VisualElement element)
        {
            Graphics = graphics;
            Element = element;
        }

        public Graphics Graphics { get; }

        public VisualElement Element { get; }

        /// <summary>Set by a handler that has painted the element itself.</summary>
        public bool CancelDefaultPainting { get; set; }

        public void PaintVisualElement(ArcArea element, SizeF size) => element.Paint(Graphics, size);
    }
}

// Namespaces that 023 only names in `using` lines: each holds one internal marker so that the line compiles.
namespace MindFusion.Gauges.CircularGauges { internal static class NamespaceMarker { } }
namespace MindFusion.Gauges.Compass { internal static class NamespaceMarker { } }
namespace MindFusion.Gauges.Renderers { internal static class NamespaceMarker { } }
