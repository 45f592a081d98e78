// Stand-in for Independentsoft.Office (not served): the interfaces that the document models share.
using System.Collections.Generic;

namespace Independentsoft.Office
{
    /// <summary>An element of a document; GetContentElements lists everything inside it, depth first.</summary>
    public interface IContentElement
    {
        IList<IContentElement> GetContentElements();
    }

    /// <summary>A picture of an opened document; setting Buffer replaces the image data when the document is saved.</summary>
    public interface IPicture
    {
        byte[] Buffer { get; set; }
    }
}
