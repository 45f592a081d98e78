using System.Xml.Linq;

namespace NetworkDetectiveInspector.Xml
{
    /// <summary>Loads a job file as XML (the reporter's seam for tests).</summary>
    public interface IXmlLoader
    {
        XElement LoadXml(string filename);
    }

    public class XmlLibWrapper : IXmlLoader
    {
        public XElement LoadXml(string filename)
        {
            return XElement.Load(filename);
        }
    }
}
