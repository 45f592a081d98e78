using System.Xml;
using System.Runtime.InteropServices;

namespace SecurityDetective
{
	public static class InternetConnection
	{
		private static bool isConnected;
		private static int connectionFlags;
		
		//https://msdn.microsoft.com/en-us/library/windows/desktop/aa384702(v=vs.85).aspx
		public const int INTERNET_CONNECTION_MODEM = 1; //The Local system uses a modem to connect to the Internet.
		public const int INTERNET_CONNECTION_LAN = 2; //The Local system uses a local area network to connect to the Internet.
		public const int INTERNET_CONNECTION_PROXY = 4; //The Local system uses a proxy server to connect to the Internet.
		public const int INTERNET_RAS_INSTALLED = 0x10; //The Local system has RAS installed. 16
		public const int INTERNET_CONNECTION_OFFLINE = 0x20; //The Local system is in offline mode. 32
		public const int INTERNET_CONNECTION_CONFIGURED = 0x40; //The Local system has a valid connection to the Internet, but it might or might not be currently connected. 64
		
		[DllImport("wininet.dll", SetLastError = true)]
		private extern static bool InternetGetConnectedState(out int lpdwFlags, int dwReserved);

		public static void GetData()
		{
			TestInternetConnection();
		}

		private static void TestInternetConnection()
		{
			isConnected = InternetGetConnectedState(out connectionFlags, 0);
		}

		public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode)
		{
			try
			{
				XmlElement node = xmlDoc.CreateElement("internet");
				parentNode.AppendChild(node);

				XmlElement childNode = xmlDoc.CreateElement("isConnected");
				node.AppendChild(childNode);
				XmlText text = xmlDoc.CreateTextNode(isConnected.ToString());
				childNode.AppendChild(text);

				childNode = xmlDoc.CreateElement("connectionFlags");
				node.AppendChild(childNode);
				text = xmlDoc.CreateTextNode(connectionFlags.ToString());
				childNode.AppendChild(text);
			}
			catch { }
		}
	}
}
