using System;
using System.Text;

namespace gatway_config_tool
{
    /// <summary>
    /// 网关配置报文：目的MAC(6) 源MAC(6) 类型0x88B5(2) 密码(32字节 UTF-8 补0) 命令(1) 数据长度(2 高位在前) 数据
    /// </summary>
    class Packet_Class
    {
        public const int ETHER_TYPE = 0x88B5;
        const int PASSWORD_LEN = 32;
        /// <summary>
        /// 14 bytes cover two MACs and the type field, so CMD_POS is 46. HEAD_LEN is 49: the
        /// command plus two length bytes.
        /// </summary>
        const int CMD_POS = 14 + PASSWORD_LEN;
        const int HEAD_LEN = CMD_POS + 3;

        /// <summary>
        /// 组包 cmd为命令字 data为携带的数据
        /// </summary>
        public static byte[] Get_Packet(byte[] dst_mac, byte[] src_mac, byte[] data, string password, byte cmd)
        {
            // Only the low 16 bits of data.Length are written, so 70000 bytes of data is announced
            // as 4464. Both MAC arrays need at least 6 bytes.
            byte[] packet = new byte[HEAD_LEN + data.Length];
            Buffer.BlockCopy(dst_mac, 0, packet, 0, 6);
            Buffer.BlockCopy(src_mac, 0, packet, 6, 6);
            packet[12] = ETHER_TYPE >> 8;
            packet[13] = ETHER_TYPE & 0xFF;
            byte[] pass = Encoding.UTF8.GetBytes(password);
            // A shorter password leaves zero padding, because new arrays are zero-filled.
            Buffer.BlockCopy(pass, 0, packet, 14, Math.Min(pass.Length, PASSWORD_LEN));
            packet[CMD_POS] = cmd;
            packet[CMD_POS + 1] = (byte)(data.Length >> 8);
            packet[CMD_POS + 2] = (byte)data.Length;
            Buffer.BlockCopy(data, 0, packet, HEAD_LEN, data.Length);
            return packet;
        }

        /// <summary>
        /// 发现设备的广播报文(命令1)
        /// </summary>
        public static byte[] Get_Packet(byte[] src_mac, string password)
        {
            byte[] broadcast = { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF };
            return Get_Packet(broadcast, src_mac, new byte[0], password, 1);
        }

        /// <summary>
        /// 返回报文的命令字 类型或者密码不对、长度不够返回-1
        /// </summary>
        public static int Pkt_Head(byte[] packet, string password)
        {
            if (null == packet || packet.Length < HEAD_LEN) return -1;
            if (ETHER_TYPE != ((packet[12] << 8) | packet[13])) return -1;
            byte[] pass = new byte[PASSWORD_LEN];
            byte[] right = Encoding.UTF8.GetBytes(password);
            // This pads and cuts exactly like Get_Packet, so frames built with the same password
            // compare equal.
            Buffer.BlockCopy(right, 0, pass, 0, Math.Min(right.Length, PASSWORD_LEN));
            for (int i = 0; i < PASSWORD_LEN; i++)
            {
                if (pass[i] != packet[14 + i]) return -1;
            }
            // The command is 0 to 255, so it never collides with -1.
            return packet[CMD_POS];
        }

        /// <summary>
        /// 返回报文携带的数据 不合法的报文返回null
        /// </summary>
        public static byte[] Pkt_Data(byte[] packet, string password)
        {
            if (Pkt_Head(packet, password) < 0) return null;
            int len = (packet[CMD_POS + 1] << 8) | packet[CMD_POS + 2];
            // Bytes past len are ignored, for example Ethernet padding that brings a 49-byte frame
            // up to 60.
            if (len > packet.Length - HEAD_LEN) return null;
            byte[] data = new byte[len];
            Buffer.BlockCopy(packet, HEAD_LEN, data, 0, len);
            return data;
        }

        /// <summary>
        /// 源MAC 大写 形如 00-11-22-AA-BB-CC
        /// </summary>
        public static string Get_Src_Mac(byte[] packet)
        {
            // This throws if the packet is shorter than 12 bytes.
            return BitConverter.ToString(packet, 6, 6);
        }
    }
}
