/*
 * Lists devices that answer a UDP scan and records the user's selection for the next form. On load
 * the form starts a background thread that binds the receive socket to the chosen local IP and
 * joins a multicast group, then sends a type-1 scan packet. Type-2 replies are parsed as DevInfo
 * JSON on that thread and handed to the UI thread, which adds each new serial number to both the
 * list view and MyGlobalVar.SerialNumToInfo. Leaving by either button closes the socket, which
 * ends the receive loop, and stores the next form number in MyGlobalVar.
 */
using System;
using System.Drawing;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace wConfigTool
{
    /// <summary>
    /// 设备列表界面(界面4) 扫描并列出回复的设备 清除故障模式下是界面10
    /// </summary>
    public class OutDeviceList : Form
    {
        private const string LOGFILENAME = "OutDeviceList.cs";
        /// <summary>
        /// 收包socket 离开本界面时关闭 收包线程随之结束
        /// </summary>
        private Socket RecvSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        public OutDeviceList()
        {
            InitializeComponent();
        }

        private void OutDeviceList_Load(object sender, EventArgs e)
        {
            this.Location = new Point(100, 100);
            // Reset to 0 so the form number stays 0 unless Next or ComeBack sets one before
            // closing.
            MyGlobalVar.UserChoiceForm = 0;
            Next.Click += new EventHandler(Next_Click);
            ComeBack.Click += new EventHandler(ComeBack_Click);
            ReScan.Click += new EventHandler(ReScan_Click);
            // The receive thread is started before ScanDevice sends the scan packet.
            MyOpenThread();
            ScanDevice();
        }

        /// <summary>
        /// 清空列表后发送扫描报文(类型1)
        /// </summary>
        private void ScanDevice()
        {
            DevListView.Items.Clear();
            // Clearing the map along with the rows lets AddDevice show devices again that were
            // already found by an earlier scan.
            MyGlobalVar.SerialNumToInfo.Clear();
            FindInfo.Text = "正在扫描设备...";
            MyTool.SendData(MyTool.Get_SendData(1, new byte[0]));
            MyTool.WriteLogInfo("info", LOGFILENAME, "ScanDevice()", "发送扫描报文");
        }

        private void ReScan_Click(object sender, EventArgs e)
        {
            ScanDevice();
        }

        private void ComeBack_Click(object sender, EventArgs e)
        {
            // Returns to the form that stored its own number in LastUserChoiceForm before this one
            // opened.
            MyGlobalVar.UserChoiceForm = MyGlobalVar.LastUserChoiceForm;
            CloseThread();
            this.Close();
        }

        /// <summary>
        /// 选中一个设备进入单独配置(6) 多个设备或清除故障模式进入批量配置(7)
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            if (DevListView.CheckedItems.Count < 1)
            {
                MessageBox.Show("请至少选择一个设备");
                return;
            }
            MyGlobalVar.SelectSerialNumList.Clear();
            foreach (ListViewItem item in DevListView.CheckedItems)
            {
                // Serial numbers are unique here because AddDevice shows each serial only once.
                MyGlobalVar.SelectSerialNumList.Add(item.Text, 1);
            }
            MyGlobalVar.ConfigSuccessList.Clear();
            // Example: one device checked in normal mode gives form 6 with SingleSerialNum set;
            // two checked, or clear-fault mode with any count, gives form 7.
            if (1 == MyGlobalVar.SelClearFault || DevListView.CheckedItems.Count > 1)
            {
                MyGlobalVar.UserChoiceForm = 7;
            }
            else
            {
                MyGlobalVar.SingleSerialNum = DevListView.CheckedItems[0].Text;
                MyGlobalVar.UserChoiceForm = 6;
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "Next_Click()", "选择设备" + MyGlobalVar.SelectSerialNumList.Count + "个");
            CloseThread();
            this.Close();
        }

        #region 收包

        private void MyOpenThread()
        {
            Thread thread = new Thread(new ThreadStart(RecvPacket));
            // As a background thread it does not keep the process alive if the form goes away
            // without the socket being closed.
            thread.IsBackground = true;
            thread.Start();
        }

        private void RecvPacket()
        {
            try
            {
                // Binds to port 22002 on the adapter IP chosen on the previous form and joins the
                // multicast group on that same interface.
                IPAddress localIp = IPAddress.Parse(MyGlobalVar.LocalIp);
                EndPoint point = new IPEndPoint(localIp, 22002);
                RecvSocket.Bind(point);
                RecvSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse("224.0.0.231"), localIp));
                byte[] buffer = new byte[7168];
                while (true)
                {
                    int received;
                    try
                    {
                        // point is overwritten with each sender's address; ReceiveFrom blocks
                        // until a datagram arrives or the socket is closed, and the exception from
                        // closing is what stops this loop.
                        received = RecvSocket.ReceiveFrom(buffer, ref point);
                    }
                    catch (Exception)
                    {
                        //离开本界面关闭socket后退出
                        RecvSocket.Close();
                        break;
                    }
                    // The shared buffer is reused for every datagram, so only the received bytes
                    // are copied out before parsing.
                    byte[] packet = new byte[received];
                    Buffer.BlockCopy(buffer, 0, packet, 0, received);
                    DealData(packet);
                }
            }
            catch (Exception err)
            {
                MyTool.WriteLogInfo("error", LOGFILENAME, "RecvPacket()", "收包失败" + err.Message);
            }
        }

        /// <summary>
        /// 只处理设备信息报文(类型2) 数据为DevInfo的JSON
        /// </summary>
        private void DealData(byte[] Data)
        {
            ushort type;
            byte[] plain = MyTool.Get_RecvData(Data, out type);
            // Packets for which Get_RecvData returns null, and any type other than 2, are dropped
            // without logging.
            if (null == plain || 2 != type) return;
            try
            {
                DevInfo info = JsonConvert.DeserializeObject<DevInfo>(Encoding.UTF8.GetString(plain));
                // This runs on the receive thread, so the row is added through BeginInvoke on the
                // UI thread, where ScanDevice also clears the list and map.
                if (!string.IsNullOrEmpty(info.SerialNum))
                    this.BeginInvoke(new Action<object>(AddDevice), info);
            }
            catch (Exception)
            {
                MyTool.WriteLogInfo("warn", LOGFILENAME, "DealData()", "设备信息格式有误，已丢弃");
            }
        }

        /// <summary>
        /// 一个设备一行 同一个序列号只显示一次
        /// </summary>
        private void AddDevice(object o)
        {
            DevInfo info = (DevInfo)o;
            // A repeated reply from the same device is ignored, so the device keeps its first row.
            if (MyGlobalVar.SerialNumToInfo.Contains(info.SerialNum)) return;
            MyGlobalVar.SerialNumToInfo.Add(info.SerialNum, info);
            ListViewItem item = new ListViewItem(info.SerialNum);
            item.SubItems.Add(info.DevName);
            item.SubItems.Add(info.DevType);
            item.SubItems.Add(MyTool.IntToIp(info.Ip));
            item.SubItems.Add(info.SoftVersion);
            item.SubItems.Add(info.HardVersion);
            DevListView.Items.Add(item);
            FindInfo.Text = "共发现设备" + DevListView.Items.Count + "个";
        }

        private void CloseThread()
        {
            // Closing makes the blocked ReceiveFrom in RecvPacket throw, which ends the receive
            // thread.
            RecvSocket.Close();
        }
        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.FindInfo = new System.Windows.Forms.Label();
            this.DevListView = new System.Windows.Forms.ListView();
            this.SerialHeader = new System.Windows.Forms.ColumnHeader();
            this.NameHeader = new System.Windows.Forms.ColumnHeader();
            this.TypeHeader = new System.Windows.Forms.ColumnHeader();
            this.IpHeader = new System.Windows.Forms.ColumnHeader();
            this.SoftHeader = new System.Windows.Forms.ColumnHeader();
            this.HardHeader = new System.Windows.Forms.ColumnHeader();
            this.ReScan = new System.Windows.Forms.Button();
            this.Next = new System.Windows.Forms.Button();
            this.ComeBack = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::wConfigTool.Properties.Resources.Config;
            this.pictureBox1.Location = new System.Drawing.Point(23, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(740, 37);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // FindInfo
            // 
            this.FindInfo.AutoSize = true;
            this.FindInfo.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FindInfo.Location = new System.Drawing.Point(23, 66);
            this.FindInfo.Name = "FindInfo";
            this.FindInfo.Size = new System.Drawing.Size(119, 14);
            this.FindInfo.TabIndex = 1;
            this.FindInfo.Text = "正在扫描设备...";
            // 
            // DevListView
            // 
            this.DevListView.CheckBoxes = true;
            this.DevListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.SerialHeader,
            this.NameHeader,
            this.TypeHeader,
            this.IpHeader,
            this.SoftHeader,
            this.HardHeader});
            this.DevListView.FullRowSelect = true;
            this.DevListView.Location = new System.Drawing.Point(23, 92);
            this.DevListView.Name = "DevListView";
            this.DevListView.Size = new System.Drawing.Size(740, 280);
            this.DevListView.TabIndex = 2;
            this.DevListView.UseCompatibleStateImageBehavior = false;
            this.DevListView.View = System.Windows.Forms.View.Details;
            // 
            // SerialHeader
            // 
            this.SerialHeader.Text = "序列号";
            this.SerialHeader.Width = 160;
            // 
            // NameHeader
            // 
            this.NameHeader.Text = "设备名称";
            this.NameHeader.Width = 140;
            // 
            // TypeHeader
            // 
            this.TypeHeader.Text = "设备类型";
            this.TypeHeader.Width = 100;
            // 
            // IpHeader
            // 
            this.IpHeader.Text = "IP地址";
            this.IpHeader.Width = 120;
            // 
            // SoftHeader
            // 
            this.SoftHeader.Text = "软件版本";
            this.SoftHeader.Width = 100;
            // 
            // HardHeader
            // 
            this.HardHeader.Text = "硬件版本";
            this.HardHeader.Width = 100;
            // 
            // ReScan
            // 
            this.ReScan.BackColor = System.Drawing.SystemColors.Control;
            this.ReScan.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ReScan.Location = new System.Drawing.Point(23, 395);
            this.ReScan.Name = "ReScan";
            this.ReScan.Size = new System.Drawing.Size(80, 27);
            this.ReScan.TabIndex = 3;
            this.ReScan.Text = "重新扫描";
            this.ReScan.UseVisualStyleBackColor = false;
            // 
            // Next
            // 
            this.Next.BackColor = System.Drawing.SystemColors.Control;
            this.Next.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Next.Location = new System.Drawing.Point(694, 395);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(80, 27);
            this.Next.TabIndex = 4;
            this.Next.Text = "下一步";
            this.Next.UseVisualStyleBackColor = false;
            // 
            // ComeBack
            // 
            this.ComeBack.BackColor = System.Drawing.SystemColors.Control;
            this.ComeBack.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ComeBack.Location = new System.Drawing.Point(576, 395);
            this.ComeBack.Name = "ComeBack";
            this.ComeBack.Size = new System.Drawing.Size(80, 27);
            this.ComeBack.TabIndex = 5;
            this.ComeBack.Text = "上一步";
            this.ComeBack.UseVisualStyleBackColor = false;
            // 
            // OutDeviceList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 430);
            this.Controls.Add(this.ComeBack);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.ReScan);
            this.Controls.Add(this.DevListView);
            this.Controls.Add(this.FindInfo);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "OutDeviceList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "设备配置工具";
            this.Load += new System.EventHandler(this.OutDeviceList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label FindInfo;
        private System.Windows.Forms.ListView DevListView;
        private System.Windows.Forms.ColumnHeader SerialHeader;
        private System.Windows.Forms.ColumnHeader NameHeader;
        private System.Windows.Forms.ColumnHeader TypeHeader;
        private System.Windows.Forms.ColumnHeader IpHeader;
        private System.Windows.Forms.ColumnHeader SoftHeader;
        private System.Windows.Forms.ColumnHeader HardHeader;
        private System.Windows.Forms.Button ReScan;
        private System.Windows.Forms.Button Next;
        private System.Windows.Forms.Button ComeBack;
    }
}
