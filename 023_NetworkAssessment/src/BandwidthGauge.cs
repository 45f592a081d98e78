using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion;
using MindFusion.Drawing;
using MindFusion.Gauges;
using MindFusion.Gauges.WinForms;
using Pen = MindFusion.Drawing.Pen;
using SolidBrush = MindFusion.Drawing.SolidBrush;
using LinearGradientBrush = MindFusion.Drawing.LinearGradientBrush;
using PathGradientBrush = MindFusion.Drawing.PathGradientBrush;

namespace NetworkAssessment
{
    /// <summary>
    /// Oval gauge with one scale, "RpmScale", holding one pointer, "RpmPointer"; SetPointerValue
    /// finds the pointer by that name. Background, foreground and pointer are drawn by the Prepaint
    /// handlers, which cancel the default painting.
    /// </summary>
    public class BandwidthGauge : OvalGauge
    {
        /// <summary>
        /// Defaults to 391x311, with the scale ending at 90 and the red zone running from 60 to 90.
        /// </summary>
        public BandwidthGauge()
            : this(391, 311)
        {
        }

        /// <summary>
        /// Size stays 391x311 unless both width and height are non-zero, so (500, 0) still gives
        /// 391x311.
        /// </summary>
        public BandwidthGauge(int width, int height)
        {
            // Set the default size of the gauge.
            Size = new Size(391, 311);

            //if not 0, set the initialization size of the gauge
            //otherwise, use default values
            if (height != 0 && width != 0)
            {
                Size = new Size(width, height);
            }
            CacheVisuals = false;

            // create an OvalScale element, whose fill color is initially set to Transparent.
            // Without this the scale will obscure all the underlying visual elements.
            OvalScale rpmScale = new OvalScale
            {
                Fill = new SolidBrush("#00FFFFFF")
            };

            // Create a red custom interval for speed values over 60.
            CustomInterval rpmMaximum = new CustomInterval
            {
                Fill = new SolidBrush("#FFFF0000"),
                MinValue = 60
            };

            // create the main tick settings, which define the properties of the labeled ticks on a scale,
            // including the tick layout, tick style, as well as the font and color of the labels.
            MajorTickSettings rpmMajorTicks = new MajorTickSettings
            {
                // Add the custom inteval for values over 60 to the custom intervals collection
                // of the tick settings - this will make all ticks for intervals greater than 60 go red.
                CustomIntervals = { rpmMaximum },

                Fill = new SolidBrush("#FFFFFFFF"),
                FontFamily = "Verdana",
                FontSize = new Length(9),
                LabelAlignment = Alignment.InnerCenter,
                LabelForeground = Color.White,
                LabelOffset = new Length(4),
                LabelRotation = LabelRotation.AutoWidthMajor,
                Step = 10,
                Stroke = new Pen("0/#00FFFFFF/0/0/0//0/0/10/"),
                TickHeight = new Length(2),
                TickShape = TickShape.Box
            };

            // assign the main tick settings to the main tick slot of the rpm scale
            rpmScale.MajorTickSettings = rpmMajorTicks;

            // specify the maximum value for the scale
            rpmScale.MaxValue = 90;

            // Create a second red custom interval for values over 60, used by the middle ticks.
            CustomInterval rpmMiddleMaximum = new CustomInterval
            {
                Fill = new SolidBrush("#FFFF0000"),
                MinValue = 60
            };

            // create the middle tick settings, which define the properties of the minor ticks between ticks
            // labeled with values - the middle ticks: their frequency, look and feel
            MiddleTickSettings rpmMiddleTicks = new MiddleTickSettings
            {
                Count = 5,

                // Add the custom inteval for values over 60 to the custom intervals collection
                // of the tick settings - this will make the tick color go red too
                CustomIntervals = { rpmMiddleMaximum },

                Fill = new SolidBrush("#FFFFFFFF"),
                ShowLabels = false,
                Stroke = new Pen("0/#00FFFFFF/0/0/0//0/0/10/"),

                // to make the middle ticks appear elongated, manually increase their height
                TickHeight = new Length(3),

                // make them slightly wider than the default 1 pixel, so they are easier to see
                TickWidth = new Length(3)
            };

            // assign the middle tick settings to the middle tick slot of the rpm scale
            rpmScale.MiddleTickSettings = rpmMiddleTicks;

            // assign a name to the rpm scale, so we can later retrieve it by calling the GetElementByName method of OvalGauge
            rpmScale.Name = "RpmScale";

            // create a pointer element, responsible for the pointing device shape, its layout, positioning,
            // fill color, and stroke properties (including thickness) of the pointer needle or arc.
            Pointer rpmPointer = new Pointer
            {
                Fill = new LinearGradientBrush("224.0768;#FFCCCCCC;#FF666666;0;0;0;0;"),
                Margin = new Thickness(0, 0, 5e-1f, 9e-1f),

                // assign a name to the pointer, so we can later retrieve it by calling the GetElementByName method of OvalGauge
                Name = "RpmPointer",

                // make the pointer measure 100% of the available width
                PointerWidth = new Length(100)
            };

            // add the pointer element to the pointers slot of the rpm scale
            rpmScale.Pointers.Add(rpmPointer);

            // create a range from 60 to 90
            Range rpmMaxInterval = new Range
            {
                // end the range with 8 pixels wide arrow
                Alignment = Alignment.OuterCenter,
                EndWidth = new Length(8),

                // fill it with semitransparent red color
                Fill = new SolidBrush("#60FF0000"),
                Margin = new Thickness(0),
                MaxValue = 90,
                MinValue = 60,
                StartWidth = new Length(0)
            };

            // add the range to the ranges collection of the scale
            rpmScale.Ranges.Add(rpmMaxInterval);

            // make the scale's stroke transparent
            rpmScale.Stroke = new Pen("0/#00FFFFFF/0/0/0//0/0/10/");

            // add the rpmScale element to the gauge's Scales collection
            Scales.Add(rpmScale);

            // paint the outer rim of the gauge, using PrepaintBackground event handler
            PrepaintBackground += speedometer_PrepaintBackground;

            // paint the outer glass arcs the gauge, using PrepaintForeground event handler
            PrepaintForeground += speedometer_PrepaintForeground;

            // paint the gauge's pointer, using PrepaintPointer event handler
            PrepaintPointer += speedometer_PrepaintPointer;
        }
        // New override for a custom scale - you will have to be sure to match the makes of any other graphics
        // to the min and max values of the scale and any percentages you use to scale your own values to the scale needed
        public BandwidthGauge(int width, int height, float max, float min, float step)
        {
            // Set the default size of the gauge.
            Size = new Size(391, 311);

            //if not 0, set the initialization size of the gauge
            //otherwise, use default values
            if (height != 0 && width != 0)
            {
                // Same size rule as the two-size constructor: a zero in either dimension keeps
                // 391x311.
                Size = new Size(width, height);
            }
            // In this constructor min only marks where the red ticks and the red range start; the
            // scale's lower bound is not set from it. max ends both the scale and the red range,
            // and step spaces the labelled ticks. For example max 1000, min 800, step 100 labels
            // every 100 and turns 800 to 1000 red.
            CacheVisuals = false;

            // create an OvalScale element, whose fill color is initially set to Transparent.
            // Without this the scale will obscure all the underlying visual elements.
            OvalScale rpmScale = new OvalScale
            {
                Fill = new SolidBrush("#00FFFFFF")
            };

            // Create a red custom interval for speed values over the supplied min.
            CustomInterval rpmMaximum = new CustomInterval
            {
                Fill = new SolidBrush("#FFFF0000"),
                MinValue = min
            };

            // create the main tick settings, which define the properties of the labeled ticks on a scale,
            // including the tick layout, tick style, as well as the font and color of the labels.
            MajorTickSettings rpmMajorTicks = new MajorTickSettings
            {
                // Add the custom inteval for values over the min to the custom intervals collection
                // of the tick settings - this will make all ticks for intervals greater than the min go red.
                CustomIntervals = { rpmMaximum },

                Fill = new SolidBrush("#FFFFFFFF"),
                FontFamily = "Verdana",
                FontSize = new Length(9),
                LabelAlignment = Alignment.InnerCenter,
                LabelForeground = Color.White,
                LabelOffset = new Length(4),
                LabelRotation = LabelRotation.AutoWidthMajor,
                Step = step,
                Stroke = new Pen("0/#00FFFFFF/0/0/0//0/0/10/"),
                TickHeight = new Length(2),
                TickShape = TickShape.Box
            };

            // assign the main tick settings to the main tick slot of the rpm scale
            rpmScale.MajorTickSettings = rpmMajorTicks;

            // specify the maximum value for the scale
            rpmScale.MaxValue = max;

            // Create a second red custom interval for values over the min, used by the middle ticks.
            CustomInterval rpmMiddleMaximum = new CustomInterval
            {
                Fill = new SolidBrush("#FFFF0000"),
                MinValue = min
            };

            // create the middle tick settings, which define the properties of the minor ticks between ticks
            // labeled with values - the middle ticks: their frequency, look and feel
            MiddleTickSettings rpmMiddleTicks = new MiddleTickSettings
            {
                // Set the number of minor ticks per interval between major ticks
                Count = 5,

                // Add the custom inteval for values over the min to the custom intervals collection
                // of the tick settings - this will make the tick color go red too
                CustomIntervals = { rpmMiddleMaximum },

                Fill = new SolidBrush("#FFFFFFFF"),
                ShowLabels = false,
                Stroke = new Pen("0/#00FFFFFF/0/0/0//0/0/10/"),

                // to make the middle ticks appear elongated, manually increase their height
                TickHeight = new Length(3),

                // make them slightly wider than the default 1 pixel, so they are easier to see
                TickWidth = new Length(3)
            };

            // assign the middle tick settings to the middle tick slot of the rpm scale
            rpmScale.MiddleTickSettings = rpmMiddleTicks;

            // assign a name to the rpm scale, so we can later retrieve it by calling the GetElementByName method of OvalGauge
            rpmScale.Name = "RpmScale";

            // create a pointer element, responsible for the pointing device shape, its layout, positioning,
            // fill color, and stroke properties (including thickness) of the pointer needle or arc.
            Pointer rpmPointer = new Pointer
            {
                Fill = new LinearGradientBrush("224.0768;#FFCCCCCC;#FF666666;0;0;0;0;"),
                Margin = new Thickness(0, 0, 5e-1f, 9e-1f),

                // assign a name to the pointer, so we can later retrieve it by calling the GetElementByName method of OvalGauge
                Name = "RpmPointer",

                // make the pointer measure 100% of the available width
                PointerWidth = new Length(100)
            };

            // add the pointer element to the pointers slot of the rpm scale
            rpmScale.Pointers.Add(rpmPointer);

            // create a range from the min to the max
            Range rpmMaxInterval = new Range
            {
                // end the range with 8 pixels wide arrow
                Alignment = Alignment.OuterCenter,
                EndWidth = new Length(8),

                // fill it with semitransparent red color
                Fill = new SolidBrush("#60FF0000"),
                Margin = new Thickness(0),
                MaxValue = max,
                MinValue = min,
                StartWidth = new Length(0)
            };

            // add the range to the ranges collection of the scale
            rpmScale.Ranges.Add(rpmMaxInterval);

            // make the scale's stroke transparent
            rpmScale.Stroke = new Pen("0/#00FFFFFF/0/0/0//0/0/10/");

            // add the rpmScale element to the gauge's Scales collection
            Scales.Add(rpmScale);

            // paint the outer rim of the gauge, using PrepaintBackground event handler
            PrepaintBackground += speedometer_PrepaintBackground;

            // paint the outer glass arcs the gauge, using PrepaintForeground event handler
            PrepaintForeground += speedometer_PrepaintForeground;

            // paint the gauge's pointer, using PrepaintPointer event handler
            PrepaintPointer += speedometer_PrepaintPointer;
        }

