/*
 * Starts the application and shows one form at a time, chosen by MyGlobalVar.UserChoiceForm. It
 * refuses to start if another process with the same name is running, and it turns on logging when
 * the first argument is OPEN. Each form runs its own message loop until it closes. The loop then
 * reads UserChoiceForm again, so the next screen depends on the value the closing form left there.
 * Any value without a case ends the loop, and shared buffers are cleared before the thread exits.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace wConfigTool
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool quit = false;

            // The count includes this process, so more than one means another copy is already
            // open; matching is by process name only.
            if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                MessageBox.Show("您已经打开了一个应用程序");
                return;
            }
            if (args.Length > 0)
            {
                // The comparison is exact and case-sensitive, so "open" does not enable logging.
                if ("OPEN" == args[0])
                {
                    MyGlobalVar.openLog = true;
                }
            }
            for (; ; )
            {
                // Value 5 has no case, so like any unknown value it falls to default and quits.
                switch (MyGlobalVar.UserChoiceForm)
                {
                    case 1:
                        {
                            Application.Run(new SelectWlanOrAp());
                            break;
                        }
                    case 2:
                        {
                            Application.Run(new UserSelWlanForm());
                            break;
                        }
                    case 3:
                        {
                            Application.Run(new UserSelApForm());
                            break;
                        }
                    case 4:
                        {
                            Application.Run(new OutDeviceList());
                            break;
                        }
                    case 6:
                        {
                            Application.Run(new SingleConfig());
                            break;
                        }
                    case 7:
                        {
                            Application.Run(new BatchConfig());
                            break;
                        }
                    case 8:
                        {
                            Application.Run(new DisplayResult());
                            break;
                        }
                    case 9:
                        {
                            Application.Run(new UserSelClearFault());
                            break;
                        }
                    case 10:
                        {
                            Application.Run(new ClearFaultForm());
                            break;
                        }
                    default:
                        {
                            quit = true;
                            break;
                        }
                }
                if (true == quit)
                {
                    break;
                }
                // Forces a collection between forms, so the closed form's memory is reclaimed
                // before the next one is built.
                GC.Collect();
            }
            MyTool.CloseWinConfigClearBuff();
            Application.ExitThread();
        }
    }
}
