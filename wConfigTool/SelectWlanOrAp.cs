/*
 * Asks how to reach the devices and stores the answer in MyGlobalVar for whatever shows the next
 * form. The WLAN, AP and clear-fault choices set UserChoiceForm to 2, 3 or 9 and close this form.
 * The gateway choice instead opens DevListForm modally from here and closes this form only when
 * that form leaves Global_Class.user_choice_form at something other than 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using gatway_config_tool;

namespace wConfigTool
{
    /// <summary>
    /// 第一个界面 选择连接设备的方式
    /// </summary>
    public class SelectWlanOrAp : Form
    {
        private const string LOGFILENAME = "SelectWlanOrAp.cs";

        public SelectWlanOrAp()
        {
            InitializeComponent();
        }

        private void SelectWlanOrAp_Load(object sender, EventArgs e)
        {
            this.Location = new Point(100, 100);
            // Stays 0 unless a WLAN, AP or clear-fault choice sets it, including when the gateway
            // path closes this form.
            MyGlobalVar.UserChoiceForm = 0;
            Next.Click += new EventHandler(Next_Click);
            MyTool.WriteLogInfo("info", LOGFILENAME, "SelectWlanOrAp_Load()", "选择连接方式界面加载完成");
        }

        /// <summary>
        /// 无线网卡为2 有线网卡为3 清除故障为9(同时打开清除故障模式) 网关配置打开网关界面
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            // Cleared on every click so that only the clear-fault branch leaves it at 1.
            MyGlobalVar.SelClearFault = 0;
            if (SelGatway.Checked)
            {
                // 网卡信息只加载一次
                if (0 == Net_Card_Class.name_to_mac_info.Count)
                {
                    Net_Card_Class.Net_Card_Class_Init();
                    Net_Card_Class.Init_Net_All_Net_Card();
                }
                // ShowDialog blocks here until the gateway form closes.
                new DevListForm().ShowDialog();
                // 网关界面点击返回时留在本界面 直接关闭网关界面则结束程序
                if (1 != Global_Class.user_choice_form)
                {
                    this.Close();
                }
                return;
            }
            if (SelWlan.Checked)
            {
                MyGlobalVar.UserChoiceForm = 2;
            }
            else if (SelAp.Checked)
            {
                MyGlobalVar.UserChoiceForm = 3;
            }
            else
            {
                // Reached only when the clear-fault button is checked, since all four radio
                // buttons sit in the same container and form one group.
                MyGlobalVar.SelClearFault = 1;
                MyGlobalVar.UserChoiceForm = 9;
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "Next_Click()", "用户选择界面" + MyGlobalVar.UserChoiceForm);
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
            this.SelWlan = new System.Windows.Forms.RadioButton();
            this.SelAp = new System.Windows.Forms.RadioButton();
            this.SelClearFault = new System.Windows.Forms.RadioButton();
            this.SelGatway = new System.Windows.Forms.RadioButton();
            this.Next = new System.Windows.Forms.Button();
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
            this.TipLabel.Location = new System.Drawing.Point(23, 76);
            this.TipLabel.Name = "TipLabel";
            this.TipLabel.Size = new System.Drawing.Size(161, 14);
            this.TipLabel.TabIndex = 1;
            this.TipLabel.Text = "请选择连接设备的方式：";
            // 
            // SelWlan
            // 
            this.SelWlan.AutoSize = true;
            this.SelWlan.Checked = true;
            this.SelWlan.Location = new System.Drawing.Point(60, 120);
            this.SelWlan.Name = "SelWlan";
            this.SelWlan.Size = new System.Drawing.Size(300, 16);
            this.SelWlan.TabIndex = 2;
            this.SelWlan.TabStop = true;
            this.SelWlan.Text = "通过无线网卡连接设备(WLAN)";
            // 
            // SelAp
            // 
            this.SelAp.AutoSize = true;
            this.SelAp.Location = new System.Drawing.Point(60, 160);
            this.SelAp.Name = "SelAp";
            this.SelAp.Size = new System.Drawing.Size(300, 16);
            this.SelAp.TabIndex = 3;
            this.SelAp.Text = "连接设备的热点进行配置(AP)";
            // 
            // SelClearFault
            // 
            this.SelClearFault.AutoSize = true;
            this.SelClearFault.Location = new System.Drawing.Point(60, 200);
            this.SelClearFault.Name = "SelClearFault";
            this.SelClearFault.Size = new System.Drawing.Size(300, 16);
            this.SelClearFault.TabIndex = 4;
            this.SelClearFault.Text = "清除设备故障";
            // 
            // SelGatway
            // 
            this.SelGatway.AutoSize = true;
            this.SelGatway.Location = new System.Drawing.Point(60, 240);
            this.SelGatway.Name = "SelGatway";
            this.SelGatway.Size = new System.Drawing.Size(300, 16);
            this.SelGatway.TabIndex = 5;
            this.SelGatway.Text = "网关配置";
            // 
            // Next
            // 
            this.Next.BackColor = System.Drawing.SystemColors.Control;
            this.Next.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Next.Location = new System.Drawing.Point(694, 395);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(80, 27);
            this.Next.TabIndex = 6;
            this.Next.Text = "下一步";
            this.Next.UseVisualStyleBackColor = false;
            // 
            // SelectWlanOrAp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 430);
            this.Controls.Add(this.Next);
            this.Controls.Add(this.SelGatway);
            this.Controls.Add(this.SelClearFault);
            this.Controls.Add(this.SelAp);
            this.Controls.Add(this.SelWlan);
            this.Controls.Add(this.TipLabel);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "SelectWlanOrAp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "设备配置工具";
            this.Load += new System.EventHandler(this.SelectWlanOrAp_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label TipLabel;
        private System.Windows.Forms.RadioButton SelWlan;
        private System.Windows.Forms.RadioButton SelAp;
        private System.Windows.Forms.RadioButton SelClearFault;
        private System.Windows.Forms.RadioButton SelGatway;
        private System.Windows.Forms.Button Next;
    }
}
