/*
 * Holds the latest configuration reply, which Handle_Recv writes on the capture thread.
 */
namespace gatway_config_tool
{
    public class Recv_Class
    {
        public bool recv_flag=false;//读取配置数据的标记设置
        public byte[] recv_buff;
    }
}
