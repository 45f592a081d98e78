// Stand-in for the managed NativeWifi wrapper (not served): only the members 028_SecurityDetective calls, done through
// the Windows Native Wifi API (wlanapi.dll). Where wlanapi.dll is absent the calls throw DllNotFoundException.
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace NativeWifi
{
    public class WlanClient
    {
        private IntPtr clientHandle;

        public WlanClient()
        {
            uint negotiatedVersion;
            Wlan.ThrowIfError(Wlan.WlanOpenHandle(2, IntPtr.Zero, out negotiatedVersion, out clientHandle));
        }

        ~WlanClient()
        {
            if (clientHandle != IntPtr.Zero) Wlan.WlanCloseHandle(clientHandle, IntPtr.Zero);
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                IntPtr listPtr;
                Wlan.ThrowIfError(Wlan.WlanEnumInterfaces(clientHandle, IntPtr.Zero, out listPtr));
                try
                {
                    int count = Marshal.ReadInt32(listPtr);
                    int size = Marshal.SizeOf(typeof(Wlan.WlanInterfaceInfo));
                    WlanInterface[] result = new WlanInterface[count];
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr itemPtr = new IntPtr(listPtr.ToInt64() + 8 + i * size);
                        result[i] = new WlanInterface(this, (Wlan.WlanInterfaceInfo)Marshal.PtrToStructure(itemPtr, typeof(Wlan.WlanInterfaceInfo)));
                    }
                    return result;
                }
                finally
                {
                    Wlan.WlanFreeMemory(listPtr);
                }
            }
        }

        public class WlanInterface
        {
            private readonly WlanClient client;
            private readonly Wlan.WlanInterfaceInfo info;

            internal WlanInterface(WlanClient client, Wlan.WlanInterfaceInfo info)
            {
                this.client = client;
                this.info = info;
            }

            public string InterfaceDescription { get { return info.interfaceDescription; } }

            public Wlan.WlanInterfaceState InterfaceState { get { return info.isState; } }

            // The network connection whose id is the WLAN interface's GUID.
            public NetworkInterface NetworkInterface
            {
                get
                {
                    foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        Guid id;
                        if (Guid.TryParse(ni.Id, out id) && id == info.interfaceGuid) return ni;
                    }
                    return null;
                }
            }

            public string InterfaceName { get { return NetworkInterface.Name; } }

            public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList(Wlan.WlanGetAvailableNetworkFlags flags)
            {
                IntPtr listPtr;
                Guid guid = info.interfaceGuid;
                Wlan.ThrowIfError(Wlan.WlanGetAvailableNetworkList(client.clientHandle, ref guid, flags, IntPtr.Zero, out listPtr));
                try
                {
                    int count = Marshal.ReadInt32(listPtr);
                    int size = Marshal.SizeOf(typeof(Wlan.WlanAvailableNetwork));
                    List<Wlan.WlanAvailableNetwork> result = new List<Wlan.WlanAvailableNetwork>();
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr itemPtr = new IntPtr(listPtr.ToInt64() + 8 + i * size);
                        result.Add((Wlan.WlanAvailableNetwork)Marshal.PtrToStructure(itemPtr, typeof(Wlan.WlanAvailableNetwork)));
                    }
                    return result.ToArray();
                }
                finally
                {
                    Wlan.WlanFreeMemory(listPtr);
                }
            }
        }
    }
}
