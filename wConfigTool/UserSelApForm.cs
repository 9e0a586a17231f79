/*
 * Lists the IPv4 addresses of the enabled network adapters, lets the user pick one, and stores it
 * in MyGlobalVar.LocalIp for the device-list form. GetAdapters and FormNum are virtual, so a
 * derived form can offer a different adapter set and its own form number while reusing the loading
 * and navigation code. Next records FormNum as LastUserChoiceForm so the following form's back
 * button returns here. It then sets the next form to 10 in clear-fault mode or to 4 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace wConfigTool
{
    /// <summary>
    /// 选择网卡界面(AP方式) 列出所有已启用并且有IPv4地址的网卡
    /// 清除故障模式下是界面9 下一步进入界面10
    /// </summary>
    public class UserSelApForm : Form
    {
        private const string LOGFILENAME = "UserSelApForm.cs";
        /// <summary>
        /// Rows in AdapterView are added in this list's order, so a selected row index is also an
        /// index into this list.
        /// </summary>
        private List<AdapterInfo> AdapterList = new List<AdapterInfo>();

        public UserSelApForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 本界面的编号 下一个界面的上一步返回这里
        /// </summary>
        protected virtual int FormNum
        {
            get { return 1 == MyGlobalVar.SelClearFault ? 9 : 3; }
        }

        /// <summary>
        /// 列出可以选择的网卡：所有已启用的网卡
        /// </summary>
        private protected virtual List<AdapterInfo> GetAdapters()
        {
            // Passes false for isWireless, so every entry from this form is marked as not
            // wireless.
            return GetIpv4Adapters(MyTool.UpAdapters(), false);
        }

        private protected List<AdapterInfo> GetIpv4Adapters(IEnumerable<NetworkInterface> interfaces, bool isWireless)
        {
            List<AdapterInfo> list = new List<AdapterInfo>();
            foreach (NetworkInterface ni in interfaces)
            {
                foreach (UnicastIPAddressInformation addr in ni.GetIPProperties().UnicastAddresses)
                {
                    // Only IPv4 addresses are kept; IPv6 addresses on the same adapter are
                    // skipped.
                    if (AddressFamily.InterNetwork != addr.Address.AddressFamily) continue;
                    AdapterInfo info = new AdapterInfo();
                    // An adapter yields one entry per IPv4 address: adapter A with two addresses
                    // and B with one give entries with index 0, 1 and 2, with A appearing twice.
                    info.index = list.Count;
                    info.Id = ni.Name;
                    info.IP = addr.Address.ToString();
                    info.isWireless = isWireless;
                    list.Add(info);
                }
            }
            return list;
        }

        private void UserSelApForm_Load(object sender, EventArgs e)
        {
            this.Location = new Point(100, 100);
            // Stays 0 if the window is closed without Next or ComeBack.
            MyGlobalVar.UserChoiceForm = 0;
            Next.Click += new EventHandler(Next_Click);
            ComeBack.Click += new EventHandler(ComeBack_Click);

            AdapterList = GetAdapters();
            foreach (AdapterInfo info in AdapterList)
            {
                ListViewItem item = new ListViewItem(info.Id);
                item.SubItems.Add(info.IP);
                AdapterView.Items.Add(item);
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "UserSelApForm_Load()", "找到网卡" + AdapterList.Count + "个");
        }

        private void Next_Click(object sender, EventArgs e)
        {
            if (AdapterView.SelectedIndices.Count < 1)
            {
                MessageBox.Show("请选择一个网卡");
                return;
            }
            // MultiSelect is off, so at most one row is selected and the first index is the
            // choice.
            AdapterInfo info = AdapterList[AdapterView.SelectedIndices[0]];
            MyGlobalVar.LocalIp = info.IP;
            MyGlobalVar.LastUserChoiceForm = FormNum;
            MyGlobalVar.UserChoiceForm = 1 == MyGlobalVar.SelClearFault ? 10 : 4;
            MyTool.WriteLogInfo("info", LOGFILENAME, "Next_Click()", "选择网卡" + info.Id + " " + info.IP);
            this.Close();
        }

        private void ComeBack_Click(object sender, EventArgs e)
        {
            // Sets form 1 as the next form without touching LastUserChoiceForm or LocalIp.
            MyGlobalVar.UserChoiceForm = 1;
            this.Close();
        }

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
            this.TipLabel = new System.Windows.Forms.Label();
            this.AdapterView = new System.Windows.Forms.ListView();
            this.NameHeader = new System.Windows.Forms.ColumnHeader();
            this.IpHeader = new System.Windows.Forms.ColumnHeader();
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
            // TipLabel
            // 
            this.TipLabel.AutoSize = true;
            this.TipLabel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.TipLabel.Location = new System.Drawing.Point(23, 66);
            this.TipLabel.Name = "TipLabel";
            this.TipLabel.Size = new System.Drawing.Size(203, 14);
            this.TipLabel.TabIndex = 1;
            this.TipLabel.Text = "请选择与设备连接的网卡：";
            // 
            // AdapterView
            // 
            this.AdapterView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.NameHeader,
            this.IpHeader});
            this.AdapterView.FullRowSelect = true;
            this.AdapterView.HideSelection = false;
            this.AdapterView.Location = new System.Drawing.Point(23, 92);
            this.AdapterView.MultiSelect = false;
            this.AdapterView.Name = "AdapterView";
            this.AdapterView.Size = new System.Drawing.Size(740, 280);
            this.AdapterView.TabIndex = 2;
            this.AdapterView.UseCompatibleStateImageBehavior = false;
            this.AdapterView.View = System.Windows.Forms.View.Details;
            // 
            // NameHeader
            // 
            this.NameHeader.Text = "网卡名称";
            this.NameHeader.Width = 360;
            // 
            // IpHeader
            // 
            this.IpHeader.Text = "IP地址";
            this.IpHeader.Width = 360;
            // 
            // Next
            // 
            this.Next.BackColor = System.Drawing.SystemColors.Control;
            this.Next.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Next.Location = new System.Drawing.Point(694, 395);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(80, 27);
            this.Next.TabIndex = 3;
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
            this.ComeBack.TabIndex = 4;
            this.ComeBack.Text = "上一步";
            this.ComeBack.UseVisualStyleBackColor = false;
            // 
            // UserSelApForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 430);
            this.Controls.Add(this.ComeBack);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.AdapterView);
            this.Controls.Add(this.TipLabel);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "UserSelApForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "设备配置工具";
            this.Load += new System.EventHandler(this.UserSelApForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label TipLabel;
        private System.Windows.Forms.ListView AdapterView;
        private System.Windows.Forms.ColumnHeader NameHeader;
        private System.Windows.Forms.ColumnHeader IpHeader;
        private System.Windows.Forms.Button Next;
        private System.Windows.Forms.Button ComeBack;
    }
}
