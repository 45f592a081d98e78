/*
 * Describes one mounted Mac filesystem: total, available and used gigabytes plus capacity, all as
 * text.
 */
namespace NetworkAssessment
{
    public class MacMountPoint:Diffable
    {
        public string mountedOn = "";
        public string filesystem = "";
        public string totalGb = "";
        public string availGb = "";
        public string usedGb = "";
        public string capacity = "";
    }
}
