/*
 * Feeds the inherited adapter-selection form only the interfaces a WlanClient enumerates, and
 * reports form number 2 to the base class.
 */
using System.Collections.Generic;
using System.Linq;
using ManagedWifi;

namespace wConfigTool
{
    /// <summary>
    /// 选择无线网卡界面(WLAN方式) 只列出本机的无线网卡
    /// </summary>
    public class UserSelWlanForm : UserSelApForm
    {
        protected override int FormNum
        {
            get { return 2; }
        }

        private protected override List<AdapterInfo> GetAdapters()
        {
            // A new WlanClient is built on each call, and each of its interfaces is passed on as a
            // NetworkInterface.
            WlanClient client = new WlanClient();
            return GetIpv4Adapters(client.Interfaces.Select(wlan => wlan.NetworkInterface), true);
        }
    }
}
