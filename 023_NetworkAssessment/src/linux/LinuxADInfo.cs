/*
 * Linux Active Directory settings; every field starts false or empty.
 */
namespace NetworkAssessment.linux
{
    public class LinuxADInfo
    {
        public bool InUse = false;
        public string DistinguishedNameSearchBase = "";
        public string Hosts = "";
        public string URI = "";
    }
}
