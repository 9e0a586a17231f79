// Stand-in for the outside ManagedWifi library (a wrapper of the Windows WLAN API): only what the
// program calls. WlanClient.Interfaces lists this machine's wireless interfaces, those that have
// /sys/class/net/NAME/wireless, plus any named in the environment variable WCONFIG_WLAN
// (comma-separated), for machines without Wi-Fi.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace ManagedWifi
{
    public class WlanClient
    {
        public class WlanInterface
        {
            private readonly NetworkInterface netInterface;

            internal WlanInterface(NetworkInterface netInterface)
            {
                this.netInterface = netInterface;
            }

            public NetworkInterface NetworkInterface { get { return netInterface; } }
            public string InterfaceName { get { return netInterface.Name; } }
            public string InterfaceDescription { get { return netInterface.Description; } }
        }

        public WlanInterface[] Interfaces
        {
            get
            {
                List<string> named = (Environment.GetEnvironmentVariable("WCONFIG_WLAN") ?? "")
                    .Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim()).ToList();
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => named.Contains(n.Name) || Directory.Exists("/sys/class/net/" + n.Name + "/wireless"))
                    .Select(n => new WlanInterface(n)).ToArray();
            }
        }
    }
}
