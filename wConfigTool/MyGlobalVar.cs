/*
 * Holds the static state that the wizard screens pass to each other: which screen comes next, the
 * chosen adapter address and mode, the platform choice, and the tables of scanned, selected and
 * confirmed devices keyed by serial number.
 */
using System.Collections;
using System.IO;

namespace wConfigTool
{
    /// <summary>
    /// 全局变量 各个界面之间传递的数据
    /// </summary>
    static class MyGlobalVar
    {
        // 是否记录日志 启动参数为OPEN时打开
        public static bool openLog = false;
        // 下一个要显示的界面 从第一个界面开始
        public static int UserChoiceForm = 1;
        // 选择网卡的界面编号 结果界面和设备列表界面的上一步返回这里
        public static int LastUserChoiceForm = 1;
        // 用户选中的设备序列号
        public static Hashtable SelectSerialNumList = new Hashtable();
        // 已经收到配置成功回复的设备序列号
        public static Hashtable ConfigSuccessList = new Hashtable();
        // 扫描到的设备 序列号对应DevInfo
        public static Hashtable SerialNumToInfo = new Hashtable();
        // 单独配置的设备序列号
        public static string SingleSerialNum = "";
        // 缓存文件夹 存放设备模板和配置数据 程序退出时清空
        public static string DIRNAME = "DevJsonData";
        /// <summary>
        /// Built once from DIRNAME when the class initializes; changing DIRNAME later does not
        /// update it.
        /// </summary>
        public static string DIRPATH = DIRNAME + Path.DirectorySeparatorChar;
        // 选择的网卡的IP地址
        public static string LocalIp = "";
        // 报文加密的密钥和向量,修改需要重新编译生成exe
        public static byte[] MyKey = System.Text.Encoding.ASCII.GetBytes("<WCONFIG_AESKEY>");
        /// <summary>
        /// Packing and unpacking both use this pair, so a packet only unpacks with the same key and
        /// IV it was built with.
        /// </summary>
        public static byte[] MyIv = System.Text.Encoding.ASCII.GetBytes("<WCONFIG_AES_IV>");
        // 是否使用公有云平台 私有平台时platAddress为平台地址
        public static bool isPublicPlat = true;
        public static string platAddress = "";
        // 1 清除故障模式 0 普通配置
        public static int SelClearFault = 0;
    }
}
