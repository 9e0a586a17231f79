/*
 * Exercises the gateway configuration tool through its forms and packet helpers. From builds a
 * reply frame the way a device would, and the tests feed such frames straight into DevListForm's
 * private Handle_Recv, then read the private controls back through reflection. Global_Class state
 * is static and outlives each test, so tests reset what they rely on. Pump is called before
 * assertions so the form's queued updates reach its controls.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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

        /// <summary>
        /// Serializes body to UTF-8 JSON, or sends no data when body is null, and frames it with
        /// Tool, the MAC's bytes, the shared password and command code cmd.
        /// </summary>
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
            // The same discovery reply (command 2) arrives twice; the single-row assertion below
            // expects a repeated MAC not to add a second entry.
            Call(form, "Handle_Recv", null, From(info.mac, 2, info));
            byte[] otherPassword = From("02-00-00-00-00-09", 2, new Device_Info { sn = "GW9", mac = "02-00-00-00-00-09" });
            // Flipping one bit at offset 20 spoils an otherwise valid frame, and the single-row
            // assertion expects it to be dropped.
            otherPassword[20] ^= 1;
            Call(form, "Handle_Recv", null, otherPassword);
            Pump();
            ListViewItem row = Assert.Single(Field<ListView>(form, "Con_DevList").Items.Cast<ListViewItem>());
            // Six device fields in display order, then status "1" shown as the platform-connected
            // text.
            Assert.Equal(new[] { "GW1", "192.168.10.2", "255.255.255.0", "02-00-00-00-00-01", "V3", "H1", "已连接平台" },
                row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            form.Close();
        }
    

        [Fact]
        public void ConfigEchoChecksAndPerDeviceResults()
        {
            var list = new DevListForm();
            // Reading Handle creates the window handle without showing the form, which BeginInvoke
            // needs.
            IntPtr handle = list.Handle;
            // Reset to exactly one selected device, because sel_dev_mac is static.
            Global_Class.sel_dev_mac.Clear();
            Global_Class.sel_dev_mac.Add("02-00-00-00-00-01", 0);
            var stored = new Config_Class { getipway = 0, ip = "192.168.10.2", mask = "255.255.255.0", gatway = "192.168.10.1", dnsaddr = "192.168.10.1", accessplug = 1, plutaddr = "192.168.10.100", port = 0, ssh = 1 };
            // Command 4 carries the stored configuration; receiving it is expected to set
            // recv_flag so ConfigForm can load it.
            Call(list, "Handle_Recv", null, From("02-00-00-00-00-01", 4, stored));
            Assert.True(Global_Class.recv_class.recv_flag);

            var form = new ConfigForm();
            form.Show();
            Assert.Equal("192.168.10.2", Field<Water_Text>(form, "Con_IPAddressText").Text);
            // The stored port is 0, yet the form shows 443, and 443 is also what gets sent below.
            Assert.Equal("443", Field<Water_Text>(form, "Con_PortText").Text);
            Assert.True(Field<CheckBox>(form, "Con_SshCheckBox").Checked);
            Field<Water_Text>(form, "Con_GatwayText").Text = "192.168.20.1";
            Assert.Equal(-1, Call(form, "Check_Input"));
            Assert.Equal("输入的默认网关与IP地址不在同一个子网内", Field<ErrorProvider>(form, "Con_ErrorProvider").GetError(Field<Water_Text>(form, "Con_GatwayText")));
            Field<Water_Text>(form, "Con_GatwayText").Text = "192.168.10.254";
            Assert.Equal(0, Call(form, "Check_Input"));
            var sent = JsonConvert.DeserializeObject<Config_Class>(Encoding.UTF8.GetString((byte[])Call(form, "Pkt_Config_Data")));
            Assert.Equal(new object[] { 0, "192.168.10.254", 1, "192.168.10.100", (ushort)443 }, new object[] { sent.getipway, sent.gatway, sent.accessplug, sent.plutaddr, sent.port });
            form.Close();

            // several devices: no static IP item, each answers for itself
            Global_Class.sel_dev_mac.Add("02-00-00-00-00-02", 0);
            Global_Class.sel_dev_mac.Add("02-00-00-00-00-03", 0);
            var batch = new ConfigForm();
            batch.Show();
            Assert.Equal(new object[] { "DHCP" }, Field<ComboBox>(batch, "Con_SelDHCPOrStatic").Items.Cast<object>());
            batch.Close();
            // Command 7 from the first device and command 8 from the second are expected to read
            // as success and failure; the third sends nothing and is reported as timed out.
            Call(list, "Handle_Recv", null, From("02-00-00-00-00-01", 7, null));
            Call(list, "Handle_Recv", null, From("02-00-00-00-00-02", 8, null));
            var result = new ResultForm();
            result.Show();
            Assert.Equal(new[] { "02-00-00-00-00-01 成功", "02-00-00-00-00-02 失败", "02-00-00-00-00-03 超时" },
                Field<ListView>(result, "ShowConfigRes").Items.Cast<ListViewItem>().Select(i => i.Text.Trim() + " " + i.SubItems[1].Text.Trim()).OrderBy(r => r));
            result.Close();
            list.Dispose();
        }

        [Fact]
        public void TheCardIsClosedWhileItsCaptureThreadReads()
        {
            Net_Card_Class.Net_Card_Class_Init();
            // The adapter lists are built before DevListForm so its adapter box holds lo.
            Net_Card_Class.Init_Net_All_Net_Card();
            var form = new DevListForm();
            form.Show();
            // opens lo and starts reading it
            Field<ComboBox>(form, "Con_NetCard").SelectedItem = "lo";
            // Gives the capture thread time to start and block in a read before the close.
            Thread.Sleep(3000);
            // Closing runs on another task with a five-second limit, so a close that waits forever
            // on the reading thread fails the test instead of hanging it.
            Task close = Task.Run(() => Net_Card_Class.Close_Net_Card_Dev("lo"));
            Assert.True(close.Wait(5000));
            // The selected adapter name is global; clearing it keeps later tests off the closed
            // card.
            Global_Class.sel_net_card_name = null;
            form.Close();
        }

        [Fact]
        public void FrameRules()
        {
            byte[] discover = Packet_Class.Get_Packet(Tool, Password);
            // A discovery frame has no device MAC, so its destination bytes are all 0xFF.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }, discover.Take(6));
            Assert.Equal(1, Packet_Class.Pkt_Head(discover, Password));
            Assert.Equal("5A-00-00-00-00-10", Packet_Class.Get_Src_Mac(discover));
            Assert.Equal(-1, Packet_Class.Pkt_Head(discover, Password + "x"));
            byte[] ip = (byte[])discover.Clone();
            // Bytes 12-13 are the Ethernet type field; 0x0800 marks IPv4 traffic, which both the
            // header and data checks reject.
            ip[12] = 0x08; ip[13] = 0x00;
            Assert.Equal(-1, Packet_Class.Pkt_Head(ip, Password));
            Assert.Null(Packet_Class.Pkt_Data(ip, Password));
            byte[] reply = From("02-00-00-00-00-01", 4, new Config_Class());
            Assert.Null(Packet_Class.Pkt_Data(reply.Take(reply.Length - 1).ToArray(), Password));
        }

        [Fact]
        public void AddressAndLengthRules()
        {
            Assert.True(Tool_Class.In_SubNet("192.168.10.254", "192.168.10.2", "255.255.255.0"));
            Assert.False(Tool_Class.In_SubNet("192.168.11.1", "192.168.10.2", "255.255.255.0"));
            Assert.True(Tool_Class.In_SubNet("192.168.11.1", "192.168.10.2", "255.255.254.0"));
            Assert.True(Tool_Class.JudgIPForm("10.0.0.1", true));
            // With true, these non-host addresses are refused; with false the same strings pass.
            foreach (string notHost in new[] { "0.1.2.3", "127.0.0.1", "224.0.0.1", "10.0.0.0", "10.0.0.255" })
            {
                Assert.False(Tool_Class.JudgIPForm(notHost, true));
                Assert.True(Tool_Class.JudgIPForm(notHost, false));
            }
            Assert.False(Tool_Class.TestMaskForm("255.255.0.255"));
            // Each Chinese character counts as two: 2×2 plus 5 ASCII characters gives 9.
            Assert.Equal(9, Tool_Class.Get_Str_Length("中文ab-_ "));
        }
    }
}
