/*
 * Lists the wireless interfaces seen by the NativeWifi WlanClient, together with the networks each
 * one can see, and writes them into an XML report. GetData fills the static wifiList, and AddXml
 * reads it afterwards. Errors are caught at three levels: per network, per interface and for the
 * whole scan. Each level is logged with its own tag, so one failing network or interface does not
 * stop the rest. Since wifiList is only appended to, a second GetData call adds the interfaces
 * again.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Management;

using NativeWifi;

namespace SecurityDetective
{
    /// <summary>
    /// Snapshot of one wireless interface; the string fields start empty, and connectedSsid stays
    /// empty unless a network with the Connected flag is found.
    /// </summary>
    public class Wifi
    {
        public string interfaceName = "";
        public string interfaceDescription = "";
        public string interfaceState = "";
        public string interfaceType = "";
        public string connectedSsid = "";

        /// <summary>
        /// Networks visible to this interface, in the order the API returned them.
        /// </summary>
        public List<WifiNetwork> networkList = new List<WifiNetwork>();
    }

    static class WifiDetection
    {
        public static List<Wifi> wifiList = new List<Wifi>();
        public static void GetData()
        {
            try
            {
                // If creating the client or reading its interfaces throws, the outer handler logs
                // it as Ex3 and wifiList stays as it was.
                WlanClient Client = new WlanClient();

                WlanClient.WlanInterface[] Interfaces = Client.Interfaces;
                foreach (WlanClient.WlanInterface ClientInterface in Interfaces)
                {
                    try
                    {
                        Wifi wifi = new Wifi();
                        wifi.interfaceName = ClientInterface.InterfaceName;
                        wifi.interfaceDescription = ClientInterface.InterfaceDescription;
                        wifi.interfaceState = ClientInterface.InterfaceState.ToString() ?? "";
                        wifi.interfaceType = ClientInterface.NetworkInterface.NetworkInterfaceType.ToString() ?? "";
                        // The interface is added before the network scan, so it is kept in the
                        // report even if the scan throws.
                        wifiList.Add(wifi);

                        // The flags ask the API to include hidden-network and ad hoc profiles in
                        // the result.
                        Wlan.WlanAvailableNetwork[] AvailableNetworks = ClientInterface.GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles | Wlan.WlanGetAvailableNetworkFlags.IncludeAllAdhocProfiles);
                        foreach (Wlan.WlanAvailableNetwork checkNetwork in AvailableNetworks)
                        {
                            Wlan.WlanAvailableNetwork network = checkNetwork;
                            try
                            {
                                WifiNetwork wifiNetwork = new WifiNetwork();
                                // The network is added before its fields are filled, so a network
                                // whose fields fail to read still appears with whatever was set.
                                wifi.networkList.Add(wifiNetwork);

                                // Only the first SSIDLength bytes of the SSID buffer are decoded,
                                // as ASCII.
                                wifiNetwork.ssid = System.Text.Encoding.ASCII.GetString(network.dot11Ssid.SSID, 0, (int)network.dot11Ssid.SSIDLength);
                                wifiNetwork.securityEnabled = network.securityEnabled;
                                Wlan.Dot11AuthAlgorithm authAlgorithm = network.dot11DefaultAuthAlgorithm;
                                // encryptionType holds the name of the network's default
                                // authentication algorithm.
                                wifiNetwork.encryptionType = authAlgorithm.ToString();
                                wifiNetwork.signalQuality = (int)network.wlanSignalQuality;
                                string str = "";
                                // Physical layer types are joined with commas, so two types A and
                                // B give "A,B".
                                foreach (Wlan.Dot11PhyType dot11PhyType in network.Dot11PhyTypes)
                                {
                                    if (str == "")
                                        str = dot11PhyType.ToString() ?? "";
                                    else
                                        str = str + "," + dot11PhyType.ToString();
                                }

                                wifiNetwork.phyTypes = str;
                                // Masking leaves a nonzero value only when the flag is set, and
                                // Convert.ToBoolean turns nonzero into true.
                                wifiNetwork.connected = Convert.ToBoolean(network.flags & Wlan.WlanAvailableNetworkFlags.Connected);
                                wifiNetwork.hasProfile = Convert.ToBoolean(network.flags & Wlan.WlanAvailableNetworkFlags.HasProfile);

                                // If several networks carry the Connected flag, the last one seen
                                // sets connectedSsid.
                                if (wifiNetwork.connected)
                                {
                                    wifi.connectedSsid = wifiNetwork.ssid;
                                }
                            }
                            catch (Exception ex)
                            {
                                // A per-network failure is logged as Ex1, and the loop moves on to
                                // the next network.
                                DataCollection.log.Write("Wifi Ex1: " + ex.ToString(), 0, true, true);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        DataCollection.log.Write("Wifi Ex2: " + ex.ToString(), 0, true, true);
                    }
                }
            }
            catch (Exception ex)
            {
                DataCollection.log.Write("Wifi Ex3: " + ex.ToString(), 0, true, true);
            }
        }

        /// <summary>
        /// One interface element is created before the loop, so the fields of every Wifi in
        /// wifiList are appended as siblings inside that single element. Any exception stops output
        /// silently.
        /// </summary>
        public static void AddXml(ref System.Xml.XmlDocument xmlDoc, System.Xml.XmlElement parentNode)
        {
            try
            {
                System.Xml.XmlElement wifiNode = xmlDoc.CreateElement("wifi");
                parentNode.AppendChild(wifiNode);

                System.Xml.XmlElement interfaceNode = xmlDoc.CreateElement("interface");
                wifiNode.AppendChild(interfaceNode);

                foreach (Wifi wifi in wifiList)
                {
                    System.Xml.XmlElement valueNode = xmlDoc.CreateElement("interfaceName");
                    interfaceNode.AppendChild(valueNode);
                    // String values pass through CleanInvalidXmlChars before becoming text nodes.
                    System.Xml.XmlText valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(wifi.interfaceName));
                    valueNode.AppendChild(valueText);

                    valueNode = xmlDoc.CreateElement("interfaceDescription");
                    interfaceNode.AppendChild(valueNode);
                    valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(wifi.interfaceDescription));
                    valueNode.AppendChild(valueText);

                    valueNode = xmlDoc.CreateElement("interfaceState");
                    interfaceNode.AppendChild(valueNode);
                    valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(wifi.interfaceState));
                    valueNode.AppendChild(valueText);

                    valueNode = xmlDoc.CreateElement("interfaceType");
                    interfaceNode.AppendChild(valueNode);
                    valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(wifi.interfaceType));
                    valueNode.AppendChild(valueText);

                    valueNode = xmlDoc.CreateElement("connectedSsid");
                    interfaceNode.AppendChild(valueNode);
                    valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(wifi.connectedSsid));
                    valueNode.AppendChild(valueText);

                    // Each interface's networks go into a networks element placed after its
                    // connectedSsid.
                    valueNode = xmlDoc.CreateElement("networks");
                    interfaceNode.AppendChild(valueNode);

                    foreach (WifiNetwork network in wifi.networkList)
                    {
                        System.Xml.XmlElement networkNode = xmlDoc.CreateElement("network");
                        valueNode.AppendChild(networkNode);

                        System.Xml.XmlElement networkValueNode = xmlDoc.CreateElement("encryptionType");
                        networkNode.AppendChild(networkValueNode);
                        valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(network.encryptionType));
                        networkValueNode.AppendChild(valueText);

                        networkValueNode = xmlDoc.CreateElement("securityEnabled");
                        networkNode.AppendChild(networkValueNode);
                        valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(network.securityEnabled.ToString() ?? ""));
                        networkValueNode.AppendChild(valueText);

                        networkValueNode = xmlDoc.CreateElement("signalQuality");
                        networkNode.AppendChild(networkValueNode);
                        valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(network.signalQuality.ToString() ?? ""));
                        networkValueNode.AppendChild(valueText);

                        networkValueNode = xmlDoc.CreateElement("ssid");
                        networkNode.AppendChild(networkValueNode);
                        valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(network.ssid));
                        networkValueNode.AppendChild(valueText);

                        networkValueNode = xmlDoc.CreateElement("phyTypes");
                        networkNode.AppendChild(networkValueNode);
                        valueText = xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars(network.phyTypes));
                        networkValueNode.AppendChild(valueText);

                        networkValueNode = xmlDoc.CreateElement("connected");
                        networkNode.AppendChild(networkValueNode);
                        // The connected and hasProfile booleans are written without
                        // CleanInvalidXmlChars.
                        valueText = xmlDoc.CreateTextNode(network.connected.ToString() ?? "");
                        networkValueNode.AppendChild(valueText);

                        networkValueNode = xmlDoc.CreateElement("hasProfile");
                        networkNode.AppendChild(networkValueNode);
                        valueText = xmlDoc.CreateTextNode(network.hasProfile.ToString() ?? "");
                        networkValueNode.AppendChild(valueText);
                    }
                }
            }
            catch { }
        }
    }
}
