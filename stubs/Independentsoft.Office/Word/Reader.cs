// Stand-in for Independentsoft.Office.Word (not served): reads an opened .docx into the model. Paragraphs, runs,
// text, breaks, tabs, hyperlinks, bookmarks, tables and content controls become model objects (with their original properties
// kept); everything else is kept as it was (RawElement).
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Independentsoft.Office.Word.HeaderFooter;
using Independentsoft.Office.Word.Numbering;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Independentsoft.Office.Word
{
    internal static class WordReader
    {
        internal static void Load(WordDocument doc, WordprocessingDocument pkg)
        {
            MainDocumentPart main = pkg.MainDocumentPart;
            W.Body body = main.Document.Body;
            foreach (IBlockElement b in ReadBlocks(body, main)) doc.Body.Content.Add(b);
            W.SectionProperties sect = body.Elements<W.SectionProperties>().LastOrDefault();
            if (sect != null)
            {
                doc.Body.Section = Section.Read(sect);
                foreach (W.HeaderReference r in sect.Elements<W.HeaderReference>())
                    if (main.TryGetPartById(r.Id, out OpenXmlPart p) && p is HeaderPart hp)
                    {
                        var h = new Header { Type = r.Type?.Value == W.HeaderFooterValues.First ? HeaderFooterType.First : HeaderFooterType.Default };
                        foreach (IBlockElement b in ReadBlocks(hp.Header, hp)) h.Add(b);
                        if (h.Type == HeaderFooterType.First) doc.Body.FirstPageHeader = h;
                        else if (r.Type?.Value != W.HeaderFooterValues.Even) doc.Body.Header = h;
                    }
                foreach (W.FooterReference r in sect.Elements<W.FooterReference>())
                    if (main.TryGetPartById(r.Id, out OpenXmlPart p) && p is FooterPart fp)
                    {
                        var f = new Footer { Type = r.Type?.Value == W.HeaderFooterValues.First ? HeaderFooterType.First : HeaderFooterType.Default };
                        foreach (IBlockElement b in ReadBlocks(fp.Footer, fp)) f.Add(b);
                        if (f.Type == HeaderFooterType.First) doc.Body.FirstPageFooter = f;
                        else if (r.Type?.Value != W.HeaderFooterValues.Even) doc.Body.Footer = f;
                    }
                if (sect.GetFirstChild<W.TitlePage>() != null) doc.Body.FirstPageHeadersAndFooters = ExtendedBoolean.True;
            }
            if (main.StyleDefinitionsPart?.Styles != null)
                doc.StyleDefinitions = new StyleDefinitions { Original = main.StyleDefinitionsPart.Styles, Source = main.StyleDefinitionsPart };
            if (main.NumberingDefinitionsPart?.Numbering != null)
                doc.NumberingDefinitions = new NumberingDefinitions { Original = main.NumberingDefinitionsPart.Numbering, Source = main.NumberingDefinitionsPart };
            if (main.DocumentSettingsPart?.Settings != null)
            {
                doc.Settings.Original = main.DocumentSettingsPart.Settings;
                doc.Settings.Source = main.DocumentSettingsPart;
            }
            doc.Theme = main.ThemePart;
            doc.LoadAppProperties(pkg.ExtendedFilePropertiesPart?.Properties);
        }

        internal static List<IBlockElement> ReadBlocks(OpenXmlElement container, OpenXmlPart part)
        {
            var list = new List<IBlockElement>();
            foreach (OpenXmlElement e in container.ChildElements)
            {
                switch (e)
                {
                    case W.Paragraph p: list.Add(ReadParagraph(p, part)); break;
                    case W.Table t: list.Add(ReadTable(t, part)); break;
                    case W.BookmarkStart s: list.Add(new BookmarkStart { ID = long.TryParse(s.Id?.Value, out long i) ? i : 0, Name = s.Name }); break;
                    case W.BookmarkEnd s: list.Add(new BookmarkEnd { ID = long.TryParse(s.Id?.Value, out long j) ? j : 0 }); break;
                    case W.SdtBlock s: list.Add(ReadContentControl(s, part)); break;
                    case W.SectionProperties _ when container is W.Body: break;
                    default: list.Add(new RawElement(e, part)); break;
                }
            }
            return list;
        }

        /// <summary>A content control with its tag, its properties kept as they were.</summary>
        private static CustomMarkup.StructuredDocumentTag ReadContentControl(W.SdtBlock s, OpenXmlPart part)
        {
            var sdt = new CustomMarkup.StructuredDocumentTag { Original = s.SdtProperties, Source = part };
            sdt.Properties.Tag = s.SdtProperties?.GetFirstChild<W.Tag>()?.Val;
            if (s.SdtContentBlock != null)
                foreach (IBlockElement b in ReadBlocks(s.SdtContentBlock, part)) sdt.Content.Add(b);
            return sdt;
        }

        private static Paragraph ReadParagraph(W.Paragraph p, OpenXmlPart part)
        {
            var para = new Paragraph { Source = part };
            W.ParagraphProperties pPr = p.ParagraphProperties;
            if (pPr != null)
            {
                para.Original = pPr;
                para.StyleName = pPr.ParagraphStyleId?.Val;
                if (pPr.Justification?.Val != null)
                {
                    var j = pPr.Justification.Val.Value;
                    para.align = j == W.JustificationValues.Center ? HorizontalAlignmentType.Center
                        : j == W.JustificationValues.Right || j == W.JustificationValues.End ? HorizontalAlignmentType.Right
                        : j == W.JustificationValues.Both ? HorizontalAlignmentType.Justify : HorizontalAlignmentType.Left;
                }
                para.keepNext = Xml.ReadToggle(pPr.KeepNext);
            }
            foreach (OpenXmlElement e in p.ChildElements)
            {
                switch (e)
                {
                    case W.ParagraphProperties _: break;
                    case W.Run r: para.Content.Add(ReadRun(r, part)); break;
                    case W.Hyperlink h:
                        var link = new Hyperlink { Anchor = h.Anchor?.Value, ToolTip = h.Tooltip?.Value };
                        if (h.Id?.Value != null)
                        {
                            HyperlinkRelationship rel = part.HyperlinkRelationships.FirstOrDefault(x => x.Id == h.Id.Value);
                            if (rel != null) link.Target = rel.Uri.OriginalString;
                        }
                        foreach (W.Run r in h.Elements<W.Run>()) link.Add(ReadRun(r, part));
                        para.Content.Add(link);
                        break;
                    case W.BookmarkStart s: para.Content.Add(new BookmarkStart { ID = long.TryParse(s.Id?.Value, out long i) ? i : 0, Name = s.Name }); break;
                    case W.BookmarkEnd s: para.Content.Add(new BookmarkEnd { ID = long.TryParse(s.Id?.Value, out long j) ? j : 0 }); break;
                    case W.ProofError _: break;
                    default: para.Content.Add(new RawElement(e, part)); break;
                }
            }
            return para;
        }

        private static Run ReadRun(W.Run r, OpenXmlPart part)
        {
            var run = new Run { Props = RunProperties.Read(r.RunProperties) };
            foreach (OpenXmlElement e in r.ChildElements)
            {
                switch (e)
                {
                    case W.RunProperties _: break;
                    case W.Text t: run.Content.Add(new Text(t.Text) { PreserveSpace = t.Space?.Value == SpaceProcessingModeValues.Preserve }); break;
                    case W.TabChar _: run.Content.Add(new Tab()); break;
                    case W.CarriageReturn _: run.Content.Add(new Break { CarriageReturn = true }); break;
                    case W.Break b:
                        run.Content.Add(new Break
                        {
                            Type = b.Type?.Value == W.BreakValues.Page ? BreakType.Page : b.Type?.Value == W.BreakValues.TextWrapping ? BreakType.TextWrapping : (BreakType?)null
                        });
                        break;
                    case W.SymbolChar s: run.Content.Add(new Symbol(s.Char?.Value, s.Font?.Value)); break;
                    case W.FieldChar f:
                        var type = f.FieldCharType?.Value == W.FieldCharValues.Begin ? ComplexFieldCharacterType.Start
                            : f.FieldCharType?.Value == W.FieldCharValues.Separate ? ComplexFieldCharacterType.Separator : ComplexFieldCharacterType.End;
                        run.Content.Add(new ComplexField(type));
                        break;
                    case W.FieldCode c: run.Content.Add(new FieldCode { Instruction = c.Text }); break;
                    default: run.Content.Add(new RawElement(e, part)); break;
                }
            }
            return run;
        }

        private static Table ReadTable(W.Table t, OpenXmlPart part)
        {
            var table = new Table { Original = t.GetFirstChild<W.TableProperties>(), Source = part, OriginalGrid = t.GetFirstChild<W.TableGrid>() };
            if (table.Original?.TableWidth != null) table.Width = Width.Read(table.Original.TableWidth);
            foreach (W.TableRow tr in t.Elements<W.TableRow>())
            {
                var row = new Row { Original = tr.TableRowProperties, Source = part };
                foreach (W.TableCell tc in tr.Elements<W.TableCell>())
                {
                    var cell = new Cell { Original = tc.TableCellProperties, Source = part };
                    W.TableCellProperties p = tc.TableCellProperties;
                    if (p != null)
                    {
                        cell.Width = Width.Read(p.TableCellWidth);
                        if (p.GridSpan?.Val != null) cell.GridSpan = p.GridSpan.Val.Value;
                        if (p.VerticalMerge != null)
                            cell.VerticallyMergedCell = new VerticallyMergedCell(p.VerticalMerge.Val?.Value == W.MergedCellValues.Restart ? MergeCellType.Restart : MergeCellType.Continue);
                        if (p.Shading?.Fill?.Value != null && p.Shading.Fill.Value != "auto")
                            cell.Shading = new Shading(ShadingPattern.Clear) { BackgroundColor = new Color(p.Shading.Fill.Value) };
                    }
                    foreach (IBlockElement b in ReadBlocks(tc, part).Where(b => !(b is RawElement raw && raw.IsProperties)))
                        cell.Add(b);
                    row.Add(cell);
                }
                table.Add(row);
            }
            return table;
        }
    }
}
