/*
 * Groups a list of IP address strings with one scan record.
 */
using System.Collections.Generic;


namespace NetworkAssessment
{
    public class Level2Device
    {
        public List<string> ipList = new List<string>();
        public ScanRecord scanRecord = new ScanRecord();
    }
}
