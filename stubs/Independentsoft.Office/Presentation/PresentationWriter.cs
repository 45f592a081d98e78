// Stand-in for Independentsoft.Office.Presentation (not served): writes the presentation model as PresentationML.
// DocumentFormat.OpenXml makes the package, parts and relationships; the part XML is written here.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Presentation.Drawing;
using static Independentsoft.Office.Drawing.DrawingXml;

namespace Independentsoft.Office.Presentation
{
    internal sealed class PresentationWriter
    {
        private const string P = "http://schemas.openxmlformats.org/presentationml/2006/main";
        private const string Ns = " xmlns:a=\"" + A + "\" xmlns:r=\"" + R + "\" xmlns:p=\"" + P + "\"";
        private const string ClrMap = "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>";
        private const string MasterClr = "<p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr>";

        private OpenXmlPart current;
        private HashSet<uint> usedIds;

        internal static void Write(Presentation presentation, Stream stream)
        {
            using (PresentationDocument doc = PresentationDocument.Create(stream, PresentationDocumentType.Presentation))
            {
                new PresentationWriter().WriteAll(presentation, doc);
            }
        }

        private void WriteAll(Presentation presentation, PresentationDocument doc)
        {
            PresentationPart pres = doc.AddPresentationPart();
            var masters = presentation.SlideMasters.Where(m => m != null).Distinct().ToList();
            if (masters.Count == 0) masters.Add(new SlideMaster());
            var slides = presentation.Slides.Where(s => s != null).ToList();

            // A slide's layout that no master lists is written under the first master (the model is left as it is).
            var layoutsOf = masters.ToDictionary(m => m, m => m.Layouts.Where(l => l != null).Distinct().ToList());
            foreach (Slide slide in slides)
            {
                if (slide.Layout != null && !layoutsOf.Values.Any(l => l.Contains(slide.Layout))) layoutsOf[masters[0]].Add(slide.Layout);
            }
            if (layoutsOf[masters[0]].Count == 0) layoutsOf[masters[0]].Add(new SlideLayout());

            var layoutParts = new Dictionary<SlideLayout, SlideLayoutPart>();
            var masterIds = new List<string>();
            uint nextLayoutId = 2147483648u + 1;
            ThemePart theme = null;
            foreach (SlideMaster master in masters)
            {
                SlideMasterPart masterPart = pres.AddNewPart<SlideMasterPart>();
                masterIds.Add(pres.GetIdOfPart(masterPart));
                if (theme == null)
                {
                    theme = masterPart.AddNewPart<ThemePart>();
                    Put(theme, Theme);
                    pres.AddPart(theme);
                }
                else
                {
                    masterPart.AddPart(theme);
                }
                var layoutIds = new StringBuilder();
                foreach (SlideLayout layout in layoutsOf[master])
                {
                    SlideLayoutPart layoutPart = masterPart.AddNewPart<SlideLayoutPart>();
                    layoutPart.AddPart(masterPart);
                    layoutParts[layout] = layoutPart;
                    Put(layoutPart, "<p:sldLayout" + Ns + " preserve=\"1\"><p:cSld name=\"Layout\">" + Tree(layoutPart, layout.CommonSlideData?.ShapeTree, "p:spTree")
                        + "</p:cSld>" + MasterClr + "</p:sldLayout>");
                    layoutIds.Append("<p:sldLayoutId id=\"" + (nextLayoutId++) + "\" r:id=\"" + masterPart.GetIdOfPart(layoutPart) + "\"/>");
                }
                string txStyles = "";
                int titleSize = master.TextStyles?.TitleStyle?.ListLevel1TextStyle.DefaultTextRunProperties.FontSize ?? 0;
                if (master.TextStyles != null)
                {
                    txStyles = "<p:txStyles><p:titleStyle><a:lvl1pPr>" + (titleSize > 0 ? "<a:defRPr sz=\"" + N(titleSize * 100L) + "\"/>" : "<a:defRPr/>")
                        + "</a:lvl1pPr></p:titleStyle></p:txStyles>";
                }
                Put(masterPart, "<p:sldMaster" + Ns + "><p:cSld><p:bg><p:bgRef idx=\"1001\"><a:schemeClr val=\"bg1\"/></p:bgRef></p:bg>"
                    + Tree(masterPart, master.CommonSlideData?.ShapeTree, "p:spTree") + "</p:cSld>" + ClrMap
                    + "<p:sldLayoutIdLst>" + layoutIds + "</p:sldLayoutIdLst>" + txStyles + "</p:sldMaster>");
            }

            NotesMasterPart notesMaster = null;
            if (slides.Any(s => s.NotesSlide != null))
            {
                notesMaster = pres.AddNewPart<NotesMasterPart>();
                Put(notesMaster.AddNewPart<ThemePart>(), Theme);
                Put(notesMaster, "<p:notesMaster" + Ns + "><p:cSld>" + Tree(notesMaster, null, "p:spTree") + "</p:cSld>" + ClrMap + "</p:notesMaster>");
            }

            var slideIds = new StringBuilder();
            uint nextSlideId = 256;
            SlideLayoutPart firstLayout = layoutParts[layoutsOf[masters[0]][0]];
            foreach (Slide slide in slides)
            {
                SlidePart slidePart = pres.AddNewPart<SlidePart>();
                slidePart.AddPart(slide.Layout != null ? layoutParts[slide.Layout] : firstLayout);
                Put(slidePart, "<p:sld" + Ns + "><p:cSld>" + Tree(slidePart, slide.CommonSlideData?.ShapeTree, "p:spTree") + "</p:cSld>" + MasterClr + "</p:sld>");
                if (slide.NotesSlide != null)
                {
                    NotesSlidePart notes = slidePart.AddNewPart<NotesSlidePart>();
                    notes.AddPart(notesMaster);
                    notes.AddPart(slidePart);
                    Put(notes, "<p:notes" + Ns + "><p:cSld>" + Tree(notes, slide.NotesSlide.CommonSlideData?.ShapeTree, "p:spTree") + "</p:cSld>" + MasterClr + "</p:notes>");
                }
                slideIds.Append("<p:sldId id=\"" + (nextSlideId++) + "\" r:id=\"" + pres.GetIdOfPart(slidePart) + "\"/>");
            }

            SlideSize size = presentation.SlideSize ?? new SlideSize(9144000, 6858000, SlideSizeType.Screen4x3);
            NotesSlideSize notesSize = presentation.NotesSlideSize ?? new NotesSlideSize(6858000, 9144000);
            var xml = new StringBuilder("<p:presentation" + Ns + "><p:sldMasterIdLst>");
            uint masterId = 2147483648u;
            foreach (string id in masterIds)
            {
                xml.Append("<p:sldMasterId id=\"" + masterId + "\" r:id=\"" + id + "\"/>");
                masterId = nextLayoutId++;
            }
            xml.Append("</p:sldMasterIdLst>");
            if (notesMaster != null) xml.Append("<p:notesMasterIdLst><p:notesMasterId r:id=\"" + pres.GetIdOfPart(notesMaster) + "\"/></p:notesMasterIdLst>");
            if (slideIds.Length > 0) xml.Append("<p:sldIdLst>" + slideIds + "</p:sldIdLst>");
            xml.Append("<p:sldSz cx=\"" + N(size.Width) + "\" cy=\"" + N(size.Height) + "\" type=\"" + (size.Type == SlideSizeType.Screen16x9 ? "screen16x9" : "screen4x3") + "\"/>");
            xml.Append("<p:notesSz cx=\"" + N(notesSize.Width) + "\" cy=\"" + N(notesSize.Height) + "\"/></p:presentation>");
            Put(pres, xml.ToString());
        }

