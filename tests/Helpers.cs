using System;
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