        // This is a specialized rendering of the pointer using two simple polygons to get the RPM meter look.
        // You could also use actual images for this if you wish - adding images to the gauge to then use
        // for backgrounds, designs and point shapes and to lessen the need for modifying the code for changes.
        private void speedometer_PrepaintPointer(object sender, PrepaintEventArgs e)
        {
            // set e.CancelDefaultPainting to true to forbid the engine to repaint the pointer
            e.CancelDefaultPainting = true;

            // cast the supplied element to Pointer in order to access the needed properties
            Pointer pointer = e.Element as Pointer;

            // retrieve the pointer size in pixels
            RectangleF bounds = pointer.RenderSize.ToRectangleF();

            // create a gdi+ brush based on the retrieved size and use it to paint the base the gauge
            System.Drawing.Brush brush = pointer.Fill.CreateGdiBrush(bounds);
            // Stroke is not assigned to the pointer in either constructor, so this pen comes from
            // the pointer's default stroke.
            System.Drawing.Pen pen = pointer.Stroke.CreateGdiPen();

            // paint the base
            e.Graphics.FillEllipse(brush, 0, 0, .2f * bounds.Width, bounds.Height);
            // The outline is drawn after the fill so it stays visible. The hub is 20% of the
            // pointer's width and its full height, at x = 0, the end opposite the tip; 200x20
            // bounds give a 40x20 hub.
            e.Graphics.DrawEllipse(pen, 0, 0, .2f * bounds.Width, bounds.Height);

            // release gdi+ objects
            pen.Dispose();
            brush.Dispose();

            // specify the points of the pointer

            // the pointer
            PointF[] polygon =
            {
                new PointF(0, .425f * bounds.Height),
                new PointF(0, .575f * bounds.Height),
                new PointF(.95f * bounds.Width, .575f * bounds.Height),
                new PointF(bounds.Width, .5f * bounds.Height),
                new PointF(.95f * bounds.Width, .425f * bounds.Height)
            };
            // The needle is a bar 15% of the height (0.425 to 0.575) running to 95% of the width,
            // then tapering to a point at full width and mid-height. For 200x20 bounds the bar
            // spans y 8.5 to 11.5 out to x 190, with the tip at (200, 10).
            System.Drawing.Brush polyBrush = new System.Drawing.SolidBrush(Color.FromArgb(255, 51, 51));
            // Width 0 gives the thinnest GDI+ line, one pixel wide whatever the transform.
            System.Drawing.Pen polyPen = new System.Drawing.Pen(Color.DarkRed, 0);
            // The fill comes before the outline so the dark-red edge is not painted over.
            e.Graphics.FillPolygon(polyBrush, polygon);
            e.Graphics.DrawPolygon(polyPen, polygon);

            // These GDI+ objects are created on every paint, so they are released here each time.
            polyPen.Dispose();
            polyBrush.Dispose();
        }