        private static void Put(OpenXmlPart part, string xml)
        {
            using (Stream s = part.GetStream(FileMode.Create, FileAccess.Write))
            using (var w = new StreamWriter(s, new UTF8Encoding(false)))
            {
                w.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
                w.Write(xml);
            }
        }

        /// <summary>A shape tree or group; shape ids are made unique within the part.</summary>
        private string Tree(OpenXmlPart part, GroupShape group, string tag)
        {
            if (tag == "p:spTree")
            {
                current = part;
                usedIds = new HashSet<uint>();
            }
            var sb = new StringBuilder("<" + tag + "><p:nvGrpSpPr>" + NvPr(group?.ID, group?.Name ?? "") + "<p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr>");
            if (group?.ShapeProperties.TransformGroup2D != null)
                sb.Append("<a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"0\" cy=\"0\"/><a:chOff x=\"0\" y=\"0\"/><a:chExt cx=\"0\" cy=\"0\"/></a:xfrm>");
            sb.Append("</p:grpSpPr>");
            if (group != null)
            {
                foreach (object element in group.Elements)
                {
                    if (element is Shape shape) sb.Append(ShapeXml(shape));
                    else if (element is Independentsoft.Office.Drawing.Picture picture && picture.ImageData != null) sb.Append(PictureXml(picture));
                    else if (element is GraphicFrame frame) sb.Append(FrameXml(frame));
                    else if (element is GroupShape inner) sb.Append(Tree(part, inner, "p:grpSp"));
                }
            }
            return sb.Append("</" + tag + ">").ToString();
        }

        private string NvPr(string id, string name)
        {
            uint value;
            if (!uint.TryParse(id, out value) || value == 0 || usedIds.Contains(value))
            {
                value = 1;
                while (usedIds.Contains(value)) value++;
            }
            usedIds.Add(value);
            return "<p:cNvPr id=\"" + value + "\" name=\"" + Esc(name ?? "") + "\"/>";
        }

