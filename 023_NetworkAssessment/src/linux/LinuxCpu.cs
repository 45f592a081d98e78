/*
 * One CPU's name, tag, speed and core count, all kept as text.
 */
namespace NetworkAssessment.linux
{
    public class LinuxCpu
    {
        public string name = "";
        public string tag = "";
        public string mhz = "";
        public string cores = "";
    }
}