        /// <summary>
        /// Draws three nested ellipses: an outer rim, an inner rim with the reversed gradient, then
        /// the dial face. Each Inflate moves every side in by 1.5% of the full size, not of the
        /// shrunk rectangle. For a 391x311 element that is about 5.9 by 4.7 pixels per side,
        /// leaving 379.3x301.7 and then 367.5x292.3.
        /// </summary>
        private void speedometer_PrepaintBackground(object sender, PrepaintEventArgs e)
        {
            // set e.CancelDefaultPainting to true to forbid the engine to repaint the background
            e.CancelDefaultPainting = true;

            SizeF size = e.Element.RenderSize;
            RectangleF ell = size.ToRectangleF();

            // paint the outer rim of the gauge with two LinearGradientBrushes,
            // one down gray to white and one from white to gray.
            System.Drawing.Drawing2D.LinearGradientBrush downwardRim = new System.Drawing.Drawing2D.LinearGradientBrush(
                new PointF(), size.ToPointF(), Color.Transparent, Color.Transparent);
            // The gradient runs along the diagonal from the top-left corner to the bottom-right.
            // The Transparent end colours are replaced by InterpolationColors: the first 20% stays
            // light grey, the last 20% stays dark, and the middle blends between them.
            ColorBlend downwardBlend = new ColorBlend();
            downwardBlend.Positions = new float[] { 0.0f, 0.2f, 0.8f, 1.0f };
            downwardBlend.Colors = new Color[]
            {
                Color.FromArgb(144, 144, 144), Color.FromArgb(144, 144, 144),
                Color.FromArgb(48, 48, 48), Color.FromArgb(48, 48, 48)
            };
            // Positions and Colors must have the same length, and Positions must run from 0 to 1,
            // or GDI+ rejects the blend.
            downwardRim.InterpolationColors = downwardBlend;
            e.Graphics.FillEllipse(downwardRim, ell);
            downwardRim.Dispose();

            ell.Inflate(-1.5e-2f * size.Width, -1.5e-2f * size.Height);
            System.Drawing.Drawing2D.LinearGradientBrush upwardsRim = new System.Drawing.Drawing2D.LinearGradientBrush(
                new PointF(), size.ToPointF(), Color.Transparent, Color.Transparent);
            // Dark to light along the same diagonal, the reverse of the outer rim, so the two rims
            // shade in opposite directions.
            ColorBlend upwardBlend = new ColorBlend();
            upwardBlend.Positions = new float[] { 0.0f, 0.2f, 0.8f, 1.0f };
            upwardBlend.Colors = new Color[]
            {
                Color.FromArgb(48, 48, 48), Color.FromArgb(48, 48, 48),
                Color.FromArgb(144, 144, 144), Color.FromArgb(144, 144, 144)
            };
            upwardsRim.InterpolationColors = upwardBlend;
            e.Graphics.FillEllipse(upwardsRim, ell);
            upwardsRim.Dispose();

            // Second inset of the same 1.5% per side, for the face.
            ell.Inflate(-1.5e-2f * size.Width, -1.5e-2f * size.Height);
            GraphicsPath graphPath = new GraphicsPath();
            graphPath.AddEllipse(ell);
            System.Drawing.Drawing2D.PathGradientBrush brush = new System.Drawing.Drawing2D.PathGradientBrush(graphPath);
            brush.CenterPoint = new PointF(0.5f, 0.3f);
            ColorBlend blend = new ColorBlend();
            // In a path gradient, position 0 is the ellipse's edge and 1 is the centre point, so
            // the face is dark at the rim and lightens inward.
            blend.Positions = new float[] { 0.0f, 1.0f };
            blend.Colors = new Color[] { Color.FromArgb(32, 32, 32), Color.FromArgb(187, 187, 187) };
            brush.InterpolationColors = blend;
            e.Graphics.FillEllipse(brush, ell);
            brush.Dispose();
        }

