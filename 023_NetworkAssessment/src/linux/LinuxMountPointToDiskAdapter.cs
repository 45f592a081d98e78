using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.linux
{
    public static class LinuxMountPointToDiskAdapter
    {
        public static Disk ToDisk(LinuxMountPoint mountPoint)
        {
            return new Disk() { Drive = mountPoint.mountedOn, Filesystem = mountPoint.filesystem, Total = mountPoint.totalGb, Avail = mountPoint.availGb };
        }

        public static List<Disk> MountPointsAsDisks(List<LinuxMountPoint> mountPoints)
        {
            return mountPoints.Select(ToDisk).ToList();
        }
    }
}
