using System;
using System.Collections;
using System.Threading;
using System.Windows.Forms;

namespace gatway_config_tool
{
    /// <summary>
    /// 配置结果 每个选中的设备一行：0 超时 1 成功 2 失败
    /// </summary>
    public class ResultForm : Form
    {
        public ResultForm()
        {
            InitializeComponent();
        }

        private void ResultForm_Load(object sender, EventArgs e)
        {
            ShowConfigRes.View = View.Details;
            ShowConfigRes.GridLines = false;
            ShowConfigRes.Columns.Add("        MAC地址          ");
            ShowConfigRes.Columns.Add("       配置结果      ");

            string[] result_text = { "超时", "成功", "失败" };
            Monitor.Enter(Global_Class.sel_dev_list_lock);
            foreach (DictionaryEntry de in Global_Class.sel_dev_mac)
            {
                ListViewItem item = new ListViewItem("   " + de.Key);
                item.SubItems.Add("      " + result_text[(int)de.Value]);
                ShowConfigRes.Items.Add(item);
            }
            Monitor.Exit(Global_Class.sel_dev_list_lock);
            // 列宽按表头和内容中较宽的调整
            for (int k = 0; k < 2; k++)
                ShowConfigRes.Columns[k].Width = -2;
        }

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ShowConfigRes = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // ShowConfigRes
            // 
            this.ShowConfigRes.Location = new System.Drawing.Point(-1, 2);
            this.ShowConfigRes.Name = "ShowConfigRes";
            this.ShowConfigRes.Size = new System.Drawing.Size(448, 370);
            this.ShowConfigRes.TabIndex = 0;
            this.ShowConfigRes.UseCompatibleStateImageBehavior = false;
            // 
            // ResultForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(447, 371);
            this.Controls.Add(this.ShowConfigRes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ResultForm";
            this.Text = "配置结果";
            this.Load += new System.EventHandler(this.ResultForm_Load);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ListView ShowConfigRes;
    }
}
