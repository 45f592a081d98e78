/*
 * Holds an oid and ip string pair, set together by the constructor.
 */
namespace NetworkAssessment.Openvas.OpenVas7
{
    public class OpenVas7Exclude
    {
        public string oid;
        public string ip;
        public OpenVas7Exclude(string oidValue, string ipValue)
        {
            oid = oidValue;
            ip = ipValue;
        }
    }
}
