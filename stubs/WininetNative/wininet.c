/* Stand-in for the one wininet call that 028_SecurityDetective imports, InternetGetConnectedState, which Mono on Linux
   lacks; SecurityDetective.dll.config maps wininet.dll to this library, so the caller's DllImport code runs unchanged.
   The machine counts as connected through its LAN when the kernel's routing table (/proc/net/route) holds a default
   route on an interface that is up; a proxy named in http_proxy/https_proxy adds the proxy flag. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

#define INTERNET_CONNECTION_LAN 0x02
#define INTERNET_CONNECTION_PROXY 0x04
#define RTF_UP 0x0001

int InternetGetConnectedState(uint32_t *flags, uint32_t reserved)
{
    char line[256], iface[64];
    unsigned long dest, gateway, rtflags;
    int connected = 0;
    FILE *f = fopen("/proc/net/route", "r");

    (void)reserved;
    if (f != NULL)
    {
        while (fgets(line, sizeof line, f) != NULL)
        {
            if (sscanf(line, "%63s %lx %lx %lx", iface, &dest, &gateway, &rtflags) == 4 && dest == 0 && (rtflags & RTF_UP))
                connected = 1;
        }
        fclose(f);
    }

    *flags = 0;
    if (connected) *flags |= INTERNET_CONNECTION_LAN;
    if (getenv("http_proxy") != NULL || getenv("https_proxy") != NULL) *flags |= INTERNET_CONNECTION_PROXY;
    return connected;
}
