// Stand-in for the gateways that the gateway screen configures. It opens the interface named first
// on its command line with SharpPcap and plays the gateways named after it, each with its own MAC,
// serial, IP, mask, versions and status, using the program's own frame format (Packet_Class) and
// password. A frame with another password is dropped. 1 (discover) is answered with 2 and the
// gateway's Device_Info; 3 with 4 and its stored config; 6 with 5, then 7 once the config is
// stored (8 when it cannot be read); 9 (restart) and 16 (reset) are printed, and 16 also restores
// the default config.
//   mono GatewayStandIn.exe IFACE MAC,SN,IP,MASK,SOFTVER,HWVER,STATUS ...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using SharpPcap;
using SharpPcap.LibPcap;
using wConfigTool;

namespace gatway_config_tool
{
    static class Gateways
    {
        class Gateway
        {
            public Device_Info info;
            public Config_Class config;

            // 出厂配置：静态IP 网关和DNS为子网的第一个地址 公有云平台
            public void Restore()
            {
                string first = MyTool.IntToIp((MyTool.GetIpAddrUint(info.ip) & MyTool.GetIpAddrUint(info.mask)) + 1);
                config = new Config_Class { getipway = 0, ip = info.ip, mask = info.mask, gatway = first, dnsaddr = first, accessplug = 0, companyid = "company-" + info.sn };
            }
        }

        static void Main(string[] args)
        {
            string password = Global_Class.gatway_config_password;
            var gateways = new List<Gateway>();
            foreach (string arg in args.Skip(1))
            {
                string[] f = arg.Split(',');
                var gw = new Gateway { info = new Device_Info { mac = f[0].ToUpper(), sn = f[1], ip = f[2], mask = f[3], softver = f[4], hwver = f[5], status = f[6] } };
                gw.info.mac_bytes = Tool_Class.MACToBytes(gw.info.mac);
                gw.Restore();
                gateways.Add(gw);
            }
            LibPcapLiveDevice dev = LibPcapLiveDeviceList.Instance[args[0]];
            dev.Open(DeviceModes.Promiscuous, 1000);
            dev.Filter = "ether proto 0x" + Packet_Class.ETHER_TYPE.ToString("x");
            Console.WriteLine("gateways " + string.Join(" ", gateways.Select(g => g.info.mac)) + " on " + args[0]);
            while (true)
            {
                PacketCapture capture;
                if (GetPacketStatus.PacketRead != dev.GetNextPacket(out capture)) continue;
                byte[] frame = capture.GetPacket().Data;
                int cmd = Packet_Class.Pkt_Head(frame, password);
                byte[] dst = frame.Take(6).ToArray();
                byte[] src = frame.Skip(6).Take(6).ToArray();
                if (cmd < 0)
                {
                    Console.WriteLine("dropped a frame from " + Packet_Class.Get_Src_Mac(frame) + ": wrong password");
                    continue;
                }
                byte[] data = Packet_Class.Pkt_Data(frame, password);
                foreach (Gateway gw in gateways.Where(g => dst.All(b => 0xFF == b) || dst.SequenceEqual(g.info.mac_bytes)))
                {
                    Action<byte, object> reply = (answer, body) =>
                        dev.SendPacket(Packet_Class.Get_Packet(src, gw.info.mac_bytes, null == body ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)), password, answer));
                    switch (cmd)
                    {
                        case 1:
                            reply(2, gw.info);
                            break;
                        case 3:
                            reply(4, gw.config);
                            break;
                        case 6:
                            reply(5, null);
                            try
                            {
                                gw.config = JsonConvert.DeserializeObject<Config_Class>(Encoding.UTF8.GetString(data));
                                Console.WriteLine(gw.info.mac + " stored config " + JsonConvert.SerializeObject(gw.config));
                                reply(7, null);
                            }
                            catch (JsonException)
                            {
                                Console.WriteLine(gw.info.mac + " refused a config it cannot read");
                                reply(8, null);
                            }
                            break;
                        case 9:
                            Console.WriteLine(gw.info.mac + " restart");
                            break;
                        case 16:
                            Console.WriteLine(gw.info.mac + " reset to its default config");
                            gw.Restore();
                            break;
                    }
                }
            }
        }
    }
}
