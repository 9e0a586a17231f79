/*
 * Holds shared helpers: optional logging, small file utilities, validation of addresses, masks and
 * ports, and the device packet format. Get_SendData zero-pads the data to whole 16-byte blocks and
 * encrypts it with AES-CBC using MyGlobalVar's key and IV. It then prefixes a 16-byte big-endian
 * header whose CRC-32 covers that header, with the CRC field zeroed, and the unpadded data.
 * Get_RecvData undoes each step and returns null at the first failed check. SendData sends a
 * packed frame over UDP from the chosen adapter's address, and WireLessEnable checks that this
 * address is still on an adapter that is not down.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace wConfigTool
{
    /// <summary>
    /// 公共工具函数：日志、文件、输入校验和设备报文的封包、解包
    /// </summary>
    static class MyTool
    {
        /// <summary>
        /// A relative name, so the log lands in the current working directory.
        /// </summary>
        private const string LOGFILE = "wConfigTool.log";
        // 收包线程和界面线程都会写日志
        private static readonly object LogLock = new object();
        /// <summary>
        /// 报文头 设备回包的头部也是这个值
        /// </summary>
        public const ushort PACKET_HEAD = 0xB999;
        /// <summary>
        /// Header bytes: 0-1 head, 2-3 type, 4-5 plain length, 6-7 encrypted length, 8-11 CRC,
        /// 12-15 left zero.
        /// </summary>
        private const int HEADER_LEN = 16;

        #region 日志和文件
        /// <summary>
        /// 写一行日志 只有启动参数为OPEN时才写
        /// </summary>
        public static void WriteLogInfo(string level, string fileName, string funcName, string info)
        {
            if (!MyGlobalVar.openLog) return;
            try
            {
                string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + fileName + " " + funcName + " " + info + Environment.NewLine;
                // The lock serializes appends from both threads so their lines do not interleave.
                lock (LogLock) File.AppendAllText(LOGFILE, line, Encoding.UTF8);
            }
            catch (Exception)
            {
                //日志写失败不影响配置
            }
        }
        /// <summary>
        /// 读取文本文件 文件不存在或读取失败返回空串
        /// </summary>
        public static string ReadFile(string fileName)
        {
            try
            {
                // A missing file and a read error both give "", the same as an empty file.
                return File.Exists(fileName) ? File.ReadAllText(fileName) : "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        public static void WriteFile(string fileName, byte[] data)
        {
            string dir = Path.GetDirectoryName(fileName);
            // A bare file name has an empty directory part, so nothing is created for it;
            // otherwise a missing folder is created first so WriteAllBytes can write into it.
            if ("" != dir && !Directory.Exists(dir)) Directory.CreateDirectory(dir);
            File.WriteAllBytes(fileName, data);
        }
        public static bool FileExist(string fileName)
        {
            return File.Exists(fileName);
        }
        public static void DeletDataFile(string fileName)
        {
            File.Delete(fileName);
        }
        /// <summary>
        /// 删除文件夹中的所有文件 文件夹保留
        /// </summary>
        public static void ClearDir(string dirName)
        {
            if (!Directory.Exists(dirName)) return;
            // Only files directly inside are deleted; subfolders and their contents stay.
            foreach (string file in Directory.GetFiles(dirName)) File.Delete(file);
        }
        /// <summary>
        /// 程序退出时清空缓存文件夹
        /// </summary>
        public static void CloseWinConfigClearBuff()
        {
            // DIRNAME is relative, so this clears the folder under the current working directory.
            ClearDir(MyGlobalVar.DIRNAME);
        }
        #endregion

        #region 输入校验
        /// <summary>
        /// 点分十进制的ip地址 每段0-255
        /// </summary>
        public static bool JudgIPForm(string ip)
        {
            // null becomes "", which splits into one part and fails the count of four.
            string[] parts = (ip ?? "").Split('.');
            if (4 != parts.Length) return false;
            foreach (string part in parts)
            {
                int val;
                // Digits only and at most three per part, so signs, spaces and "0256" are rejected
                // before the 255 limit is checked.
                if (part.Length < 1 || part.Length > 3 || !part.All(char.IsDigit) || !int.TryParse(part, out val) || val > 255)
                    return false;
            }
            return true;
        }
        /// <summary>
        /// 掩码 高位连续的1 后面全是0
        /// </summary>
        public static bool TestMaskForm(string mask)
        {
            if (!JudgIPForm(mask)) return false;
            uint val = GetIpAddrUint(mask);
            uint rest = ~val;
            return 0 != val && 0 == (rest & (rest + 1));
        }
        /// <summary>
        /// 整数 范围0-65535
        /// </summary>
        public static bool TestInputIsInt(string text)
        {
            ushort val;
            // The digit check comes first because ushort.TryParse alone accepts surrounding white
            // space and a sign; values above 65535 fail the parse.
            return null != text && text.Length > 0 && text.All(char.IsDigit) && ushort.TryParse(text, out val);
        }
        /// <summary>
        /// ip地址转为数值 高位在前 所以加1就是下一个地址
        /// </summary>
        public static uint GetIpAddrUint(string ip)
        {
            // IPAddress.Parse throws FormatException on text it cannot read.
            byte[] b = IPAddress.Parse(ip).GetAddressBytes();
            return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
        }
        public static string IntToIp(uint ip)
        {
            return (ip >> 24) + "." + ((ip >> 16) & 0xFF) + "." + ((ip >> 8) & 0xFF) + "." + (ip & 0xFF);
        }
        #endregion

        #region 报文
        /// <summary>
        /// 字节倒序 用于大小端转换
        /// </summary>
        public static byte[] ReverseBytes(byte[] data)
        {
            // Reverses a copy, leaving the caller's array unchanged.
            byte[] res = (byte[])data.Clone();
            Array.Reverse(res);
            return res;
        }
        public static byte[] AESEncrypt(byte[] data, byte[] key, byte[] iv)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                // With no padding, the input must already be a multiple of 16 bytes, which
                // Get_SendData ensures by zero-filling; other lengths make TransformFinalBlock
                // throw, and this method does not catch that.
                aes.Padding = PaddingMode.None;
                return aes.CreateEncryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
            }
        }
        /// <summary>
        /// AES-128-CBC解密 数据不是16字节的整数倍等解密失败时返回null
        /// </summary>
        public static byte[] AESDecrypt(byte[] data, byte[] key, byte[] iv)
        {
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.None;
                    // Without padding the decryptor cannot detect a wrong key, so wrong plaintext
                    // is caught only by the length and CRC checks in Get_RecvData.
                    return aes.CreateDecryptor(key, iv).TransformFinalBlock(data, 0, data.Length);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// CRC-32 计算范围为8-11字节置0的报文头加上明文数据
        /// </summary>
        public static uint GetCrc(byte[] header, byte[] data)
        {
            byte[] head = (byte[])header.Clone();
            // Zeroing the CRC field on a copy lets the sender compute the CRC before filling it
            // in, and lets the receiver recompute it over the header as received.
            Array.Clear(head, 8, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in head.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = 0 != (crc & 1) ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
        /// <summary>
        /// 校验报文头8-11字节中的CRC
        /// </summary>
        public static bool MyCheckCrc(byte[] header, byte[] data)
        {
            // Bytes 8-11 hold the CRC big-endian; reversing them lets BitConverter read the value
            // on a little-endian machine.
            uint crc = BitConverter.ToUInt32(ReverseBytes(header.Skip(8).Take(4).ToArray()), 0);
            return crc == GetCrc(header, data);
        }
        /// <summary>
        /// 封包：16字节报文头(头部、类型、明文长度、密文长度、CRC) 加上补0到16字节整数倍后加密的数据
        /// </summary>
        public static byte[] Get_SendData(ushort type, byte[] data)
        {
            // Rounds up to whole 16-byte blocks: 20 bytes become 32 with 12 zero bytes, while an
            // exact multiple stays the same size.
            byte[] plain = new byte[(data.Length + 15) / 16 * 16];
            Buffer.BlockCopy(data, 0, plain, 0, data.Length);
            byte[] body = AESEncrypt(plain, MyGlobalVar.MyKey, MyGlobalVar.MyIv);
            byte[] header = new byte[HEADER_LEN];
            Buffer.BlockCopy(ReverseBytes(BitConverter.GetBytes(PACKET_HEAD)), 0, header, 0, 2);
            Buffer.BlockCopy(ReverseBytes(BitConverter.GetBytes(type)), 0, header, 2, 2);
            // The plain length lets the receiver cut the zero padding off again.
            Buffer.BlockCopy(ReverseBytes(BitConverter.GetBytes((ushort)data.Length)), 0, header, 4, 2);
            Buffer.BlockCopy(ReverseBytes(BitConverter.GetBytes((ushort)body.Length)), 0, header, 6, 2);
            // The CRC uses the still-zero CRC field and the unpadded data, matching what
            // MyCheckCrc recomputes.
            Buffer.BlockCopy(ReverseBytes(BitConverter.GetBytes(GetCrc(header, data))), 0, header, 8, 4);
            return header.Concat(body).ToArray();
        }
        /// <summary>
        /// 解包：检查头部、长度、解密和CRC 返回明文数据和报文类型 不合法的报文返回null
        /// </summary>
        public static byte[] Get_RecvData(byte[] packet, out ushort type)
        {
            type = 0;
            if (null == packet || packet.Length < HEADER_LEN) return null;
            Func<int, ushort> field = pos => BitConverter.ToUInt16(ReverseBytes(new[] { packet[pos], packet[pos + 1] }), 0);
            int plainLen = field(4), bodyLen = field(6);
            // A body length beyond the bytes present, as in a packet cut short by one byte, is
            // refused; extra trailing bytes are ignored by the Take below.
            if (PACKET_HEAD != field(0) || bodyLen > packet.Length - HEADER_LEN) return null;
            byte[] header = packet.Take(HEADER_LEN).ToArray();
            // A body length that is not a multiple of 16 makes decryption fail and return null.
            byte[] plain = AESDecrypt(packet.Skip(HEADER_LEN).Take(bodyLen).ToArray(), MyGlobalVar.MyKey, MyGlobalVar.MyIv);
            // A plain length larger than the decrypted bytes means the header does not fit the
            // body.
            if (null == plain || plainLen > plain.Length) return null;
            // Dropping the padding here makes the CRC run over the same bytes the sender used.
            plain = plain.Take(plainLen).ToArray();
            if (!MyCheckCrc(header, plain)) return null;
            // type is set only after every check passes, so it stays 0 whenever null is returned.
            type = field(2);
            return plain;
        }
        /// <summary>
        /// 配置报文(类型5) 数据为序列号、一个0字节、配置的JSON
        /// </summary>
        public static byte[] Get_SendConfigData(string serialNum, byte[] jsonData)
        {
            byte[] sn = Encoding.Default.GetBytes(serialNum);
            // Packed as type 5: the serial number's bytes, one zero byte, then the JSON.
            // Encoding.Default depends on the platform for non-ASCII serial numbers.
            return Get_SendData(5, sn.Concat(new byte[1]).Concat(jsonData).ToArray());
        }
        /// <summary>
        /// 从选择的网卡发给设备 设备地址在exe.config的DeviceAddress中 默认组播地址
        /// </summary>
        public static void SendData(byte[] data)
        {
            string address = ConfigurationManager.AppSettings["DeviceAddress"] ?? "224.0.0.231";
            try
            {
                // Binding to LocalIp makes the packet leave through the chosen adapter. An empty
                // or invalid LocalIp throws in Parse, which is caught and logged, so nothing is
                // sent and the caller is not told.
                using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Parse(MyGlobalVar.LocalIp), 0)))
                {
                    client.Send(data, data.Length, new IPEndPoint(IPAddress.Parse(address), 22001));
                }
                WriteLogInfo("info", "MyTool.cs", "SendData()", "发送" + data.Length + "字节到" + address);
            }
            catch (Exception err)
            {
                WriteLogInfo("error", "MyTool.cs", "SendData()", "发送失败" + err.Message);
            }
        }
        /// <summary>
        /// 已启用的网卡 Linux下lo的状态为Unknown 所以只排除Down
        /// </summary>
        public static IEnumerable<NetworkInterface> UpAdapters()
        {
            // Every status except Down counts, so adapters in states such as Testing or Dormant
            // are returned too.
            return NetworkInterface.GetAllNetworkInterfaces().Where(n => OperationalStatus.Down != n.OperationalStatus);
        }
        /// <summary>
        /// 选择的网卡是否可用
        /// </summary>
        public static bool WireLessEnable()
        {
            // Compares address strings, so the adapter counts as usable only while one of its
            // unicast addresses still equals LocalIp; an empty LocalIp never matches.
            return UpAdapters().Any(n => n.GetIPProperties().UnicastAddresses.Any(a => a.Address.ToString() == MyGlobalVar.LocalIp));
        }
        #endregion
    }
}
