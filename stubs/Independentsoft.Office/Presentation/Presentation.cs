// Stand-in for Independentsoft.Office.Presentation (not served): a presentation of slides on one or more masters;
// Save writes a .pptx through DocumentFormat.OpenXml (PresentationWriter).
using System.Collections.ObjectModel;
using System.IO;
using Independentsoft.Office.Drawing;

namespace Independentsoft.Office.Presentation
{
    public class Presentation
    {
        public Collection<SlideMaster> SlideMasters { get; } = new Collection<SlideMaster>();

        public Collection<Slide> Slides { get; } = new Collection<Slide>();

        public SlideSize SlideSize { get; set; }

        public NotesSlideSize NotesSlideSize { get; set; }

        /// <summary>Writes the presentation to the stream as a .pptx package.</summary>
        public void Save(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                PresentationWriter.Write(this, buffer);
                buffer.Position = 0;
                buffer.CopyTo(stream);
            }
        }
    }
}
