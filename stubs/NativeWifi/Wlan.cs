// Stand-in for the managed NativeWifi wrapper (not served): the wlanapi.dll functions, structures and enumerations
// that WlanClient and 028_SecurityDetective use, laid out as the Native Wifi API documents them.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace NativeWifi
{
    public static class Wlan
    {
        [DllImport("wlanapi.dll")]
        internal static extern int WlanOpenHandle(uint clientVersion, IntPtr reserved, out uint negotiatedVersion, out IntPtr clientHandle);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanCloseHandle(IntPtr clientHandle, IntPtr reserved);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanEnumInterfaces(IntPtr clientHandle, IntPtr reserved, out IntPtr interfaceList);

        [DllImport("wlanapi.dll")]
        internal static extern int WlanGetAvailableNetworkList(IntPtr clientHandle, ref Guid interfaceGuid, WlanGetAvailableNetworkFlags flags, IntPtr reserved, out IntPtr availableNetworkList);

        [DllImport("wlanapi.dll")]
        internal static extern void WlanFreeMemory(IntPtr memory);

        internal static void ThrowIfError(int win32Error)
        {
            if (win32Error != 0) throw new Win32Exception(win32Error);
        }

        [Flags]
        public enum WlanGetAvailableNetworkFlags
        {
            IncludeAllAdhocProfiles = 0x1,
            IncludeAllManualHiddenProfiles = 0x2
        }

        [Flags]
        public enum WlanAvailableNetworkFlags
        {
            Connected = 0x1,
            HasProfile = 0x2
        }

        public enum WlanInterfaceState
        {
            NotReady = 0,
            Connected = 1,
            AdHocNetworkFormed = 2,
            Disconnecting = 3,
            Disconnected = 4,
            Associating = 5,
            Discovering = 6,
            Authenticating = 7
        }

        public enum Dot11BssType
        {
            Infrastructure = 1,
            Independent = 2,
            Any = 3
        }

        public enum Dot11PhyType : uint
        {
            Unknown = 0,
            FHSS = 1,
            DSSS = 2,
            IrBaseband = 3,
            OFDM = 4,
            HRDSSS = 5,
            ERP = 6,
            HT = 7,
            VHT = 8,
            DMG = 9,
            HE = 10,
            EHT = 11
        }

        public enum Dot11AuthAlgorithm : uint
        {
            IEEE80211_Open = 1,
            IEEE80211_SharedKey = 2,
            WPA = 3,
            WPA_PSK = 4,
            WPA_None = 5,
            RSNA = 6,
            RSNA_PSK = 7,
            WPA3 = 8,
            WPA3_SAE = 9,
            OWE = 10,
            WPA3_ENT = 11
        }

        public enum Dot11CipherAlgorithm : uint
        {
            None = 0x00,
            WEP40 = 0x01,
            TKIP = 0x02,
            CCMP = 0x04,
            WEP104 = 0x05,
            WEP = 0x101
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct WlanInterfaceInfo
        {
            public Guid interfaceGuid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string interfaceDescription;
            public WlanInterfaceState isState;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct Dot11Ssid
        {
            public uint SSIDLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] SSID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WlanAvailableNetwork
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string profileName;
            public Dot11Ssid dot11Ssid;
            public Dot11BssType dot11BssType;
            public uint numberOfBssids;
            public bool networkConnectable;
            public uint wlanNotConnectableReason;
            private uint numberOfPhyTypes;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            private Dot11PhyType[] dot11PhyTypes;
            public bool morePhyTypes;
            public uint wlanSignalQuality;
            public bool securityEnabled;
            public Dot11AuthAlgorithm dot11DefaultAuthAlgorithm;
            public Dot11CipherAlgorithm dot11DefaultCipherAlgorithm;
            public WlanAvailableNetworkFlags flags;
            private uint reserved;

            public Dot11PhyType[] Dot11PhyTypes
            {
                get
                {
                    Dot11PhyType[] ret = new Dot11PhyType[numberOfPhyTypes];
                    Array.Copy(dot11PhyTypes, ret, numberOfPhyTypes);
                    return ret;
                }
            }
        }
    }
}
