using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;
using static wConfigTool.Tests.Helpers;

namespace wConfigTool.Tests
{
    public class DeviceJobTests
    {
        const string Tpl100 = @"{""tpl"":[
{""type"":""input"",""label"":""无线名称"",""index"":""1010"",""valid"":{""vtype"":""string""}},
{""type"":""input"",""label"":""起始IP"",""index"":""2010"",""valid"":{""vtype"":""ip"",""minLen"":""7""}},
{""type"":""radio_group"",""label"":""接入平台"",""index"":""2100"",""options"":[{""label"":""公有"",""key"":""0""},{""label"":""私有"",""key"":""1"",""child"":[
 {""type"":""input"",""label"":""平台地址"",""index"":""2140"",""valid"":{""vtype"":""string""}}]}]},
{""type"":""input"",""label"":""T100专有"",""index"":""4000"",""valid"":{""vtype"":""int""}}]}";
        const string Tpl200 = @"{""tpl"":[
{""type"":""input"",""label"":""无线名称"",""index"":""1010"",""valid"":{""vtype"":""string""}},
{""type"":""input"",""label"":""起始IP"",""index"":""2010"",""valid"":{""vtype"":""ip""}},
{""type"":""radio_group"",""label"":""接入平台"",""index"":""2100"",""options"":[{""label"":""公有"",""key"":""0""}]}]}";

        static void Devices(params string[] serialModel)
        {
            MyGlobalVar.LocalIp = "127.0.0.1";
            MyGlobalVar.SerialNumToInfo.Clear();
            MyGlobalVar.SelectSerialNumList.Clear();
            MyGlobalVar.ConfigSuccessList.Clear();
            MyTool.ClearDir(MyGlobalVar.DIRNAME);
            foreach (string sm in serialModel)
            {
                string[] f = sm.Split(':');
                MyGlobalVar.SerialNumToInfo[f[0]] = new DevInfo { SerialNum = f[0], DevType = f[1], SoftVersion = "V1" };
                MyGlobalVar.SelectSerialNumList[f[0]] = 1;
            }
            MyGlobalVar.SingleSerialNum = serialModel[0].Split(':')[0];
        }

        static void Template(string model, string json)
        {
            MyTool.WriteFile(MyGlobalVar.DIRPATH + model + "V1b999.txt", Encoding.UTF8.GetBytes(json));
        }

        [Fact]
        public void SingleConfigRefusesABadIpThenSendsTheModelTemplatesSettings()
        {
            Devices("SN1:T100");
            Template("T100", Tpl100);
            using (UdpClient device = Device())
            {
                var form = new SingleConfig();
                form.Show();
                Assert.NotNull(Find<TextBox>(form, "4000"));
                Find<TextBox>(form, "1010").Text = "wifi";
                Find<TextBox>(form, "2010").Text = "192.168.1.256";
                Find<ComboBox>(form, "2100").SelectedIndex = 1;
                Find<TextBox>(form, "2140").Text = "plat.example.test";
                Find<TextBox>(form, "4000").Text = "7";
                Click(form, "Next");
                ushort type;
                Assert.Null(Receive(device, out type));
                // long enough for its minLen, and still marked for its format
                Assert.NotEqual("", Field<ErrorProvider>(form, "MyError").GetError(Find<TextBox>(form, "2010")));

                Find<TextBox>(form, "2010").Text = "192.168.1.5";
                Click(form, "Next");
                string plain = Receive(device, out type);
                Assert.Equal(5, type);
                Assert.StartsWith("SN1\0", plain);
                JObject data = new JObject(JObject.Parse(plain.Substring(4))["data"].Children<JObject>().SelectMany(o => o.Properties()));
                Assert.Equal("192.168.1.5", (string)data["2010"]);
                Assert.Equal(1, (int)data["2100"]);
                Assert.Equal(7, (int)data["4000"]);
                Assert.False(MyGlobalVar.isPublicPlat);
                Assert.Equal("plat.example.test", MyGlobalVar.platAddress);
                Click(form, "ComeBack");
            }
        }

        [Fact]
        public void BatchConfigShowsOnlySharedSettingsAndGivesEachDeviceItsOwnIp()
        {
            Devices("SN1:T100", "SN2:T100", "SN3:T200");
            Template("T100", Tpl100);
            Template("T200", Tpl200);
            using (UdpClient device = Device())
            {
                var form = new BatchConfig();
                form.Show();
                Assert.Null(Find<TextBox>(form, "4000"));
                Assert.Equal(new object[] { "公有" }, Find<ComboBox>(form, "2100").Items.Cast<object>());
                Find<TextBox>(form, "1010").Text = "wifi";
                Find<ComboBox>(form, "2100").SelectedIndex = 0;
                Find<TextBox>(form, "2010").Text = "10.0.0.10";
                Find<TextBox>(form, "2010Finally").Text = "10.0.0.11";
                Click(form, "Next");
                ushort type;
                Assert.Null(Receive(device, out type));

                Find<TextBox>(form, "2010Finally").Text = "10.0.0.12";
                Click(form, "Next");
                var ips = new Hashtable();
                for (int i = 0; i < 3; i++)
                {
                    string plain = Receive(device, out type);
                    string serial = plain.Substring(0, plain.IndexOf('\0'));
                    ips[serial] = (string)JObject.Parse(plain.Substring(serial.Length + 1))["data"].Children<JObject>().SelectMany(o => o.Properties()).Single(p => "2010" == p.Name).Value;
                }
                Assert.Equal(new[] { "10.0.0.10", "10.0.0.11", "10.0.0.12" }, ips.Values.Cast<string>().OrderBy(ip => ip));
                Assert.True(File.Exists(MyGlobalVar.DIRPATH + "SN3jsondata.txt"));
                Call(form, "CloseThread");
                form.Dispose();
            }
        }

        [Fact]
        public void BatchSendsEachDeviceOnceWithTheSettingsOfTheClickAndMayBeLeftDuringThePause()
        {
            Devices("SN1:T100", "SN2:T100");
            Template("T100", Tpl100);
            using (UdpClient device = Device())
            {
                var form = new BatchConfig();
                form.Show();
                Find<TextBox>(form, "1010").Text = "wifi";
                Find<ComboBox>(form, "2100").SelectedIndex = 0;
                Find<TextBox>(form, "4000").Text = "7";
                Find<TextBox>(form, "2010").Text = "10.0.0.10";
                Find<TextBox>(form, "2010Finally").Text = "10.0.0.20";
                Click(form, "Next");
                Click(form, "Next");
                Find<TextBox>(form, "1010").Text = "edited while sending";
                ushort type;
                for (int i = 0; i < 2; i++)
                    Assert.Contains("{\"1010\":\"wifi\"}", Receive(device, out type));
                Assert.Null(Receive(device, out type));
                // back while the sender waits for late confirmations: its thread must not fail
                Exception lost = null;
                UnhandledExceptionEventHandler watch = (s, e) => lost = (Exception)e.ExceptionObject;
                AppDomain.CurrentDomain.UnhandledException += watch;
                Click(form, "ComeBack");
                Pump(1500);
                AppDomain.CurrentDomain.UnhandledException -= watch;
                Assert.Null(lost);
                Assert.Equal(4, MyGlobalVar.UserChoiceForm);
            }
        }

        [Theory]
        [InlineData(0, 4)]
        [InlineData(1, 10)]
        public void ClearFaultModeShowsTheFaultFieldsAndGoesBackToItsOwnList(int clearFault, int back)
        {
            Devices("SN1:T100");
            MyGlobalVar.SelClearFault = clearFault;
            var form = new BatchConfig();
            form.Show();
            Assert.Equal(1 == clearFault, null != Find<TextBox>(form, "2120"));
            Assert.NotNull(Find<ComboBox>(form, "2000"));
            Click(form, "ComeBack");
            Assert.Equal(back, MyGlobalVar.UserChoiceForm);
            MyGlobalVar.SelClearFault = 0;
        }

        [Fact]
        public void ResultsCountTimeoutsRetryOnlyTheSilentDeviceAndRescanClearsTheCache()
        {
            Devices("SN1:T100", "SN2:T100");
            MyGlobalVar.ConfigSuccessList["SN1"] = 1;
            MyTool.WriteFile(MyGlobalVar.DIRPATH + "SN1jsondata.txt", Encoding.UTF8.GetBytes("{\"data\":[]}"));
            MyTool.WriteFile(MyGlobalVar.DIRPATH + "SN2jsondata.txt", Encoding.UTF8.GetBytes("{\"data\":[{\"1010\":\"w\"}]}"));
            using (UdpClient device = Device())
            {
                var form = new DisplayResult();
                form.Show();
                Label summary = Field<Label>(form, "SummaryInfo");
                Assert.Equal("共配置设备2，成功1，超时1", summary.Text);
                var detail = new ShowDetail();
                detail.Show();
                Assert.Equal(new[] { "SN1 成功", "SN2 超时" }, Field<ListView>(detail, "ShowConfigRes").Items.Cast<ListViewItem>()
                    .Select(item => item.Text.Trim() + " " + item.SubItems[1].Text.Trim()).OrderBy(row => row));
                detail.Close();

                Click(form, "TryAgain");
                ushort type;
                Assert.Equal("SN2\0{\"data\":[{\"1010\":\"w\"}]}", Receive(device, out type));
                Call(form, "DealData", null, MyTool.Get_SendData(6, Encoding.Default.GetBytes("SN2")));
                Pump(2600);
                Assert.Equal("共配置设备2，成功2，超时0", summary.Text);
                Assert.False(File.Exists(MyGlobalVar.DIRPATH + "SN1jsondata.txt"));

                Click(form, "ReScan");
                Assert.Equal(4, MyGlobalVar.UserChoiceForm);
                Assert.Empty(Directory.GetFiles(MyGlobalVar.DIRNAME));

                // no adapter holds this address: retry says so, closes and resends nothing
                MyTool.WriteFile(MyGlobalVar.DIRPATH + "SN2jsondata.txt", Encoding.UTF8.GetBytes("{\"data\":[]}"));
                MyGlobalVar.ConfigSuccessList.Remove("SN2");
                MyGlobalVar.LocalIp = "127.0.0.9";
                MyGlobalVar.LastUserChoiceForm = 3;
                var offline = new DisplayResult();
                offline.Show();
                Assert.Equal(new[] { "您的网络开小差了，请检查网络情况" }, Dismissed(() => Click(offline, "TryAgain")));
                Assert.True(offline.IsDisposed);
                Assert.Equal(3, MyGlobalVar.UserChoiceForm);
                Assert.Null(Receive(device, out type));
            }
        }

        [Fact]
        public void BatchPrivatePlatformStaysPrivateBesideADhcpChoice()
        {
            Devices("SN1:T100", "SN2:T100");
            var form = new BatchConfig();
            form.Show();
            Find<ComboBox>(form, "2000").SelectedIndex = 0;
            Find<ComboBox>(form, "2100").SelectedIndex = 1;
            Find<TextBox>(form, "2140").Text = "plat.example.test";
            Call(form, "Pack_Json", null, 0u);
            Assert.False(MyGlobalVar.isPublicPlat);
            Find<ComboBox>(form, "2100").SelectedIndex = 0;
            Call(form, "Pack_Json", null, 1u);
            Assert.True(MyGlobalVar.isPublicPlat);
            Click(form, "ComeBack");
        }

        [Fact]
        public void ACheckGroupUnderAnOptionIsHiddenUntilItsOptionIsChosen()
        {
            Devices("SN1:T100", "SN2:T100");
            Template("T100", @"{""tpl"":[{""type"":""select"",""label"":""上报方式"",""index"":""2000"",""options"":[{""label"":""不上报"",""key"":""0""},
{""label"":""定时上报"",""key"":""1"",""child"":[{""type"":""check_group"",""label"":""上报内容"",""index"":""2050"",""child"":[{""label"":""电压"",""index"":""2051""}]}]}]}]}");
            foreach (Form form in new Form[] { new SingleConfig(), new BatchConfig() })
            {
                Assert.Empty(Dismissed(form.Show));
                CheckBox member = Find<CheckBox>(form, "2051");
                Assert.False(member.Enabled);
                Find<ComboBox>(form, "2000").SelectedIndex = 1;
                Assert.True(member.Enabled);
                Click(form, "ComeBack");
            }
        }

        [Fact]
        public void ASavedUntickedCheckFormKeepsItsFieldsOut()
        {
            Devices("SN1:T100");
            MyTool.WriteFile(MyGlobalVar.DIRPATH + "SN1b999.txt", Encoding.UTF8.GetBytes("{\"data\":[{\"3000\":false},{\"3010\":\"30\"}]}"));
            var form = new SingleConfig();
            form.Show();
            Assert.False(Find<CheckBox>(form, "3000").Checked);
            Assert.False(Find<TextBox>(form, "3010").Enabled);
            Find<ComboBox>(form, "2000").SelectedIndex = 0;
            Find<ComboBox>(form, "2100").SelectedIndex = 0;
            Assert.DoesNotContain("3010", (string)Call(form, "Pack_Json"));
            Click(form, "ComeBack");
        }

        [Fact]
        public void PackJsonLeavesDisabledAndEmptyControlsOut()
        {
            Devices("SN1:T100");
            var form = new SingleConfig();
            form.Show();
            Find<TextBox>(form, "1010").Text = "wifi";
            Find<TextBox>(form, "2010").Text = "192.168.1.9";
            Find<ComboBox>(form, "2000").SelectedIndex = 0;
            Find<ComboBox>(form, "2100").SelectedIndex = 0;
            Find<CheckBox>(form, "3000").Checked = false;
            JObject packed = JObject.Parse((string)Call(form, "Pack_Json"));
            Assert.Equal(new[] { "1010", "2000", "2100" }, packed["data"].Children<JObject>().SelectMany(o => o.Properties()).Select(p => p.Name).OrderBy(n => n));
            Click(form, "ComeBack");
        }
    }
}
