using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace wConfigTool.Tests
{
    /// <summary>
    /// Reaches the forms' private designer fields and handlers, as a user's clicks would.
    /// </summary>
    static class Helpers
    {
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        public static T Field<T>(object o, string name, Type type = null)
        {
            return (T)(type ?? o.GetType()).GetField(name, Any).GetValue(o);
        }

        public static object Call(object o, string name, Type type = null, params object[] args)
        {
            return (type ?? o.GetType()).GetMethod(name, Any).Invoke(o, args);
        }

        public static void Click(Form form, string button, Type type = null)
        {
            Field<Button>(form, button, type).PerformClick();
            Application.DoEvents();
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            Control[] found = form.Controls.Find(name, true);
            return 0 == found.Length ? null : (T)found[0];
        }

        /// <summary>
        /// Plays the devices' port on loopback, to catch what the tool sends.
        /// </summary>
        public static UdpClient Device()
        {
            return new UdpClient(new IPEndPoint(IPAddress.Loopback, 22001)) { Client = { ReceiveTimeout = 1500 } };
        }

        /// <summary>
        /// The plain data of the next packet the tool sent, with its type; null when none came.
        /// </summary>
        public static string Receive(UdpClient device, out ushort type)
        {
            type = 0;
            IPEndPoint from = null;
            try
            {
                return Encoding.UTF8.GetString(MyTool.Get_RecvData(device.Receive(ref from), out type));
            }
            catch (SocketException)
            {
                return null;
            }
        }

        /// <summary>
        /// Runs the action and closes each message box that it shows, as a user's OK would; gives
        /// their texts.
        /// </summary>
        public static List<string> Dismissed(Action action)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => "MessageBoxForm" == f.GetType().Name).ToList())
                    {
                        texts.Add(Field<string>(box, "msgbox_text"));
                        box.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        /// <summary>
        /// Lets the form's BeginInvoke calls run.
        /// </summary>
        public static void Pump(int ms = 300)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); System.Threading.Thread.Sleep(10); }
        }
    }
}
