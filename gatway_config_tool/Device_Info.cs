using Newtonsoft.Json;

namespace gatway_config_tool
{
    /// <summary>
    /// 设备发现回复(命令2)中的设备信息 mac为大写的 00-11-22-AA-BB-CC 形式
    /// </summary>
    public class Device_Info
    {
        /// <summary>
        /// mac uses the same uppercase dash form that Packet_Class.Get_Src_Mac builds from a frame.
        /// </summary>
        public string sn;
        public string ip;
        public string mask;
        public string mac;
        public string softver;
        public string hwver;
        public string status;
        // 由mac转换得到 发包时使用
        [JsonIgnore]
        public byte[] mac_bytes;
    }
}
