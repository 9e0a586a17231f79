namespace gatway_config_tool
{
    /// <summary>
    /// 网关的配置 读取配置(命令4)和下发配置(命令6)时以JSON传输
    /// </summary>
    public class Config_Class
    {
        // 0 静态IP 1 DHCP 2 未选择
        public int getipway;
        public string ip;
        public string mask;
        public string gatway;
        public string dnsaddr;
        public string dnsaddr2;
        // 0 公有云平台 1 私有云平台 2 未选择
        public int accessplug;
        public string companyid;
        public string plutaddr;
        public ushort port;
        public int ssh;
        public int telnet;
    }

    /// <summary>
    /// 下发给网关的命令字
    /// </summary>
    public enum GatWayConfigType
    {
        CONFIG = 6
    }
}