        /// <summary>
        /// Paints two translucent white arcs over the gauge as a glass highlight in place of the
        /// default foreground.
        /// </summary>
        private void speedometer_PrepaintForeground(object sender, PrepaintEventArgs e)
        {
            // set e.CancelDefaultPainting to true to forbid the engine to repaint the foreground
            e.CancelDefaultPainting = true;

            // retrieve the size of the element in pixels
            RectangleF ell = e.Element.RenderSize.ToRectangleF();

            GraphicsPath path = new GraphicsPath();
            // One path, the full element ellipse, serves both brushes. It is disposed only after
            // both arcs are painted.
            path.AddEllipse(ell);

            // specify the fill color of the first arc - simulates semitransparent white color
            PathGradientBrush belowBrush = new PathGradientBrush(Color.FromArgb(153, Color.White), Color.Transparent);
            // White at alpha 153 (60%) fading to transparent; the upper arc below uses alpha 32,
            // about 12.5%.
            belowBrush.Path = path;

            // specify the fill color of the second arc - simulates semitransparent white color
            PathGradientBrush aboveBrush = new PathGradientBrush(Color.FromArgb(32, Color.White), Color.Transparent);
            // Each arc spans 180 degrees; the second is turned 20 degrees from the first (160 to
            // -20, then 140 to -40).
            aboveBrush.Path = path;

            // create first arc object
            ArcArea belowArc = new ArcArea
            {
                RelativeCoordinates = false,
                StartAngle = 160.0f,
                EndAngle = -20.0f,
                Margin = new Thickness(3e-2f),
                Fill = belowBrush
            };

            // create second arc object
            ArcArea aboveArc = new ArcArea
            {
                RelativeCoordinates = false,
                StartAngle = 140.0f,
                EndAngle = -40.0f,
                Margin = new Thickness(3e-2f),
                Fill = aboveBrush
            };

            // paint the first arc
            e.PaintVisualElement(belowArc, e.Element.RenderSize);

            // paint the second arc
            e.PaintVisualElement(aboveArc, e.Element.RenderSize);

            // release gdi+ objects
            path.Dispose();
        }

        /// <summary>
        /// Looks the pointer up by name on each call. If "RpmPointer" is renamed, the as-cast
        /// yields null and the assignment throws NullReferenceException.
        /// </summary>
        public void SetPointerValue(float pointerValue)
        {
            Pointer pointer = GetElementByName("RpmPointer") as Pointer;
            pointer.Value = pointerValue;
        }
    }
}
