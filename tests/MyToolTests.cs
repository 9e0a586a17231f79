/*
 * Checks MyTool's input validation, address arithmetic and packet framing. It then feeds
 * confirmation packets into the three configuration forms' DealData to show that a confirmation is
 * counted only when it is intact and from a selected serial number, and only once. The static
 * selection and success tables are cleared first because every form shares them.
 */
using System;
using System.Linq;
using System.Text;
using Xunit;
using static wConfigTool.Tests.Helpers;

namespace wConfigTool.Tests
{
    public class MyToolTests
    {
        [Fact]
        public void InputChecks()
        {
            Assert.True(MyTool.JudgIPForm("192.168.0.255"));
            // null becomes an empty string and fails the four-part check; "1..2.3" fails on its
            // empty part.
            foreach (string bad in new[] { "192.168.0.256", "192.168.0", "1.2.3.4.5", "a.b.c.d", "1..2.3", "", null })
                Assert.False(MyTool.JudgIPForm(bad));

            Assert.True(MyTool.TestMaskForm("255.255.255.0"));
            Assert.True(MyTool.TestMaskForm("255.255.128.0"));
            foreach (string bad in new[] { "255.0.255.0", "255.255.255.1", "0.0.0.0", "255.255.256.0" })
                Assert.False(MyTool.TestMaskForm(bad));

            Assert.True(MyTool.TestInputIsInt("0"));
            Assert.True(MyTool.TestInputIsInt("65535"));
            // " 1" is refused by the digit-only check even though ushort.TryParse alone would
            // accept the leading space.
            foreach (string bad in new[] { "65536", "-1", "12a", "", " 1" })
                Assert.False(MyTool.TestInputIsInt(bad));
        }

        [Fact]
        public void IpArithmeticCountsUpAcrossOctets()
        {
            uint ip = MyTool.GetIpAddrUint("10.0.0.255");
            Assert.Equal("10.0.1.0", MyTool.IntToIp(ip + 1));
            Assert.True(MyTool.GetIpAddrUint("10.0.1.0") > ip);
        }

        [Fact]
        public void ConfigPacketCarriesSerialAndJsonAndIsRefusedWhenAltered()
        {
            byte[] json = Encoding.UTF8.GetBytes("{\"data\":[{\"2140\":\"平台\"}]}");
            byte[] packet = MyTool.Get_SendConfigData("SN9", json);

            // Head 0xB999 then type 5, both big-endian.
            Assert.Equal(new byte[] { 0xB9, 0x99, 0, 5 }, packet.Take(4));
            Assert.Equal(0, (packet.Length - 16) % 16);
            ushort type;
            byte[] plain = MyTool.Get_RecvData(packet, out type);
            Assert.Equal(5, type);
            Assert.Equal(Encoding.UTF8.GetBytes("SN9").Concat(new byte[1]).Concat(json), plain);

            byte[] badCrc = (byte[])packet.Clone();
            // Byte 9 lies in the CRC field at bytes 8-11.
            badCrc[9] ^= 1;
            Assert.Null(MyTool.Get_RecvData(badCrc, out type));
            byte[] badHead = (byte[])packet.Clone();
            // The head now reads 0xB9B9.
            badHead[1] = 0xB9;
            Assert.Null(MyTool.Get_RecvData(badHead, out type));
            // One byte short, the header's body length exceeds the bytes left.
            Assert.Null(MyTool.Get_RecvData(packet.Take(packet.Length - 1).ToArray(), out type));
        }

        [Theory]
        [InlineData(typeof(SingleConfig))]
        [InlineData(typeof(BatchConfig))]
        [InlineData(typeof(DisplayResult))]
        public void ConfigFormsCountEachSelectedConfirmationOnce(Type formType)
        {
            MyGlobalVar.SelectSerialNumList.Clear();
            MyGlobalVar.SelectSerialNumList.Add("SN1", 1);
            MyGlobalVar.ConfigSuccessList.Clear();
            var form = (System.Windows.Forms.Form)Activator.CreateInstance(formType);
            // Creating the handle lets DealData's posted updates run during Pump.
            IntPtr handle = form.Handle;
            byte[] confirm = MyTool.Get_SendData(6, Encoding.Default.GetBytes("SN1"));
            byte[] badCrc = (byte[])confirm.Clone();
            badCrc[11] ^= 1;
            Call(form, "DealData", null, badCrc);
            Assert.Empty(MyGlobalVar.ConfigSuccessList);
            Call(form, "DealData", null, confirm);
            // A repeated confirmation must not count twice, and SN2 below was never selected.
            Call(form, "DealData", null, confirm);
            Call(form, "DealData", null, MyTool.Get_SendData(6, Encoding.Default.GetBytes("SN2")));
            Pump();
            Assert.Equal(new object[] { "SN1" }, MyGlobalVar.ConfigSuccessList.Keys.Cast<object>());
            Assert.Equal(1, Field<int>(form, "configedNum"));
            form.Dispose();
        }
    }
}
