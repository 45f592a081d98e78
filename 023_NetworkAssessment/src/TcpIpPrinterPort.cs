/*
 * Holds one TCP/IP printer port's settings as public strings that default to empty.
 */
namespace NetworkAssessment {
	public class TcpIpPrinterPort {
		public string name = "";
		public string portNumber = "";
		public string protocol = "";
		public string hostAddress = "";
		public string description = "";
	}
}