        private string ShapeXml(Shape shape)
        {
            var sb = new StringBuilder("<p:sp><p:nvSpPr>" + NvPr(shape.ID, shape.Name));
            sb.Append(shape.Locking != null && shape.Locking.DisallowGrouping ? "<p:cNvSpPr><a:spLocks noGrp=\"1\"/></p:cNvSpPr>" : "<p:cNvSpPr/>");
            sb.Append("<p:nvPr>");
            if (shape.Placeholder != null)
            {
                string type;
                switch (shape.Placeholder.Type)
                {
                    case Word.PlaceholderType.SliceImage: type = "sldImg"; break;
                    case Word.PlaceholderType.Body: type = "body"; break;
                    case Word.PlaceholderType.SliceNumber: type = "sldNum"; break;
                    default: type = "clipArt"; break;
                }
                sb.Append("<p:ph type=\"" + type + "\"" + (shape.Placeholder.Index >= 0 ? " idx=\"" + N(shape.Placeholder.Index) + "\"" : "") + "/>");
            }
            sb.Append("</p:nvPr></p:nvSpPr><p:spPr>" + ShapePropertiesContent(shape.ShapeProperties) + "</p:spPr>");
            if (shape.TextBody != null) sb.Append("<p:txBody><a:bodyPr/>" + TextBodyContent(shape.TextBody) + "</p:txBody>");
            return sb.Append("</p:sp>").ToString();
        }

        private string PictureXml(Independentsoft.Office.Drawing.Picture picture)
        {
            string rid = current.GetIdOfPart(AddImage(picture));
            return "<p:pic><p:nvPicPr>" + NvPr(picture.ID, picture.Name) + "<p:cNvPicPr>" + PictureLocks(picture) + "</p:cNvPicPr><p:nvPr/></p:nvPicPr><p:blipFill>"
                + BlipFillContent(picture, rid) + "</p:blipFill><p:spPr>" + ShapePropertiesContent(picture.ShapeProperties) + "</p:spPr></p:pic>";
        }

        private ImagePart AddImage(Independentsoft.Office.Drawing.Picture picture)
        {
            string type = ImageContentType(picture.FileName);
            ImagePart image;
            if (current is SlidePart sp) image = sp.AddImagePart(type);
            else if (current is SlideLayoutPart lp) image = lp.AddImagePart(type);
            else if (current is SlideMasterPart mp) image = mp.AddImagePart(type);
            else image = ((NotesSlidePart)current).AddImagePart(type);
            using (var data = new MemoryStream(picture.ImageData)) image.FeedData(data);
            return image;
        }

        private string FrameXml(GraphicFrame frame)
        {
            return "<p:graphicFrame><p:nvGraphicFramePr>" + NvPr(frame.ID, frame.Name) + "<p:cNvGraphicFramePr><a:graphicFrameLocks noGrp=\"1\"/></p:cNvGraphicFramePr><p:nvPr/></p:nvGraphicFramePr>"
                + Xfrm("p:xfrm", frame.Transform2D) + "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/table\">"
                + (frame.GraphicObject != null ? Table(frame.GraphicObject) : "<a:tbl><a:tblPr/><a:tblGrid/></a:tbl>") + "</a:graphicData></a:graphic></p:graphicFrame>";
        }

        /// <summary>The plain Office theme: colours, fonts and formats that the master and notes master refer to.</summary>
        internal const string Theme = "<a:theme xmlns:a=\"" + A + "\" name=\"Office Theme\"><a:themeElements>"
            + "<a:clrScheme name=\"Office\"><a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1><a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1>"
            + "<a:dk2><a:srgbClr val=\"1F497D\"/></a:dk2><a:lt2><a:srgbClr val=\"EEECE1\"/></a:lt2><a:accent1><a:srgbClr val=\"4F81BD\"/></a:accent1>"
            + "<a:accent2><a:srgbClr val=\"C0504D\"/></a:accent2><a:accent3><a:srgbClr val=\"9BBB59\"/></a:accent3><a:accent4><a:srgbClr val=\"8064A2\"/></a:accent4>"
            + "<a:accent5><a:srgbClr val=\"4BACC6\"/></a:accent5><a:accent6><a:srgbClr val=\"F79646\"/></a:accent6><a:hlink><a:srgbClr val=\"0000FF\"/></a:hlink>"
            + "<a:folHlink><a:srgbClr val=\"800080\"/></a:folHlink></a:clrScheme>"
            + "<a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>"
            + "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme>"
            + "<a:fmtScheme name=\"Office\"><a:fillStyleLst><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>"
            + "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:fillStyleLst>"
            + "<a:lnStyleLst><a:ln w=\"9525\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln><a:ln w=\"25400\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln>"
            + "<a:ln w=\"38100\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln></a:lnStyleLst>"
            + "<a:effectStyleLst><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle></a:effectStyleLst>"
            + "<a:bgFillStyleLst><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>"
            + "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:bgFillStyleLst></a:fmtScheme></a:themeElements><a:objectDefaults/><a:extraClrSchemeLst/></a:theme>";
    }
}
