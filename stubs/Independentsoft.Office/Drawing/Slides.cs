// Stand-in for Independentsoft.Office.Drawing (not served): the slide, layout and master model of a presentation;
// Presentation.Save writes it as PresentationML.
using System.Collections.ObjectModel;
using Independentsoft.Office.Presentation.Drawing;

namespace Independentsoft.Office.Drawing
{
    /// <summary>The shape tree of a slide, layout, master or notes page (p:cSld).</summary>
    public class CommonSlideData
    {
        public GroupShape ShapeTree { get; set; }
    }

    public class Slide
    {
        public CommonSlideData CommonSlideData { get; set; }

        public SlideLayout Layout { get; set; }

        public Word.NotesSlide NotesSlide { get; set; }
    }

    public class SlideLayout
    {
        public CommonSlideData CommonSlideData { get; set; }
    }

    public class SlideMaster
    {
        public CommonSlideData CommonSlideData { get; set; }

        public Collection<SlideLayout> Layouts { get; } = new Collection<SlideLayout>();

        public SlideMasterTextStyles TextStyles { get; set; }
    }

    /// <summary>Text styles of a master (p:txStyles).</summary>
    public class SlideMasterTextStyles
    {
        public SlideMasterTitleTextStyle TitleStyle { get; set; }
    }

    /// <summary>Title text style of a master (p:titleStyle).</summary>
    public class SlideMasterTitleTextStyle
    {
        public ListLevelTextStyle ListLevel1TextStyle { get; } = new ListLevelTextStyle();
    }

    /// <summary>Formatting of one list level (a:lvl1pPr).</summary>
    public class ListLevelTextStyle
    {
        public TextRunProperties DefaultTextRunProperties { get; } = new TextRunProperties();
    }

    /// <summary>Default run formatting (a:defRPr); FontSize in points.</summary>
    public class TextRunProperties
    {
        public int FontSize { get; set; }
    }

    public enum SlideSizeType
    {
        Screen4x3,
        OnScreen4X3 = Screen4x3,
        Screen4X3 = Screen4x3,
        Screen16x9,
        Screen16To9 = Screen16x9
    }

    /// <summary>Slide size in EMUs (p:sldSz).</summary>
    public class SlideSize
    {
        public SlideSize(int width, int height, SlideSizeType type) : this((long)width, height, type)
        {
        }

        public SlideSize(long width, long height, SlideSizeType type)
        {
            Width = width;
            Height = height;
            Type = type;
        }

        internal long Width { get; }

        internal long Height { get; }

        internal SlideSizeType Type { get; }
    }

    /// <summary>Notes page size in EMUs (p:notesSz).</summary>
    public class NotesSlideSize
    {
        public NotesSlideSize(int width, int height) : this((long)width, height)
        {
        }

        public NotesSlideSize(long width, long height)
        {
            Width = width;
            Height = height;
        }

        internal long Width { get; }

        internal long Height { get; }
    }
}
