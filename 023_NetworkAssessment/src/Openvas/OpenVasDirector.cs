/*
 * Overloads on the list type choose the builder, so OpenVAS 5 and 7 scans each get their own
 * implementation behind OpenVasBuilder.
 */
using System.Collections.Generic;
using NetworkAssessment.Openvas.OpenVas7;

namespace NetworkAssessment.Openvas
{
    public class OpenVasDirector
    {
        public static OpenVasBuilder Construct(List<OpenVas5Scan> scans)
        {
            return new OpenVas5Builder(scans);
        }

        public static OpenVasBuilder Construct(List<OpenVas7Scan> scans)
        {
            return new OpenVas7Builder(scans);
        }
    }
}
