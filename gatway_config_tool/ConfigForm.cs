/*
 * Edits one configuration record (IP mode and addresses, management platform access, ssh and
 * telnet flags) and sends it to every device selected in Global_Class. On load it takes its layout
 * from the designer controls, fills the two combo boxes, creates the watermark text boxes, and
 * hides and disables them. If exactly one device is selected and a reply is held in
 * Global_Class.recv_class, it then shows that device's current settings. The two
 * SelectedIndexChanged handlers show and enable the fields for the chosen option, and a field's
 * Enabled flag decides whether Check_Input validates it and whether Pkt_Config_Data sends its
 * value or null. The OK button validates, serializes the record to UTF-8 JSON, and sends one
 * packet per selected device through the chosen network card.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using SharpPcap.LibPcap;
using SharpPcap;
using System.Collections;
using gatway_config_tool;
using System.Threading;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Text;

namespace gatway_config_tool
{
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// Port written into the port box when it is created, and shown in place of a zero port
        /// from a device reply.
        /// </summary>
        private const int PRIVATE_DEFAULT_PORT = 443;

        private const string STATIC_ITEM = "静态IP";
        private const string DHCP_ITEM = "DHCP";
        private const string PUBLIC_PLUT_ITEM = "公有云平台管理";
        private const string PRIVATE_PLUT_ITEM = "私有云平台管理";
        private const string REQUIRED_TIP = "必填";
        private const string OPTIONAL_TIP = "选填";
        /// <summary>
        /// Sent as getipway or accessplug when the matching combo box has no selection; it lies
        /// outside the values 0 and 1 that a selection produces.
        /// </summary>
        private const int DEFAULT_OPTION = 2;

        /// <summary>
        /// Layout defaults; Init_Config_Pos_Val replaces all six from the designer controls before
        /// any text box is placed.
        /// </summary>
        private ushort LABEL_X_START = 25; //设置X轴标签开始
        private ushort TEXT_X_START = 125; //设置X轴文本框开始

        private ushort TEXT_Y_START = 12; //设置Y轴开始
        private ushort TEXT_Y_DISTANCE = 45; //设置Y轴距离

        private int TEXT_SIZE_W = 160; //长度  
        private int TEXT_SIZE_L = 21; //宽度

        /// <summary>
        /// Network page inputs are created in code rather than in the designer; Init_Config_Con
        /// sizes them and places them.
        /// </summary>
        private Water_Text Con_IPAddressText = new Water_Text();
        private Water_Text Con_MaskText = new Water_Text();
        private Water_Text Con_GatwayText = new Water_Text();
        private Water_Text Con_DNSAddrText = new Water_Text();
        private Water_Text Con_DNSAddr2Text = new Water_Text();

        /// <summary>
        /// Platform page inputs: the company ID box is used for the public platform, and the
        /// address and port boxes for the private one.
        /// </summary>
        private Water_Text Con_ComPanyIDText = new Water_Text();
        private Water_Text Con_PlutAddressText = new Water_Text();
        private Water_Text Con_PortText = new Water_Text();

        public ConfigForm()
        {
            InitializeComponent();
           
        }

        /// <summary>
        /// The order is required. Positions must be read before boxes are placed, and combo items
        /// must exist before Init_Config_Form sets SelectedIndex. The change handlers are attached
        /// in the Init_*_Sel methods, so setting the index in Init_Config_Form shows the fields
        /// that match the echoed choice.
        /// </summary>
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            Location = new Point(100, 100);
            Init_Config_Pos_Val();
            Init_DHCP_Or_Static_Sel();
            Init_Access_Plut_Sel();
            Init_Config_Con();
            Init_Config_Form();
            Con_ConfigButton.Click += new EventHandler(Con_ConfigButton_Click);
            Con_CancleButton.Click += new EventHandler(Con_CancleButton_Click);
        }
        private void Init_Config_Pos_Val()
        {
            // Copies layout from the designer. The DHCP combo gives the text column, the first row
            // and the box size, and the row gap is the mask label Y minus the IP label Y: 105 - 60
            // = 45.
            TEXT_X_START = (ushort)Con_SelDHCPOrStatic.Location.X;
            TEXT_Y_START = (ushort)Con_SelDHCPOrStatic.Location.Y;
            TEXT_Y_DISTANCE = (ushort)(Con_MaskLabel.Location.Y - Con_IPAddressLabel.Location.Y);
            LABEL_X_START = (ushort)Con_MaskLabel.Location.X;
            TEXT_SIZE_L = Con_SelDHCPOrStatic.Size.Height;
            TEXT_SIZE_W = Con_SelDHCPOrStatic.Size.Width;
        }
        /// <summary>
        /// Sizes and places one watermark box in the text column at height y on the given page.
        /// maxlength caps typed characters; 15 fits a dotted IPv4 address such as 255.255.255.255.
        /// </summary>
        private void Init_Water_Text(TabPage father_con, Water_Text water_text, String context, int y, int maxlength)
        {
            water_text.Size = new System.Drawing.Size(TEXT_SIZE_W, TEXT_SIZE_L);
            water_text.Location = new System.Drawing.Point(TEXT_X_START, y);
            water_text.WatermarkFont = new System.Drawing.Font(Font.FontFamily, 9f, Font.Style);
            water_text.WatermarkContext = context;
            water_text.MaxLength = maxlength;            
            father_con.Controls.Add(water_text);
        }
        private void Init_Config_Con()
        {
            // Rows step by TEXT_Y_DISTANCE from the combo's Y. With 12 and 45, the boxes land at
            // 57, 102, 147, 192 and 237, three pixels above the labels at 60, 105, 150, 195 and
            // 240.
            int y = TEXT_Y_START;             
            //ip配置配置
            Con_SelDHCPOrStatic.Location = new System.Drawing.Point(TEXT_X_START, y);          
            y += TEXT_Y_DISTANCE;
            Init_Water_Text(Con_NetPage, Con_IPAddressText, REQUIRED_TIP, y, 15);
            y += TEXT_Y_DISTANCE;
            Init_Water_Text(Con_NetPage, Con_MaskText, REQUIRED_TIP, y, 15);
            y += TEXT_Y_DISTANCE;
            Init_Water_Text(Con_NetPage, Con_GatwayText, REQUIRED_TIP, y, 15);
            y += TEXT_Y_DISTANCE;
            Init_Water_Text(Con_NetPage, Con_DNSAddrText, REQUIRED_TIP, y, 15);
            y += TEXT_Y_DISTANCE;
            Init_Water_Text(Con_NetPage, Con_DNSAddr2Text, OPTIONAL_TIP, y, 15);

            //平台配置
            y = TEXT_Y_START;
            Con_AccessPlutSel.Location = new System.Drawing.Point(TEXT_X_START, y);
            y += TEXT_Y_DISTANCE;
            // The company ID and platform address boxes share a row because only one is shown at a
            // time; Con_AccessPlutSel_SelectedIndexChanged moves them into place.
            Init_Water_Text(Con_PlutPage, Con_ComPanyIDText, REQUIRED_TIP, y, 32);
            Init_Water_Text(Con_PlutPage, Con_PlutAddressText, REQUIRED_TIP, y, 15);
            y += TEXT_Y_DISTANCE;
            Init_Water_Text(Con_PlutPage, Con_PortText, REQUIRED_TIP, y, 5);
            // Pre-fills the private-platform port; an echoed device config overwrites it.
            Con_PortText.Text = PRIVATE_DEFAULT_PORT.ToString();
        }
        private void Init_Config_Form()
        {           
            // Every input starts hidden and disabled, so nothing is validated or sent until a
            // combo selection enables it.
            Con_IPAddressText.Hide();
            Con_MaskText.Hide();
            Con_GatwayText.Hide();
            Con_GatwayLabel.Hide();
            Con_IPAddressLabel.Hide();
            Con_MaskLabel.Hide();
            Con_DNSAddrLabel.Hide();
            Con_DNSAddrText.Hide();
            Con_DNSAddr2Text.Hide();
            Con_DNSAddr2Label.Hide();

            Con_IPAddressText.Enabled = false;
            Con_MaskText.Enabled = false;
            Con_GatwayText.Enabled = false;
            Con_DNSAddrText.Enabled = false;
            Con_DNSAddr2Text.Enabled = false;

            Con_PlutAddressText.Hide();
            Con_PortText.Hide();
            Con_PlutAddressLabel.Hide();
            Con_PortLabel.Hide();
            Con_ComPanyIDLabel.Hide();
            Con_ComPanyIDText.Hide();

            Con_PlutAddressText.Enabled = false;
            Con_PortText.Enabled = false;
            Con_ComPanyIDText.Enabled = false;
          
            //装载内存中的配置信息
            if (Global_Class.sel_dev_mac.Count == 1)//只有一个设备选中时----回显
            {
                // recv_buff is read as UTF-8 JSON of a Config_Class. Setting SelectedIndex below
                // raises the change handlers, which show and enable the matching fields.
                if (Global_Class.recv_class.recv_flag)
                {
                    string con = System.Text.Encoding.UTF8.GetString(Global_Class.recv_class.recv_buff);
                    Config_Class config = JsonConvert.DeserializeObject<Config_Class>(con);
                    // With one device selected, the items are static at index 0 and DHCP at index
                    // 1, so getipway is used directly as the index.
                    Con_SelDHCPOrStatic.SelectedIndex = config.getipway;

                    if (config.ip != null)
                    {
                        Con_IPAddressText.Text = config.ip;
                    }
                    if (config.mask != null)
                    {
                        Con_MaskText.Text = config.mask;
                    }
                    if (config.gatway != null)
                    {
                        Con_GatwayText.Text = config.gatway;
                    }
                    if (config.dnsaddr != null)
                    {
                        Con_DNSAddrText.Text = config.dnsaddr;
                    }
                    if (config.dnsaddr2 != null)
                    {
                        Con_DNSAddr2Text.Text = config.dnsaddr2;
                    }

                    Con_AccessPlutSel.SelectedIndex = config.accessplug;
                    if (config.companyid != null)
                    {
                        Con_ComPanyIDText.Text = config.companyid;
                    }
                    if (config.plutaddr != null)
                    {
                        Con_PlutAddressText.Text = config.plutaddr;
                    }
                    // A zero port in the reply is shown as 443.
                    if (config.port == 0)
                    {
                        config.port = PRIVATE_DEFAULT_PORT;
                    }
                    Con_PortText.Text = config.port.ToString();

                    Con_SshCheckBox.Checked = config.ssh == 1;
                    Con_TelCheckBox.Checked = config.telnet == 1;                 
                }
            }          
        }
        /// <summary>
        /// Static IP is offered only for a single device. With several devices, DHCP is the only
        /// item, at index 0.
        /// </summary>
        private void Init_DHCP_Or_Static_Sel()
        {         
            //只有一个设备选中时才能静态ip设置
            if (Global_Class.sel_dev_mac.Count == 1)
                Con_SelDHCPOrStatic.Items.Add(STATIC_ITEM);

            Con_SelDHCPOrStatic.Items.Add(DHCP_ITEM);
            Con_SelDHCPOrStatic.SelectedIndexChanged += new EventHandler(Con_SelDHCPOrStatic_SelectedIndexChanged);
        }
        private void Init_Access_Plut_Sel()
        {
            Con_AccessPlutSel.Items.Add(PUBLIC_PLUT_ITEM);
            Con_AccessPlutSel.Items.Add(PRIVATE_PLUT_ITEM);
            Con_AccessPlutSel.SelectedIndexChanged += new EventHandler(Con_AccessPlutSel_SelectedIndexChanged);
        }
        
        /***********************************检查用户输入的合法性******************************/
        private int Check_Input()
        {
            //清除原有的输入提示
            Con_ErrorProvider.Clear();
            // Checks run in a fixed order and stop at the first failure. A failure switches to
            // that field's tab, marks the field through the ErrorProvider and returns -1; 0 means
            // every enabled field passed. Disabled fields are skipped.
            if (Con_IPAddressText.Enabled == true && Tool_Class.JudgIPForm(Con_IPAddressText.Text, true) == false)
            {
                Con_ConfigTab.SelectedTab = Con_NetPage;
                Con_ErrorProvider.SetError(Con_IPAddressText, "输入的ip地址不合法");
                return -1;
            }
            if (Con_MaskText.Enabled == true && Tool_Class.TestMaskForm(Con_MaskText.Text) == false)
            {
                Con_ConfigTab.SelectedTab = Con_NetPage;
                Con_ErrorProvider.SetError(Con_MaskText, "输入的掩码地址不合法");
                return -1;
            }
            if (Con_GatwayText.Enabled == true && Tool_Class.JudgIPForm(Con_GatwayText.Text, true) == false)
            {
                Con_ConfigTab.SelectedTab = Con_NetPage;
                Con_ErrorProvider.SetError(Con_GatwayText, "输入的默认网关地址不合法");
                return -1;
            }
            // Reached only after the IP and mask checks pass, so the gateway is tested against IP
            // and mask text that is already valid.
            if (Con_GatwayText.Enabled == true && Tool_Class.In_SubNet(Con_GatwayText.Text, Con_IPAddressText.Text, Con_MaskText.Text) == false)
            {
                Con_ConfigTab.SelectedTab = Con_NetPage;
                Con_ErrorProvider.SetError(Con_GatwayText, "输入的默认网关与IP地址不在同一个子网内");
                return -1;
            }
            if (Con_DNSAddrText.Enabled == true && Tool_Class.JudgIPForm(Con_DNSAddrText.Text, false) == false)
            {
                Con_ConfigTab.SelectedTab = Con_NetPage;
                Con_ErrorProvider.SetError(Con_DNSAddrText, "输入的DNS地址不合法");
                return -1;
            }
            // The alternate DNS is optional: an empty box passes even when enabled.
            if ((Con_DNSAddr2Text.Text != "") && (Con_DNSAddr2Text.Enabled == true) && (Tool_Class.JudgIPForm(Con_DNSAddr2Text.Text, false) == false))
            {
                Con_ConfigTab.SelectedTab = Con_NetPage;
                Con_ErrorProvider.SetError(Con_DNSAddr2Text, "输入的DNS地址不合法");
                return -1;
            }
            // The company ID must measure 5 to 20 by Tool_Class.Get_Str_Length. It may contain
            // only CJK ideographs, underscore, ASCII letters, digits, hyphen or space.
            if ((Con_ComPanyIDText.Enabled == true) && (Tool_Class.Get_Str_Length(Con_ComPanyIDText.Text) < 5 || Tool_Class.Get_Str_Length(Con_ComPanyIDText.Text) > 20 || (Regex.IsMatch(Con_ComPanyIDText.Text, @"^[\u4e00-\u9fa5_a-zA-Z0-9\- ]+$")) == false))
            {
                Con_ConfigTab.SelectedTab = Con_PlutPage;
                Con_ErrorProvider.SetError(Con_ComPanyIDText, "支持中文、字母、数字、空格、_、-、等组成的5-20字符");
                return -1;
            }
            if (Con_PlutAddressText.Enabled == true && Tool_Class.JudgIPForm(Con_PlutAddressText.Text, true) == false)
            {
                Con_ConfigTab.SelectedTab = Con_PlutPage;
                Con_ErrorProvider.SetError(Con_PlutAddressText, "输入的平台地址不合法");
                return -1;
            }
            if (Con_PortText.Enabled == true && Tool_Class.TestInputIsInt(Con_PortText.Text) == false)
            {
                Con_ConfigTab.SelectedTab = Con_PlutPage;
                Con_ErrorProvider.SetError(Con_PortText, "输入的端口范围应该在0--65535之间");
                return -1;
            }
            return 0;
        }
        private Byte[] Pkt_Config_Data()
        {
            Config_Class config = new Config_Class();
            // A selection is mapped by item text rather than index, because the static item is
            // missing when several devices are selected: DHCP gives 1 and static gives 0.
            config.getipway = Con_SelDHCPOrStatic.SelectedIndex < 0 ? DEFAULT_OPTION : (Con_SelDHCPOrStatic.SelectedItem.ToString() == DHCP_ITEM ? 1 : 0);
            // Disabled fields are sent as null, so only the fields of the chosen options carry
            // values.
            config.ip = Con_IPAddressText.Enabled == true ? Con_IPAddressText.Text : null;
            config.mask = Con_MaskText.Enabled == true ? Con_MaskText.Text : null;
            config.gatway = Con_GatwayText.Enabled == true ? Con_GatwayText.Text : null;
            config.dnsaddr = Con_DNSAddrText.Enabled == true ? Con_DNSAddrText.Text : null;
            config.dnsaddr2 = Con_DNSAddr2Text.Enabled == true ? Con_DNSAddr2Text.Text : null;
            config.accessplug = Con_AccessPlutSel.SelectedIndex < 0 ? DEFAULT_OPTION : Con_AccessPlutSel.SelectedIndex;
            config.companyid = Con_ComPanyIDText.Enabled == true ? Con_ComPanyIDText.Text : null;
            config.plutaddr = Con_PlutAddressText.Enabled == true ? Con_PlutAddressText.Text : null;
            config.ssh =Con_SshCheckBox.Checked == false ? 0 : 1;
            config.telnet = Con_TelCheckBox.Checked == false ? 0 : 1;
            //端口号
            if (Con_PortText.Enabled == true)
            {
                // Only the private-platform choice enables the port box; otherwise port is not
                // assigned here. Check_Input has already tested this text with TestInputIsInt.
                config.port = ushort.Parse(Con_PortText.Text);
            }
            String con = JsonConvert.SerializeObject(config);
            return System.Text.Encoding.UTF8.GetBytes(con);
        }
        private void Con_ConfigButton_Click(object o, EventArgs e)
        {
            //检查输入
            if (Check_Input() != 0)
            {
                return;
            }
            //保存到配置全局变量
            Global_Class.config_buff = Pkt_Config_Data();
            //等待显示：
            Cursor = Cursors.WaitCursor;
            //封包
            Monitor.Enter(Global_Class.sel_dev_list_lock);
            // Holds sel_dev_list_lock for the whole loop so the selection cannot change while
            // sending. Each key is a MAC that is used to look up its Device_Info in
            // mac_to_dev_info.
            foreach (DictionaryEntry de in Global_Class.sel_dev_mac)
            {
                Device_Info tmp = (Device_Info)Global_Class.mac_to_dev_info[de.Key];
                // Each packet carries the device MAC, the selected card's MAC, the JSON buffer,
                // the configuration password and the CONFIG type byte.
                byte[] configbuff = Packet_Class.Get_Packet(tmp.mac_bytes, Net_Card_Class.Get_Net_Card_Mac(Global_Class.sel_net_card_name),
                    Global_Class.config_buff, Global_Class.gatway_config_password, (Byte)GatWayConfigType.CONFIG);
                //发送
                Net_Card_Class.Send(Global_Class.sel_net_card_name, configbuff);
            }
            Monitor.Exit(Global_Class.sel_dev_list_lock);
            // Blocks the UI thread for two seconds under the wait cursor before the form closes.
            Thread.Sleep(2000);
            //等待完成
            Cursor = Cursors.Default;
            Close();
            // A caller showing this form as a dialog sees OK. The cancel button returns Cancel
            // through its designer DialogResult.
            DialogResult = DialogResult.OK;
        }
        void Con_CancleButton_Click(object o, EventArgs e)
        {
            Close();
        }
      
        //选择DHCP或者静态IP
        private void Con_SelDHCPOrStatic_SelectedIndexChanged(object o, EventArgs e)
        {

            // SelectedItem is null when no item is chosen, and then nothing changes.
            if (Con_SelDHCPOrStatic.SelectedItem == null)
            {
                return;
            }
            string selItem = Con_SelDHCPOrStatic.SelectedItem.ToString();
            // Static shows and enables the five address fields, and DHCP hides and disables them.
            // This Enabled state is what Check_Input and Pkt_Config_Data read.
            if (selItem == STATIC_ITEM)
            {
                Con_IPAddressText.Show();
                Con_MaskText.Show();
                Con_GatwayText.Show();
                Con_GatwayLabel.Show();
                Con_IPAddressLabel.Show();
                Con_MaskLabel.Show();
                Con_DNSAddrLabel.Show();
                Con_DNSAddrText.Show();
                Con_DNSAddr2Text.Show();
                Con_DNSAddr2Label.Show();

                Con_IPAddressText.Enabled = true;
                Con_MaskText.Enabled = true;
                Con_GatwayText.Enabled = true;
                Con_DNSAddrText.Enabled = true;
                Con_DNSAddr2Text.Enabled = true;
            }
            else if (selItem == DHCP_ITEM)
            {
                Con_IPAddressText.Hide();
                Con_MaskText.Hide();
                Con_GatwayText.Hide();
                Con_GatwayLabel.Hide();
                Con_IPAddressLabel.Hide();
                Con_MaskLabel.Hide();
                Con_DNSAddrLabel.Hide();
                Con_DNSAddrText.Hide();
                Con_DNSAddr2Text.Hide();
                Con_DNSAddr2Label.Hide();

                Con_IPAddressText.Enabled = false;
                Con_MaskText.Enabled = false;
                Con_GatwayText.Enabled = false;
                Con_DNSAddrText.Enabled = false;
                Con_DNSAddr2Text.Enabled = false;
            }
        }
        private void Con_AccessPlutSel_SelectedIndexChanged(object o, EventArgs e)
        {
            if (Con_AccessPlutSel.SelectedItem == null)
            {
                return;
            }
            string selItem = Con_AccessPlutSel.SelectedItem.ToString();
            // Public mode uses only the company ID, placed on the first row. Private mode hides
            // the company ID and puts address and port on the first and second rows, at the Y
            // values Init_Config_Con computes (57 and 102).
            if (selItem == PUBLIC_PLUT_ITEM)
            {
                Con_PlutAddressText.Hide();
                Con_PortText.Hide();
                Con_PlutAddressLabel.Hide();
                Con_PortLabel.Hide();

                Con_PortText.Enabled = false;
                Con_PlutAddressText.Enabled = false;

                Con_ComPanyIDText.Location = new Point(TEXT_X_START, 57);
                Con_ComPanyIDLabel.Location = new Point(LABEL_X_START, 60);

                Con_ComPanyIDText.Show();
                Con_ComPanyIDLabel.Show();

                Con_ComPanyIDText.Enabled = true;
            }
            else if (selItem == PRIVATE_PLUT_ITEM)
            {
                Con_ComPanyIDLabel.Hide();
                Con_ComPanyIDText.Hide();
                Con_ComPanyIDText.Enabled = false;

                Con_PlutAddressLabel.Location = new Point(LABEL_X_START, 60);
                Con_PlutAddressText.Location = new Point(TEXT_X_START, 57);

                Con_PlutAddressText.Show();
                Con_PlutAddressLabel.Show();

                Con_PortLabel.Location = new Point(LABEL_X_START, 105);
                Con_PortText.Location = new Point(TEXT_X_START, 102);

                Con_PortLabel.Show();
                Con_PortText.Show();

                Con_PortText.Enabled = true;
                Con_PlutAddressText.Enabled = true;
            }
        }
    }
}
