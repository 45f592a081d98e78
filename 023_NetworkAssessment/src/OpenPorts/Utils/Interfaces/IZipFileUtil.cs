using System.IO;
using Ionic.Zip;

namespace NetworkAssessment.OpenPorts.Utils.Interfaces
{
    public interface IZipFileUtil
    {
        ZipFile GetZipFile(byte[] bytes);
        string GetStringFromZipFile(ZipFile zip, string filePath);
        TextReader GetTextReaderFromZipFile(ZipFile zip, string filePath);
    }
}
