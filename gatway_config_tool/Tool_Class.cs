using System.Linq;
using wConfigTool;

namespace gatway_config_tool
{
    /// <summary>
    /// 网关配置的输入校验 与wConfigTool相同的校验调用MyTool
    /// </summary>
    class Tool_Class
    {
        /// <summary>
        /// ip地址格式 host为true时还要求是可以分配给主机的地址
        /// 首段不为0、127和224以上 末段不为0和255
        /// </summary>
        public static bool JudgIPForm(string ip, bool host)
        {
            if (!MyTool.JudgIPForm(ip)) return false;
            if (!host) return true;
            byte[] b = System.Net.IPAddress.Parse(ip).GetAddressBytes();
            return 0 != b[0] && 127 != b[0] && b[0] < 224 && 0 != b[3] && 255 != b[3];
        }

        public static bool TestMaskForm(string mask)
        {
            return MyTool.TestMaskForm(mask);
        }

        public static bool TestInputIsInt(string text)
        {
            return MyTool.TestInputIsInt(text);
        }

        /// <summary>
        /// 网关与ip是否在同一个子网
        /// </summary>
        public static bool In_SubNet(string gatway, string ip, string mask)
        {
            uint m = MyTool.GetIpAddrUint(mask);
            return (MyTool.GetIpAddrUint(gatway) & m) == (MyTool.GetIpAddrUint(ip) & m);
        }

        /// <summary>
        /// 字符串长度 中文字符算2个
        /// </summary>
        public static int Get_Str_Length(string str)
        {
            return str.Sum(c => c > 0x7F ? 2 : 1);
        }

        /// <summary>
        /// 00-11-22-AA-BB-CC 转为6个字节
        /// </summary>
        public static byte[] MACToBytes(string mac)
        {
            return mac.Split('-', ':').Select(part => System.Convert.ToByte(part, 16)).ToArray();
        }
    }
}
