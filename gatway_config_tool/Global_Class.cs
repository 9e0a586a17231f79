/*
 * Static state shared by the forms and the capture thread: the chosen card, the devices found
 * keyed by MAC, the MACs picked for an action with their results, the password that frames carry,
 * and the received configuration reply.
 */
using System.Collections;

namespace gatway_config_tool
{
    unsafe class Global_Class
    {
        // 用户选择的窗口
        public static int user_choice_form = 0;
        // 要操作的设备
        public static Hashtable sel_dev_mac = new Hashtable();
        /// <summary>
        /// Lock for sel_dev_mac, taken by DevListForm's handlers on the UI thread and by
        /// Set_Config_Status on the capture thread.
        /// </summary>
        public static object sel_dev_list_lock = new object();
        // 发现的设备信息
        public static Hashtable mac_to_dev_info = new Hashtable();
        // 指定的网卡
        public static string sel_net_card_name = null;
        // 指定待配置的设备MAC(方便单个设备进行配置)
        public static string sel_config_mac = null;

        // 获取配置文件的标志
        public static Hashtable mark_to_config = new Hashtable();

        // 接收设备返回的配置数据
        public static Recv_Class recv_class = new Recv_Class();
        // 用户填写的配置数据(Config_Class的JSON) 发给所有选中的设备
        public static byte[] config_buff;

        // 网关配置密码,修改密码需要重新编译生成exe
        public static string gatway_config_password = "<GATEWAY_CONFIG_PASSWORD>";
        // 读取配置文件等待时间,时间过短、网络状况不好会引发配置文件无法获取问题
        public static int wait_time = 5000;
        public static byte[] G_Open_Mac;
    }
}
