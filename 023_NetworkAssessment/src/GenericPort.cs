using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>
    /// A port and protocol pair, along with a count and a display label built once in the
    /// constructor.
    /// </summary>
    public class GenericPort
    {
        public int portNumber = -1;
        public string protocol = "";
        public string display = "";
        /// <summary>
        /// Starts at zero; nothing in this class increments it.
        /// </summary>
        public int count = 0;

        public GenericPort(int port, string proto)
        {
            portNumber = port;
            protocol = proto;
            // For example, port 443 with protocol "tcp" gives "443/tcp". Changing either field
            // later does not update the label.
            display = port.ToString() + "/" + protocol;
        }
    }

    public class GenericPortComparerByPortNumber : IComparer<GenericPort>
    {
        /// <summary>
        /// Orders by port number and then by protocol string. Equal pairs, or any exception such as
        /// a null argument, give 0.
        /// </summary>
        public int Compare(GenericPort x, GenericPort y)
        {
            try
            {
                if (x.portNumber != y.portNumber)
                {
                    return (x.portNumber - y.portNumber);
                }
                else if (x.protocol != y.protocol)
                {
                    return (String.Compare(x.protocol, y.protocol));
                }
            }
            catch { }
            return 0;
        }
    }
}
