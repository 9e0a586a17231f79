// Stand-in for the wireless devices that the tool configures. It plays the devices named on its
// command line on UDP 127.0.0.1:22001, using the tool's own wire format (MyTool): a packet whose
// head, CRC or encryption is wrong is dropped; a scan (type 1) is answered with each device's
// DevInfo (type 2); a config (type 5) addressed to one of its serials is printed and confirmed with
// type 6 and that serial. Replies go to the sender's address, port 22002.
//   mono DeviceStandIn.exe [--silent SERIAL]... SERIAL,MODEL,VERSION,IP ...
// A device named by --silent is listed but never confirms, so a timeout and a retry can be tried.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace wConfigTool
{
    static class WirelessDevices
    {
        static void Main(string[] args)
        {
            var devices = new Dictionary<string, DevInfo>();
            var silent = new HashSet<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if ("--silent" == args[i]) { silent.Add(args[++i]); continue; }
                string[] f = args[i].Split(',');
                devices[f[0]] = new DevInfo { SerialNum = f[0], DevType = f[1], DevName = f[1], SoftVersion = f[2], Ip = MyTool.GetIpAddrUint(f[3]), HardVersion = "H1" };
            }
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 22001));
            Console.WriteLine("devices " + string.Join(" ", devices.Keys) + " on 127.0.0.1:22001");
            while (true)
            {
                IPEndPoint from = null;
                byte[] packet = udp.Receive(ref from);
                IPEndPoint reply = new IPEndPoint(from.Address, 22002);
                ushort type;
                byte[] plain = MyTool.Get_RecvData(packet, out type);
                if (null == plain)
                {
                    Console.WriteLine("dropped " + packet.Length + " bytes from " + from + ": bad head, length, encryption or CRC");
                    continue;
                }
                if (1 == type)
                {
                    Console.WriteLine("scan from " + from);
                    foreach (DevInfo dev in devices.Values)
                    {
                        byte[] info = MyTool.Get_SendData(2, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dev)));
                        udp.Send(info, info.Length, reply);
                    }
                }
                else if (5 == type)
                {
                    int zero = Array.IndexOf(plain, (byte)0);
                    string serial = Encoding.UTF8.GetString(plain, 0, Math.Max(zero, 0));
                    if (zero < 0 || !devices.ContainsKey(serial)) continue;
                    Console.WriteLine("config for " + serial + ": " + Encoding.UTF8.GetString(plain.Skip(zero + 1).ToArray()));
                    if (silent.Contains(serial)) continue;
                    byte[] saved = MyTool.Get_SendData(6, Encoding.UTF8.GetBytes(serial));
                    udp.Send(saved, saved.Length, reply);
                }
            }
        }
    }
}
