/*
 * Keeps the machine's capture cards in two static maps keyed by friendly name: Net_Card_Class_Init
 * fills the one holding MAC bytes, and Init_Net_All_Net_Card fills the one holding live devices.
 * DevListForm expects both maps to be filled. Get_Net_Card_Mac, Get_Net_Card_Dev and Send look
 * cards up by that name. Close_Net_Card_Dev interrupts a pending read and then closes the card
 * under the device object's own lock, the same lock the capture loop holds while it reads.
 */
using System;
using System.Collections;
using System.Reflection;
using SharpPcap;
using SharpPcap.LibPcap;

namespace gatway_config_tool
{
    public class Net_Card_Class
    {
        /// <summary>
        /// Friendly name to MAC bytes; filled by Net_Card_Class_Init.
        /// </summary>
        public static Hashtable name_to_mac_info = new Hashtable();
        /// <summary>
        /// A card whose MAC cannot be read, or whose friendly name is already recorded, throws
        /// inside the try and is skipped. With no cards at all the map stays empty.
        /// </summary>
        public static void Net_Card_Class_Init()
        {
            LibPcapLiveDeviceList devices = LibPcapLiveDeviceList.Instance;

            if (devices.Count < 1)
            {
                return;
            }
            int possible_len = 64;
            int len;
            byte[] mac = new byte[possible_len];
            //统计各网卡的信息
            foreach (LibPcapLiveDevice dev in devices)
            {
                try
                {
                    len = dev.Interface.MacAddress.GetAddressBytes().Length;
                    if (len > possible_len)
                    {
                        // 硬件地址不可能大于64
                        continue;
                    }
                    mac = dev.Interface.MacAddress.GetAddressBytes();
                    name_to_mac_info.Add(dev.Interface.FriendlyName, mac);
                }
                catch (Exception)
                {
                    continue;
                }
            }
        }

        public static Byte[] Get_Net_Card_Mac(string net_card_name)
        {
            // Returns null for a name that was not recorded.
            return (Byte[])name_to_mac_info[net_card_name];
        }

        // 查找指定的设备，进行打开
        static LibPcapLiveDevice live_dev;
        /// <summary>
        /// Friendly name to live device; filled by Init_Net_All_Net_Card.
        /// </summary>
        static Hashtable net_card_dic = new Hashtable();
        static byte[] packet;
        public static LibPcapLiveDevice Get_Net_Card_Dev(string net_card_name)
        {
            return (LibPcapLiveDevice)net_card_dic[net_card_name];
        }

        /// <summary>
        /// Every exception is swallowed, including those from an unknown name, which yields a null
        /// device, and from a card that is not open, so callers learn nothing of a failed send.
        /// </summary>
        public static void Send(string net_card_name, byte[] data)
        {
            try
            {
                live_dev = Get_Net_Card_Dev(net_card_name);
                packet = data;
                live_dev.SendPacket(packet);
            }
            catch (Exception)
            {
            }
        }

        #region
        // 加载所有系统的网卡设备
        public static void Init_Net_All_Net_Card()
        {

            LibPcapLiveDeviceList devices = LibPcapLiveDeviceList.Instance;

            if (devices.Count < 1)
            {
                return;
            }
            // 循环遍历网卡信息
            foreach (LibPcapLiveDevice dev in devices)
            {
                // A second card with the same friendly name makes Add throw, so only the first
                // card with that name is kept.
                try
                {
                    // 注：初始化网卡的大小的时候已经做过判断了，此时理论上不会出现异常了
                    net_card_dic.Add(dev.Interface.FriendlyName, dev);
                }
                catch
                {
                    // 注：可能发生初始化的时候网卡设备不足
                    continue;
                }
            }
        }
        #endregion

        #region
        // 关闭网卡
        public static void Close_Net_Card_Dev(string net_card_name)
        {
            // A null or unknown name makes this throw before anything is closed.
            LibPcapLiveDevice dev = (LibPcapLiveDevice)net_card_dic[net_card_name];
            // libpcap on Linux does not end a read on a quiet card at its timeout, so the capture
            // thread may wait in it, holding the lock, for ever: pcap_breakloop (which SharpPcap
            // keeps internal) wakes it, its read then fails and the thread ends.
            if (dev.Opened)
            {
                // The non-public method is found by name through reflection and called with the
                // device's handle, and only while the card is open.
                typeof(PcapDevice).Assembly.GetType("SharpPcap.LibPcap.LibPcapSafeNativeMethods")
                    .GetMethod("pcap_breakloop", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { dev.Handle });
            }
            // 等待收包线程读完当前的包再关闭
            lock (dev)
            {
                dev.Close();
            }
        }
        #endregion

    }

}
