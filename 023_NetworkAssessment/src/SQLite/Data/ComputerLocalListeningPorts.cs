using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data
{
   /// <summary>
   /// This class represents all the ports that the computer has open
   /// </summary>
    public class ComputerLocalListeningPorts
    {
        public string Hostname { get; set; }
        public string Ip { get; set; }
        public List<int> Ports { get; set; }
        public int ComputerId { get; set; }
        public ComputerLocalListeningPorts() {
        }
    }
}
