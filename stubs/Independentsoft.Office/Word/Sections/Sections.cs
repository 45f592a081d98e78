// Stand-in for Independentsoft.Office.Word.Sections (not served): page size, margins, headers and footers of a
// section (w:sectPr).
using System.Globalization;
using Independentsoft.Office.Word.HeaderFooter;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word.Sections
{
    /// <summary>Page size in twips; Code is the printer paper code (1 letter, 9 A4).</summary>
    public class PageSize
    {
        internal PageOrientation Orientation;
        internal int Code;

        public PageSize()
        {
            Width = 12240;
            Height = 15840;
        }

        public PageSize(int width, int height, PageOrientation orientation, int code)
        {
            Width = width;
            Height = height;
            Orientation = orientation;
            Code = code;
        }

        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>Page margins in twips.</summary>
    public class PageMargins
    {
        public int Top { get; set; } = 1440;
        public int Bottom { get; set; } = 1440;
        public int Left { get; set; } = 1440;
        public int Right { get; set; } = 1440;
        public int Header { get; set; } = 720;
        public int Footer { get; set; } = 720;
    }

    public class Section
    {
        public PageSize PageSize { get; set; } = new PageSize();
        public PageMargins PageMargins { get; set; } = new PageMargins();
        public Header Header { get; set; }
        public Footer Footer { get; set; }

        public Section Clone() => (Section)MemberwiseClone();

        /// <summary>
        /// w:sectPr. The first-page header and footer (and the title-page switch) come from the body when this is
        /// its last section.
        /// </summary>
        internal W.SectionProperties ToXml(WordWriter w, DocumentBody body)
        {
            var s = new W.SectionProperties();
            Header header = Header ?? body?.Header;
            Footer footer = Footer ?? body?.Footer;
            Header firstHeader = body?.FirstPageHeader;
            Footer firstFooter = body?.FirstPageFooter;
            if (header != null) s.Append(new W.HeaderReference { Type = W.HeaderFooterValues.Default, Id = w.AddHeader(header) });
            if (firstHeader != null) s.Append(new W.HeaderReference { Type = W.HeaderFooterValues.First, Id = w.AddHeader(firstHeader) });
            if (footer != null) s.Append(new W.FooterReference { Type = W.HeaderFooterValues.Default, Id = w.AddFooter(footer) });
            if (firstFooter != null) s.Append(new W.FooterReference { Type = W.HeaderFooterValues.First, Id = w.AddFooter(firstFooter) });
            PageSize size = PageSize ?? new PageSize();
            var pgSz = new W.PageSize { Width = (uint)size.Width, Height = (uint)size.Height };
            if (size.Orientation == PageOrientation.Landscape || size.Width > size.Height) pgSz.Orient = W.PageOrientationValues.Landscape;
            if (size.Code > 0) pgSz.Code = (ushort)size.Code;
            s.Append(pgSz);
            PageMargins m = PageMargins ?? new PageMargins();
            s.Append(new W.PageMargin
            {
                Top = m.Top, Bottom = m.Bottom, Left = (uint)m.Left, Right = (uint)m.Right,
                Header = (uint)m.Header, Footer = (uint)m.Footer, Gutter = 0
            });
            bool titlePage = body != null && (body.FirstPageHeadersAndFooters == ExtendedBoolean.True
                || (firstHeader != null && firstHeader.Type == HeaderFooterType.First)
                || (firstFooter != null && firstFooter.Type == HeaderFooterType.First));
            if (titlePage) s.Append(new W.TitlePage());
            return s;
        }

        internal static Section Read(W.SectionProperties s)
        {
            var section = new Section();
            W.PageSize sz = s.GetFirstChild<W.PageSize>();
            if (sz != null)
                section.PageSize = new PageSize((int)(sz.Width?.Value ?? 12240), (int)(sz.Height?.Value ?? 15840),
                    sz.Orient?.Value == W.PageOrientationValues.Landscape ? PageOrientation.Landscape : PageOrientation.Portrait, sz.Code?.Value ?? 0);
            W.PageMargin m = s.GetFirstChild<W.PageMargin>();
            if (m != null)
                section.PageMargins = new PageMargins
                {
                    Top = m.Top?.Value ?? 1440, Bottom = m.Bottom?.Value ?? 1440, Left = (int)(m.Left?.Value ?? 1440),
                    Right = (int)(m.Right?.Value ?? 1440), Header = (int)(m.Header?.Value ?? 720), Footer = (int)(m.Footer?.Value ?? 720)
                };
            return section;
        }
    }

    /// <summary>Named only in a using alias by the callers.</summary>
    public class SectionType { }
}
