using System;
using System.Runtime.InteropServices;

namespace NetworkDetective
{
  public static class InternetConnection
  {
    #region Connection Status

    /// <summary>
    /// Access InternetGetConnectedState method in Wininet.dll
    /// </summary>
    [DllImport("wininet.dll")]
    private extern static bool InternetGetConnectedState(
    ref ConnectionStatusEnum flags,
    int dw);


    #endregion

    /// <summary>
    /// The ConnectionStatusEnum enumeration type defines
    /// the valid Internet connection types.
    /// </summary>
    [Flags]
    private enum ConnectionStatusEnum
    {
      /// <summary>
      /// Local system uses a modem to connect to the Internet.
      /// </summary>
      INTERNET_CONNECTION_MODEM = 0x1,
      /// <summary>
      /// Local system uses a local area network to connect to the Internet.
      /// </summary>
      INTERNET_CONNECTION_LAN = 0x2,
      /// <summary>
      /// Local system uses a proxy server to connect to the Internet.
      /// </summary>
      INTERNET_CONNECTION_PROXY = 0x4,
      /// <summary>
      /// Local system's Internet connection is through a remote access service.
      /// </summary>
      INTERNET_RAS_INSTALLED = 0x10,
      /// <summary>
      /// Local system is in offline mode.
      /// </summary>
      INTERNET_CONNECTION_OFFLINE = 0x20,
      /// <summary>
      /// Local system has a valid connection to the Internet, but it might or might not be
      /// currently connected.
      /// </summary>
      INTERNET_CONNECTION_CONFIGURED = 0x40

    }

    /// <summary>
    /// Checks if an internet connection exists
    /// </summary>
    /// <returns>True if this computer has a valid Internet connection; otherwise, false.</returns>
    public static bool HasInternetConnection()
    {
      ConnectionStatusEnum flags = new ConnectionStatusEnum();
      InternetGetConnectedState(ref flags, 0);
      if ((flags & ConnectionStatusEnum.INTERNET_CONNECTION_OFFLINE) == ConnectionStatusEnum.INTERNET_CONNECTION_OFFLINE)
      {
        return false;
      }
      return true;
    }
  }
}
