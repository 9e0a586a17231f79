namespace wConfigTool
{
    partial class ShowDetail
    {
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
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
            // ShowDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(447, 371);
            this.Controls.Add(this.ShowConfigRes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShowDetail";
            this.Text = "详情";
            this.Load += new System.EventHandler(this.ShowDetail_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView ShowConfigRes;
    }
}
