using System;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Data
{
    /// <summary>
    /// This class represents all of ther gateway stats for a particular computer
    /// </summary>
    public class GatewayConnectionComputer
    {
        public string name = "";
        public string os = "";
        public int computerId = -1;
        public List<string> macList = new List<String>();
        public List<GatewayConnectionComputerNic> nics = new List<GatewayConnectionComputerNic>();
    }
}
