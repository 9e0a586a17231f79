using System.Collections;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using gatway_config_tool;
using Newtonsoft.Json;
using Xunit;
using static wConfigTool.Tests.Helpers;

namespace wConfigTool.Tests
{
    public class GatewayTests
    {
        static readonly byte[] Tool = { 0x5A, 0, 0, 0, 0, 0x10 };
        static readonly string Password = Global_Class.gatway_config_password;

        static byte[] From(string mac, byte cmd, object body)
        {
            byte[] data = null == body ? new byte[0] : Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            return Packet_Class.Get_Packet(Tool, Tool_Class.MACToBytes(mac), data, Password, cmd);
        }

        [Fact]
        public void DiscoveryRepliesAreListedOnceWithStatusText()
        {
            var form = new DevListForm();
            form.Show();
            var info = new Device_Info { sn = "GW1", ip = "192.168.10.2", mask = "255.255.255.0", mac = "02-00-00-00-00-01", softver = "V3", hwver = "H1", status = "1" };
            Call(form, "Handle_Recv", null, From(info.mac, 2, info));
            Call(form, "Handle_Recv", null, From(info.mac, 2, info));
            Pump();
            ListViewItem row = Assert.Single(Field<ListView>(form, "Con_DevList").Items.Cast<ListViewItem>());
            Assert.Equal(new[] { "GW1", "192.168.10.2", "255.255.255.0", "02-00-00-00-00-01", "V3", "H1", "已连接平台" },
                row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            form.Close();
        }
    }
}
