/*
 * Drives the first wizard screens. The test clicks each screen's Next through reflection, then
 * reads which screen MyGlobalVar.UserChoiceForm names next, along with the values the screen
 * stored for later screens. Because MyGlobalVar is static and shared by all tests, each test sets
 * the fields it depends on before creating a form.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Xunit;
using static wConfigTool.Tests.Helpers;

namespace wConfigTool.Tests
{
    public class ScreenTests
    {
        [Fact]
        public void FirstScreenPicksTheNextScreenAndClearFaultMode()
        {
            // a fresh copy of the program's state starts the loop on screen 1
            AppDomain fresh = AppDomain.CreateDomain("fresh", null, AppDomain.CurrentDomain.SetupInformation);
            // A new AppDomain has its own copy of the statics, so it sees the initial
            // UserChoiceForm of 1 even after other tests changed it here.
            fresh.DoCallBack(() => AppDomain.CurrentDomain.SetData("first", MyGlobalVar.UserChoiceForm));
            Assert.Equal(1, fresh.GetData("first"));
            AppDomain.Unload(fresh);
            // Each pair is the expected UserChoiceForm and SelClearFault after the matching radio:
            // WLAN leads to screen 2, AP to 3, clear-fault to 9 with the flag set.
            int[][] expected = { new[] { 2, 0 }, new[] { 3, 0 }, new[] { 9, 1 } };
            string[] radios = { "SelWlan", "SelAp", "SelClearFault" };
            for (int i = 0; i < radios.Length; i++)
            {
                // Starting from the opposite flag shows that Next writes SelClearFault itself.
                MyGlobalVar.SelClearFault = 1 - expected[i][1];
                var form = new SelectWlanOrAp();
                form.Show();
                // Showing the screen is expected to reset the choice to 0 until Next is pressed.
                Assert.Equal(0, MyGlobalVar.UserChoiceForm);
                Field<RadioButton>(form, radios[i]).Checked = true;
                Click(form, "Next");
                Assert.Equal(expected[i], new[] { MyGlobalVar.UserChoiceForm, MyGlobalVar.SelClearFault });
            }
        }

        [Theory]
        [InlineData(0, 3, 4)]
        [InlineData(1, 9, 10)]
        public void AdapterPickSetsLocalIpAndNextScreen(int clearFault, int thisScreen, int nextScreen)
        {
            MyGlobalVar.SelClearFault = clearFault;
            Form form = 1 == clearFault ? new UserSelClearFault() : new UserSelApForm();
            form.Show();
            // Private fields of a base type are not found through a derived type, so the lookup
            // names UserSelApForm, where the controls are declared.
            ListView view = Field<ListView>(form, "AdapterView", typeof(UserSelApForm));
            ListViewItem lo = view.Items.Cast<ListViewItem>().Single(item => "lo" == item.Text);
            Assert.Equal("127.0.0.1", lo.SubItems[1].Text);
            lo.Selected = true;
            Click(form, "Next", typeof(UserSelApForm));
            Assert.Equal("127.0.0.1", MyGlobalVar.LocalIp);
            // Clear-fault mode records screen 9 and moves to 10; normal mode records 3 and moves
            // to 4.
            Assert.Equal(thisScreen, MyGlobalVar.LastUserChoiceForm);
            Assert.Equal(nextScreen, MyGlobalVar.UserChoiceForm);
        }

        [Fact]
        public void ScanReplyIsShownAsOneRowAndNextFillsTheSelection()
        {
            MyGlobalVar.LocalIp = "127.0.0.1";
            MyGlobalVar.SelClearFault = 0;
            // A stale success entry checks that Next clears earlier results.
            MyGlobalVar.ConfigSuccessList["old"] = 1;
            var form = new OutDeviceList();
            form.Show();
            DevInfo info = new DevInfo { SerialNum = "SN001", DevName = "温控器", DevType = "T1", SoftVersion = "V1.0", HardVersion = "H2", Ip = MyTool.GetIpAddrUint("192.168.1.20") };
            byte[] reply = MyTool.Get_SendData(2, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(info)));
            Call(form, "DealData", null, reply);
            // The same reply twice must still give a single row.
            Call(form, "DealData", null, reply);
            // a reply of another type, and one whose body was altered, list nothing
            Call(form, "DealData", null, MyTool.Get_SendData(6, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new DevInfo { SerialNum = "SN002" }))));
            byte[] altered = (byte[])reply.Clone();
            altered[20] ^= 1;
            Call(form, "DealData", null, altered);
            Pump();

            ListView view = Field<ListView>(form, "DevListView");
            ListViewItem row = Assert.Single(view.Items.Cast<ListViewItem>());
            Assert.Equal(new[] { "SN001", "温控器", "T1", "192.168.1.20", "V1.0", "H2" }, row.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
            Assert.True(MyGlobalVar.SerialNumToInfo.Contains("SN001"));

            row.Checked = true;
            Click(form, "Next");
            // Checking one device and pressing Next leads to screen 6, with that device as both
            // the single serial number and the only selected one.
            Assert.Equal(6, MyGlobalVar.UserChoiceForm);
            Assert.Equal("SN001", MyGlobalVar.SingleSerialNum);
            Assert.Equal(new object[] { "SN001" }, MyGlobalVar.SelectSerialNumList.Keys.Cast<object>());
            Assert.Empty(MyGlobalVar.ConfigSuccessList);
        }
    }
}
