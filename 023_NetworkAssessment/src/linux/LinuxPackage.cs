namespace NetworkAssessment.linux
{
    /// <summary>An installed package of a Linux computer (LinuxComputer.packages).</summary>
    public class LinuxPackage
    {
    }
}
