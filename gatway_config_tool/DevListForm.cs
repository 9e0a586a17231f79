/*
 * Lets the user pick a capture card, finds devices on that card's network with raw frames, and
 * lists them for reset, restart or configuration. Picking a card opens it through Net_Card_Class,
 * starts Cap_Packet on a background thread and sends a discovery frame. Replies are decoded in
 * Handle_Recv on that thread and handed to the UI thread with BeginInvoke. Button and double-click
 * handlers copy the chosen MACs into Global_Class.sel_dev_mac and send command frames built from
 * mac_to_dev_info. The two threads share sel_dev_mac under sel_dev_list_lock and mac_to_dev_info
 * under list_lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SharpPcap;
using SharpPcap.LibPcap;
using System.Text;

namespace gatway_config_tool
{
    public class DevListForm : Form
    {
   
        /// <summary>
        /// These must equal the Name values given to the three buttons in InitializeComponent,
        /// because Con_But_Click picks its action by the sender's Name. A renamed button would do
        /// nothing.
        /// </summary>
        const string RESET_MODEM = "Con_ResetBut";
        const string RESTART_MODEM = "Con_RestartBut";
        const string CONFIG_MODEM = "Con_ConfigBut";
        /// <summary>
        /// SubItems[0] is the serial number shown as the item's Text, and Show_Dev_Info then adds
        /// IP, mask and MAC in that order. Index 3 therefore holds the MAC text that keys
        /// mac_to_dev_info.
        /// </summary>
        const int MAC_INDEX = 3;

        /// <summary>
        /// Static, so every instance of the form shares it. It guards writes to
        /// Global_Class.mac_to_dev_info from Refres_Fun on the UI thread and from
        /// Handle_Re_Discover_Data on the capture thread.
        /// </summary>
        private static readonly object list_lock = new object();
        Net_Card_Class net_card = new Net_Card_Class();
        /// <summary>
        /// Last pointer position seen by Con_DevList_MouseMove; the tooltip is shown again only
        /// after this position changes.
        /// </summary>
        int mouse_last_x = 0;
        int mouse_last_y = 0;
        /// <summary>
        /// Maps a device status code to display text; InitStatusList fills it and Show_Dev_Info
        /// reads it.
        /// </summary>
        Hashtable status_show_list = new Hashtable();
        /// <summary>
        /// Signature of Show_Dev_Info, used to queue that method onto the UI thread with
        /// BeginInvoke.
        /// </summary>
        public delegate void Invoke_Type(object o);

        private System.Windows.Forms.Label SelInterfaceTip;
        private System.Windows.Forms.Button Con_RefreshBut;
        private System.Windows.Forms.ComboBox Con_NetCard;
        private System.Windows.Forms.ListView Con_DevList;
        private System.Windows.Forms.Label label1;
        private ToolTip Con_ToolTip;
        private Button Con_ResetBut;
        private Button Con_RestartBut;
        private Button Con_ConfigBut;
        private Button Con_ReturnBut;

        #region
        public DevListForm()
        {
            // InitializeComponent attaches DevListForm_Load, where the list, the card box and the
            // button handlers are set up.
            InitializeComponent();
        }
        #endregion

        // 载入配置界面对话框
        private void DevListForm_Load(object sender, EventArgs e)
        {
            // 设置窗体的初始位置
            Location = new Point(100, 100);
            // 返回按钮初始化需要设置为没有被按下
            Global_Class.user_choice_form = 0;
            // 初始化状态显示
            InitStatusList();
            // 初始化设备列表信息
            InitDeviceList();
            // 初始化发现的网卡
            Init_Net_Card();


            // 设置扫描按钮的回调函数
            Con_RefreshBut.Click += new EventHandler(Con_RefreshBut_Click);

            // 设置重置按钮的回调函数
            Con_ResetBut.Click += new EventHandler(Con_But_Click);
            // 设置重启按钮的回调函数
            Con_RestartBut.Click += new EventHandler(Con_But_Click);
            // 设置配置按钮的回调函数
            Con_ConfigBut.Click += new EventHandler(Con_But_Click);

            // 设置返回按钮的回调函数
            Con_ReturnBut.Click += new EventHandler(Con_ReturnBut_Click);
        }

        /// <summary>
        /// Each line of Status_Show.txt is "code=text"; a line without '=', a blank one included, is
        /// skipped. Only the first entry for a duplicate code is kept.
        /// </summary>
        private void InitStatusList()
        {
            // A missing or unreadable file is ignored. Entries read before the failure stay in the
            // map, and Show_Dev_Info shows any code without an entry exactly as it arrived.
            try
            {
                // 放在和执行文件相同的文件目录下
                byte[] buff_in_file = File.ReadAllBytes("Status_Show.txt");
                string str = System.Text.Encoding.UTF8.GetString(buff_in_file);
                List<string> paragraph = new List<string>(str.Split('\n'));
                for (int i = 0; i < paragraph.Count; i++)
                {
                    // 第二个的值是要显示的值
                    string show_info = paragraph[i];
                    // Only the text between the first and second '=' is kept, so the line "1=ok=x"
                    // maps "1" to "ok".
                    string[] temp = show_info.Split('=');
                    if (temp.Length < 2) continue;
                    if (!status_show_list.Contains(temp[0]))
                    {
                        status_show_list.Add(temp[0], temp[1]);
                    }
                }
            }
            catch
            {
                // 读取发生异常
            }
        }

        /// <summary>
        /// 通过以下方法来设置ListView的样式
        /// </summary>
        private void InitDeviceList()
        {
            //设置表项的显示类型
            Con_DevList.View = View.Details;
            //设置整行选中，不显示网格线
            Con_DevList.FullRowSelect = true;
            Con_DevList.GridLines = false;
            //设置列表是否可被选中
            Con_DevList.CheckBoxes = true; 
            //表头
            string[] ColumnHead = {
                                  "  设备序列号 ",
                                  "  IP地址 ",
                                  "  子网掩码 ",
                                  "  MAC地址  ",
                                  "  软件版本  ",
                                  "  硬件版本  ",
                                  " 状态 "
                              };
            //添加表头
            for (int i = 0; i < 7; i++)
                AddHeader(ColumnHead[i]);
            //设置各列的宽度按表头自动调整
            for (int i = 0; i < 7; i++)
                Con_DevList.Columns[i].Width = -2;
            // The columns were just sized to their header text (width -2). Show_Dev_Info later
            // widens them to fit their contents but never makes them narrower. Double-clicking a
            // row opens configuration for that device.
            Con_DevList.MouseDoubleClick += Con_DevList_MouseDoubleClick;
            Con_DevList.MouseMove += Con_DevList_MouseMove;
        }


        #region

        // 加载所有系统的网卡设备
        private void Init_Net_Card()
        {
            // Only cards that Net_Card_Class_Init recorded with a MAC appear, and they appear in
            // Hashtable order, which is not sorted. Each name is a friendly name, and both of
            // Net_Card_Class's maps are keyed by it.
            foreach( DictionaryEntry kv in Net_Card_Class.name_to_mac_info)
            {
                // 网卡的名字
                string key = (string)kv.Key;
                Con_NetCard.Items.Add(key);
            }
            // 添加网卡选择对应的动作
            Con_NetCard.SelectedIndexChanged += Con_NetCard_SelectedIndexChanged;
        }
        #endregion

        #region
        private void AddHeader(string Text)
        {
            //创建列标题对象
            ColumnHeader header = new ColumnHeader();
            //设置列标题文本
            header.Text = Text;
            Con_DevList.Columns.Add(header);
        }
        #endregion 

        #region

        // 重置功能
        private void Reset_Function()
        {    
            // Command 16 is sent to every MAC in sel_dev_mac. Like Restart_Function, this loop
            // takes sel_dev_list_lock, so Set_Config_Status on the capture thread cannot change
            // sel_dev_mac while it is enumerated.
            DialogResult dr = MessageBox.Show("是否重置所选择的设备", "提示", MessageBoxButtons.YesNo);
            // On No nothing is sent, and sel_dev_mac keeps the selection that Con_But_Click
            // stored.
            if (dr == DialogResult.Yes)
            {
                Monitor.Enter(Global_Class.sel_dev_list_lock);
                try
                {
                    // 重置动作需要给所选择的设备发送命令
                    foreach ( DictionaryEntry kv in Global_Class.sel_dev_mac)
                    {
                        string key = (string)kv.Key;
                        Device_Info di = (Device_Info )Global_Class.mac_to_dev_info[key];
                        // The arguments are the device's stored MAC bytes, the selected card's
                        // MAC, the password as UTF-8 bytes and as text, and the command code. The
                        // code is 16 here, 9 in Restart_Function and 3 in Config_Function.
                        byte [] packet = Packet_Class.Get_Packet(di.mac_bytes, Net_Card_Class.Get_Net_Card_Mac(Global_Class.sel_net_card_name), Encoding.UTF8.GetBytes(Global_Class.gatway_config_password), Global_Class.gatway_config_password, 16);
                        // Send swallows every exception, so a send that fails for one device does
                        // not stop the loop and is not reported.
                        Net_Card_Class.Send(Global_Class.sel_net_card_name, packet);
                    }
                }
                finally
                {
                    Monitor.Exit(Global_Class.sel_dev_list_lock);
                }
            }
        }
        #endregion

        #region
        // 重启功能
        private void Restart_Function()
        {
            
            DialogResult dr = MessageBox.Show("是否重启所选择的设备", "提示", MessageBoxButtons.YesNo);
            if (dr == DialogResult.Yes)
            {
                // The lock is held so that Set_Config_Status on the capture thread cannot change
                // sel_dev_mac while this loop enumerates it, and released in finally, so that an
                // exception in the loop cannot leave that thread waiting for it.
                Monitor.Enter(Global_Class.sel_dev_list_lock);
                try
                {
                    // 重启动作需要给所选择的设备发送命令
                    foreach (DictionaryEntry kv in Global_Class.sel_dev_mac)
                    {
                        string key = (string)kv.Key;
                        Device_Info di = (Device_Info)Global_Class.mac_to_dev_info[key];
                        // Same frame as in Reset_Function except for command code 9.
                        byte[] packet = Packet_Class.Get_Packet(di.mac_bytes, Net_Card_Class.Get_Net_Card_Mac(Global_Class.sel_net_card_name), Encoding.UTF8.GetBytes(Global_Class.gatway_config_password), Global_Class.gatway_config_password, 9);
                        Net_Card_Class.Send(Global_Class.sel_net_card_name, packet);
                    }
                }
                finally
                {
                    Monitor.Exit(Global_Class.sel_dev_list_lock);
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// Used when two or more devices are ticked. Nothing is sent and nothing waits; the dialog
        /// opens at once.
        /// </summary>
        private void Config_Function()
        {
            Show_Config_Windows();
        }
        #endregion

        #region // 响应只能配置一个设备的动作
        private void Config_Function( string mac)
        {
            Device_Info di = (Device_Info)Global_Class.mac_to_dev_info[mac];
            byte[] pass_b = System.Text.Encoding.UTF8.GetBytes(Global_Class.gatway_config_password);
            // 根据消息头部生成数据包数据
            byte[] packet =
                Packet_Class.Get_Packet(di.mac_bytes, Net_Card_Class.Get_Net_Card_Mac(Global_Class.sel_net_card_name), pass_b,
                    Global_Class.gatway_config_password, 3);
            // 发送获取参数数据 
            Global_Class.recv_class.recv_flag = false;
            // recv_flag was cleared just before this send, so a flag left true by an earlier reply
            // is not taken as the answer. Handle_Recv sets the flag again when a type 4 frame
            // arrives.
            Net_Card_Class.Send(Global_Class.sel_net_card_name, packet);

            // The sleep runs on the UI thread, so the form does not respond for 3 seconds.
            // Meanwhile the capture thread keeps receiving and can store the reply.
            Cursor = Cursors.WaitCursor;
            // 等待3秒,读取设备返回的参数信息
            Thread.Sleep(3000);
            Cursor = Cursors.Default;
            // 弹出配置窗口
            Show_Config_Windows();
        }
        private void Show_Config_Windows()
        {
            ConfigForm config_form = new ConfigForm();
            // ResultForm opens only when ConfigForm closes with OK. Both dialogs are modal, so the
            // calling handler resumes only after both are closed.
            if (config_form.ShowDialog() == DialogResult.OK)
            {
                ResultForm result_form = new ResultForm();
                result_form.ShowDialog();
            }
        }
        #endregion

        #region // 界面按钮点击响应事件
        private void Con_But_Click(object sender, EventArgs e)
        {
            // Counts ticked check boxes, not highlighted rows; InitDeviceList turned CheckBoxes
            // on.
            if (Con_DevList.CheckedItems.Count <= 0)
            {
                MessageBox.Show("请至少选择一个设备");
                return;
            }
            // The selection is rebuilt from the ticked rows, each MAC stored with the value 0.
            // Set_Config_Status later replaces that 0 with 1 or 2 from the device's reply.
            Monitor.Enter(Global_Class.sel_dev_list_lock);
            // 产看哪一个设备被选中
            Global_Class.sel_dev_mac.Clear();
            // A sender whose Name matches none of the constants falls through the switch and does
            // nothing.
            string name = ((Button) sender).Name;
            for (int i = 0; i < Con_DevList.CheckedItems.Count; i++)
            {
                // 将被选中的设备的MAC地址加入到列表中来
                Global_Class.sel_dev_mac.Add(Con_DevList.CheckedItems[i].SubItems[MAC_INDEX].Text, 0);
            }
            // Released before the switch, so the capture thread is not kept waiting on this lock
            // while a message box or dialog below is open.
            Monitor.Exit(Global_Class.sel_dev_list_lock);
            switch (name)
            {
                case RESET_MODEM:
                    Reset_Function();
                    break;
                case RESTART_MODEM:
                    Restart_Function();
                    break;
                // With one ticked row, that device's parameters are requested before the dialog
                // opens. With several ticked rows the batch overload is used.
                case CONFIG_MODEM:
                    {
                        // 区分只配置一个还是多个
                        if (Con_DevList.CheckedItems.Count == 1)
                        {
                            // 配置
                            Config_Function(Con_DevList.CheckedItems[0].SubItems[MAC_INDEX].Text);
                        }
                        else
                        {
                            // 批量配置
                            Config_Function();
                        }
                    }
                    break;
            }
        }
        #endregion

        #region // 返回按钮事件
        private void Con_ReturnBut_Click(object sender, EventArgs e)
        {
            // 用户选择关闭了窗口
            Global_Class.user_choice_form = 1;
            // Close_Net_Card_Dev looks the name up in a Hashtable, which throws on a null key, so
            // nothing is closed before a card has been chosen. Clearing the name afterwards makes
            // the next card choice count as a change, so the card is opened again.
            if (null != Global_Class.sel_net_card_name)
            {
                // 关闭线程
                Close_Thread();
                // 将网卡的名字设置为空
                Global_Class.sel_net_card_name = null;
            }
            // 设置用户选择了返回
            Close();
        }
        #endregion

        #region // 指定要使用哪个网卡进行抓包、对包进行处理
        // 选择网卡
        private void Con_NetCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when the selection is cleared; nothing is closed or sent then.
            if (Con_NetCard.SelectedItem == null)
            {
                return;
            }
            // The list and the map are emptied before the new discovery frame goes out, so devices
            // from an earlier scan do not stay listed.
            Refres_Fun();
            // The capture thread is restarted only when the card actually changes. Closing the old
            // device makes its GetNextPacket throw, which ends that thread.
            if (Con_NetCard.SelectedItem.ToString() != Global_Class.sel_net_card_name)
            {
                if (null != Global_Class.sel_net_card_name)
                {
                    // 关闭线程
                    Close_Thread();
                }
                // 获取对应网卡的名字
                Global_Class.sel_net_card_name = Con_NetCard.SelectedItem.ToString();
                // The name must be stored first, because Open_Thread and Cap_Packet both read
                // sel_net_card_name to find the device.
                Open_Thread();
            }
            // 选择网卡时需要先发送一个扫描消息
            byte[] packet = Packet_Class.Get_Packet(Net_Card_Class.Get_Net_Card_Mac(Global_Class.sel_net_card_name), Global_Class.gatway_config_password);
            // A discovery frame is sent on every choice, even when the same card is chosen again.
            // Replies arrive as type 2 frames and reach Handle_Re_Discover_Data.
            Net_Card_Class.Send(Global_Class.sel_net_card_name, packet);
        }
        #endregion

        #region
        // 扫描设备
        private void Con_RefreshBut_Click(object o, EventArgs e)
        {
            // SelectedIndex stays -1 until a card is chosen, and until then sel_net_card_name is
            // still null, so there is no card to send on.
            if (Con_NetCard.SelectedIndex < 0)
            {
                //没有选择要扫描的网卡
                MessageBox.Show("请选择网卡后在进行扫描操作");
                return;
            }
            Refres_Fun();
            // Uses sel_net_card_name, which Con_NetCard_SelectedIndexChanged set to the chosen
            // card.
            byte[] packet = Packet_Class.Get_Packet(Net_Card_Class.Get_Net_Card_Mac(Global_Class.sel_net_card_name), Global_Class.gatway_config_password);
            Net_Card_Class.Send(Global_Class.sel_net_card_name, packet);
        }
        private void Refres_Fun()
        {
            // Runs on the UI thread. A reply that arrives after the map is cleared is listed again
            // as a new device, because its MAC is no longer found in the map.
            Con_DevList.Items.Clear();
            Monitor.Enter(list_lock);
            Global_Class.mac_to_dev_info.Clear();
            Monitor.Exit(list_lock);
        }
        #endregion

        #region
        // 双击设备打开配置界面
        private void Con_DevList_MouseDoubleClick(object o, MouseEventArgs e)
        {
            // GetItemAt returns null when the double-click is not on a row, and nothing happens
            // then.
            ListViewItem curr_item = Con_DevList.GetItemAt(e.X, e.Y);
            if (null == curr_item)
            {
                return;
            }
            // The selection becomes this row alone, whether or not its box is ticked, so later
            // Set_Config_Status results are recorded against this device.
            Monitor.Enter(Global_Class.sel_dev_list_lock);
            // 产看哪一个设备被选中
            Global_Class.sel_dev_mac.Clear();

            Global_Class.sel_dev_mac.Add(curr_item.SubItems[MAC_INDEX].Text, 0);
            Monitor.Exit(Global_Class.sel_dev_list_lock);
            Config_Function(curr_item.SubItems[MAC_INDEX].Text);
        }
        #endregion

        #region // 鼠标悬浮在设备列表上显示提示信息
        private void Con_DevList_MouseMove(object o, MouseEventArgs e)
        {
            // An event at the same position as the last one returns at once, so the tooltip is
            // shown again only after the pointer moves.
            if (e.X == mouse_last_x && e.Y == mouse_last_y)
            {
                // 跟前一次的位置相同
                return;
            }
            else
            {
                mouse_last_x = e.X;
                mouse_last_y = e.Y;
            }
            if (null == Con_DevList.GetItemAt(e.X, e.Y))
            {
                return;
            }
            // Shown 10 pixels to the right of and below the pointer, for 1000 ms.
            Con_ToolTip.Show("双击配置", Con_DevList, e.X+10, e.Y+10, 1000);
        }
        #endregion

        #region // 线程管理
        // 开启线程接受数据
        private void Open_Thread()
        {
            // Any failure to open the card is swallowed. No capture thread starts, the list stays
            // empty, and sel_net_card_name stays set.
            try
            {
                // The card is opened before the caller sends the discovery frame, which a card
                // that is not open yet would drop.
                LibPcapLiveDevice device = Net_Card_Class.Get_Net_Card_Dev(Global_Class.sel_net_card_name);
                // Promiscuous mode with a 1000 ms read timeout; Cap_Packet later reads from this
                // same device object.
                device.Open(DeviceModes.Promiscuous, 1000);
                // 过滤掉TCP、UDP、ARP和IGMP数据包
                device.Filter = "not tcp and not udp and not arp and not igmp";

                Thread recv_packet = new Thread(new ThreadStart(Cap_Packet));
                // A background thread does not keep the process alive after the forms close.
                recv_packet.IsBackground = true;
                recv_packet.Start();
            }
            catch (Exception)
            {
            }
        }
        // 关闭线程
        private void Close_Thread()
        {
            // Does not wait for the capture thread; that thread ends by itself when its next read
            // throws on the closed card.
            Net_Card_Class.Close_Net_Card_Dev(Global_Class.sel_net_card_name);
        }
        #endregion

        #region // 对接受到的数据包进行处理
        /// <summary>
        /// Runs on the capture thread for the card selected when it starts. It exits only when the
        /// device is closed and GetNextPacket throws.
        /// </summary>
        private void Cap_Packet()
        {
            // If the name is not in net_card_dic, the device is null, lock(device) throws, and the
            // loop returns at once.
            LibPcapLiveDevice device = Net_Card_Class.Get_Net_Card_Dev(Global_Class.sel_net_card_name);
            // Set to null on each pass that reads nothing, so a pass without a frame does not hand
            // the previous frame to Handle_Recv again.
            RawCapture packet = null;
            PacketCapture capture;
            while (true)
            {
                try
                {
                    // Close_Net_Card_Dev takes the same lock, so the card is never closed while
                    // libpcap is reading from it (that crashed the process under Linux).
                    lock (device)
                    {
                        // Any result other than PacketRead gives null.
                        packet = GetPacketStatus.PacketRead == device.GetNextPacket(out capture) ? capture.GetPacket() : null;
                    }
                    // Off the lock for a moment: a thread that releases a lock and takes it again
                    // at once keeps Close_Net_Card_Dev waiting for ever, and the screen hangs.
                    Thread.Sleep(1);
                }
                catch (Exception)
                {
                    // 网卡已关闭，结束接收
                    return;
                }
                if (null != packet)
                {
                    // Called on the capture thread outside the device lock, so Close_Net_Card_Dev
                    // can take that lock while a frame is being handled.
                    Handle_Recv(packet.Data);
                }
            }
        }
        
        /// <summary>
        /// Runs on the capture thread. Pkt_Head and Pkt_Data both take the password, and the type
        /// code from the header picks the action. Types not listed change nothing, and neither does
        /// type 5.
        /// </summary>
        private void Handle_Recv(Byte[] data)
        {
            /*
             处理接受逻辑
             1、接受到的是设备发现的回复时：（添加）
             2、接受到的是回复读取命令时候（读取配置文件，并更新）
             */
            switch (Packet_Class.Pkt_Head(data, Global_Class.gatway_config_password))
            {
                case 2:
                    //重发现
                    Handle_Re_Discover_Data(Packet_Class.Pkt_Data(data, Global_Class.gatway_config_password));
                    break;
                // The payload is stored first and the flag set after it; Config_Function cleared
                // that flag before it sent its type 3 request.
                case 4:
                    // 返回配置参数，刷新，然后将返回的参数解析到设备的信息中
                    Global_Class.recv_class.recv_buff = Packet_Class.Pkt_Data(data, Global_Class.gatway_config_password);
                    // 设置标记，表示可读取配置文件
                    Global_Class.recv_class.recv_flag = true;
                    break;
                case 5:
                    //单个设备配置确认
                    break;
                // Type 7 records result 1 and type 8 records result 2 in sel_dev_mac, under the
                // MAC of the device that sent the frame.
                case 7:
                    // 单个设备配置成功
                    Set_Config_Status(data, 1);
                    break;
                case 8:
                    // 单个设备配置失败
                    Set_Config_Status(data, 2);
                    break;
            }
        }

        private void Set_Config_Status(byte [] data, int result)
        {
            // The MAC is taken from the frame by Get_Src_Mac, not from the payload.
            string mac = Packet_Class.Get_Src_Mac(data);
            Monitor.Enter(Global_Class.sel_dev_list_lock);
            // The key is the upper-cased MAC text. The Hashtable indexer adds a missing key
            // instead of throwing, as Add would.
            Global_Class.sel_dev_mac[mac.ToUpper()] = result;
            Monitor.Exit(Global_Class.sel_dev_list_lock);
        }

        private void Handle_Re_Discover_Data(Byte[] data)
        { 
            try
            {
                // The payload is read as UTF-8 JSON for Device_Info. Anything that fails to parse
                // throws and is dropped by the catch below.
                string buffer =
                    System.Text.Encoding.UTF8.GetString(data);
                Device_Info dev_info = Newtonsoft.Json.JsonConvert.DeserializeObject<Device_Info>(buffer);
                // Each MAC is listed once until Refres_Fun clears the map; repeated replies are
                // ignored until then.
                if (Global_Class.mac_to_dev_info.Contains(dev_info.mac))
                {
                    // 已经存在就不进行处理
                    return;
                }
                // Converted once here; Reset_Function, Restart_Function and Config_Function send
                // to these stored bytes.
                dev_info.mac_bytes = Tool_Class.MACToBytes(dev_info.mac);

                Monitor.Enter(list_lock);
                // If the same MAC was added between the check above and this line, Add throws and
                // the catch drops the reply.
                Global_Class.mac_to_dev_info.Add(dev_info.mac, dev_info);
                Monitor.Exit(list_lock);
                
                Invoke_Type d = new Invoke_Type(Show_Dev_Info);
                // BeginInvoke queues Show_Dev_Info on the UI thread and returns at once; the
                // ListView is changed only there.
                this.BeginInvoke(d, new object[] { dev_info });
            }
            catch(Exception)
            {
                // 可能发生的异常
            }
        }

        #endregion

        #region



        private void Show_Dev_Info(object o)
        {
            Device_Info dev_info = (Device_Info)o;
            ListViewItem show_item = new ListViewItem();
            show_item.Text = dev_info.sn;
            // 对相应的字段进行
            show_item.SubItems.Add((null == dev_info.ip) ? "" : dev_info.ip);
            show_item.SubItems.Add((null == dev_info.mask) ? "" : dev_info.mask);
            show_item.SubItems.Add((null == dev_info.mac) ? "" : dev_info.mac);
            show_item.SubItems.Add((null == dev_info.softver) ? "" : dev_info.softver);
            show_item.SubItems.Add((null == dev_info.hwver) ? "" : dev_info.hwver);
            string status = (null == dev_info.status) ? "" : dev_info.status;
            // With the line "1=ok" in Status_Show.txt, status "1" is shown as "ok", while a status
            // of "2" with no line stays "2".
            show_item.SubItems.Add(status_show_list.ContainsKey(status) ? (string)status_show_list[status] : status);
            Con_DevList.Items.Add(show_item);
            // 自动调整像素
            for (int index = 0; index < Con_DevList.Columns.Count; index++)
            {
                // Width -1 fits the contents, and the larger of that and the old width is kept. A
                // 120 px column whose contents need 90 px stays 120 px; if the contents need 150
                // px, it grows to 150 px.
                int width_save = Con_DevList.Columns[index].Width;// 设定之前的宽度
                Con_DevList.Columns[index].Width = -1; // 设置调整，使用Auto
                int wide_change = Con_DevList.Columns[index].Width;// 和现在的宽度
                
                wide_change = wide_change >= width_save ? wide_change : width_save;// 比较
                Con_DevList.Columns[index].Width = wide_change;
            }
        }
        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip, which InitializeComponent created with this container.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DevListForm));
            this.SelInterfaceTip = new System.Windows.Forms.Label();
            this.Con_RefreshBut = new System.Windows.Forms.Button();
            this.Con_NetCard = new System.Windows.Forms.ComboBox();
            this.Con_DevList = new System.Windows.Forms.ListView();
            this.label1 = new System.Windows.Forms.Label();
            this.Con_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.Con_ResetBut = new System.Windows.Forms.Button();
            this.Con_RestartBut = new System.Windows.Forms.Button();
            this.Con_ConfigBut = new System.Windows.Forms.Button();
            this.Con_ReturnBut = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // SelInterfaceTip
            // 
            this.SelInterfaceTip.AutoSize = true;
            this.SelInterfaceTip.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.SelInterfaceTip.Location = new System.Drawing.Point(12, 20);
            this.SelInterfaceTip.Name = "SelInterfaceTip";
            this.SelInterfaceTip.Size = new System.Drawing.Size(91, 14);
            this.SelInterfaceTip.TabIndex = 0;
            this.SelInterfaceTip.Text = "请选择网卡：";
            // 
            // Con_RefreshBut
            // 
            this.Con_RefreshBut.BackColor = System.Drawing.SystemColors.Control;
            this.Con_RefreshBut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_RefreshBut.Location = new System.Drawing.Point(284, 17);
            this.Con_RefreshBut.Name = "Con_RefreshBut";
            this.Con_RefreshBut.Size = new System.Drawing.Size(75, 23);
            this.Con_RefreshBut.TabIndex = 2;
            this.Con_RefreshBut.Text = "刷新";
            this.Con_RefreshBut.UseVisualStyleBackColor = false;
            // 
            // Con_NetCard
            // 
            this.Con_NetCard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Con_NetCard.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_NetCard.FormattingEnabled = true;
            this.Con_NetCard.Location = new System.Drawing.Point(109, 19);
            this.Con_NetCard.Name = "Con_NetCard";
            this.Con_NetCard.Size = new System.Drawing.Size(128, 20);
            this.Con_NetCard.TabIndex = 7;
            // 
            // Con_DevList
            // 
            this.Con_DevList.Location = new System.Drawing.Point(15, 59);
            this.Con_DevList.Name = "Con_DevList";
            this.Con_DevList.Size = new System.Drawing.Size(765, 290);
            this.Con_DevList.TabIndex = 8;
            this.Con_DevList.UseCompatibleStateImageBehavior = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(101)))), ((int)(((byte)(101)))));
            this.label1.Location = new System.Drawing.Point(13, 400);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(305, 12);
            this.label1.TabIndex = 9;
            this.label1.Text = "注：必须选择与设备在同一个局域网的网卡才能发现设备";
            // 
            // Con_ResetBut
            // 
            this.Con_ResetBut.BackColor = System.Drawing.SystemColors.Control;
            this.Con_ResetBut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_ResetBut.Location = new System.Drawing.Point(147, 365);
            this.Con_ResetBut.Name = "Con_ResetBut";
            this.Con_ResetBut.Size = new System.Drawing.Size(75, 23);
            this.Con_ResetBut.TabIndex = 10;
            this.Con_ResetBut.Text = "重置";
            this.Con_ResetBut.UseVisualStyleBackColor = false;
            // 
            // Con_RestartBut
            // 
            this.Con_RestartBut.BackColor = System.Drawing.SystemColors.Control;
            this.Con_RestartBut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_RestartBut.Location = new System.Drawing.Point(15, 365);
            this.Con_RestartBut.Name = "Con_RestartBut";
            this.Con_RestartBut.Size = new System.Drawing.Size(75, 23);
            this.Con_RestartBut.TabIndex = 11;
            this.Con_RestartBut.Text = "重启";
            this.Con_RestartBut.UseVisualStyleBackColor = false;
            // 
            // Con_ConfigBut
            // 
            this.Con_ConfigBut.BackColor = System.Drawing.SystemColors.Control;
            this.Con_ConfigBut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_ConfigBut.Location = new System.Drawing.Point(275, 365);
            this.Con_ConfigBut.Name = "Con_ConfigBut";
            this.Con_ConfigBut.Size = new System.Drawing.Size(75, 23);
            this.Con_ConfigBut.TabIndex = 12;
            this.Con_ConfigBut.Text = "配置";
            this.Con_ConfigBut.UseVisualStyleBackColor = false;
            // 
            // Con_ReturnBut
            // 
            this.Con_ReturnBut.BackColor = System.Drawing.SystemColors.Control;
            this.Con_ReturnBut.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_ReturnBut.Location = new System.Drawing.Point(707, 395);
            this.Con_ReturnBut.Name = "Con_ReturnBut";
            this.Con_ReturnBut.Size = new System.Drawing.Size(75, 23);
            this.Con_ReturnBut.TabIndex = 13;
            this.Con_ReturnBut.Text = "返回";
            this.Con_ReturnBut.UseVisualStyleBackColor = false;
            // 
            // DevListForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 430);
            this.Controls.Add(this.Con_ReturnBut);
            this.Controls.Add(this.Con_ConfigBut);
            this.Controls.Add(this.Con_RestartBut);
            this.Controls.Add(this.Con_ResetBut);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Con_DevList);
            this.Controls.Add(this.Con_NetCard);
            this.Controls.Add(this.Con_RefreshBut);
            this.Controls.Add(this.SelInterfaceTip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DevListForm";
            this.Text = " 信锐设备配置工具";
            this.Load += new System.EventHandler(this.DevListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
