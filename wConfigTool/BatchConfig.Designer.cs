namespace wConfigTool
{
    partial class BatchConfig
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchConfig));
            this.Next = new System.Windows.Forms.Button();
            this.ComeBack = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Loading = new CNPOPSOFT.Controls.LoadingCircle();
            this.LoadingText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // Next
            // 
            this.Next.BackColor = System.Drawing.SystemColors.Control;
            this.Next.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Next.Location = new System.Drawing.Point(691, 395);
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
            this.ComeBack.Location = new System.Drawing.Point(570, 395);
            this.ComeBack.Name = "ComeBack";
            this.ComeBack.Size = new System.Drawing.Size(80, 27);
            this.ComeBack.TabIndex = 4;
            this.ComeBack.Text = "上一步";
            this.ComeBack.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::wConfigTool.Properties.Resources.Config;
            this.pictureBox1.Location = new System.Drawing.Point(23, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(740, 37);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // Loading
            // 
            this.Loading.Active = false;
            this.Loading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Loading.Color = System.Drawing.Color.DarkGray;
            this.Loading.InnerCircleRadius = 5;
            this.Loading.Location = new System.Drawing.Point(1, 2);
            this.Loading.Name = "Loading";
            this.Loading.NumberSpoke = 12;
            this.Loading.OuterCircleRadius = 11;
            this.Loading.RotationSpeed = 100;
            this.Loading.Size = new System.Drawing.Size(791, 422);
            this.Loading.SpokeThickness = 2;
            this.Loading.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.MacOSX;
            this.Loading.TabIndex = 9;
            this.Loading.Text = "loadingCircle1";
            // 
            // LoadingText
            // 
            this.LoadingText.AutoSize = true;
            this.LoadingText.Location = new System.Drawing.Point(348, 236);
            this.LoadingText.Name = "LoadingText";
            this.LoadingText.Size = new System.Drawing.Size(95, 12);
            this.LoadingText.TabIndex = 10;
            this.LoadingText.Text = "正在保存配置...";
            // 
            // BatchConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(794, 430);
            this.Controls.Add(this.LoadingText);
            this.Controls.Add(this.Loading);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.ComeBack);
            this.Controls.Add(this.Next);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "BatchConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "信锐设备配置工具";
            this.Load += new System.EventHandler(this.BatchConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button Next;
        private System.Windows.Forms.Button ComeBack;
        private System.Windows.Forms.PictureBox pictureBox1;
        private CNPOPSOFT.Controls.LoadingCircle Loading;
        private System.Windows.Forms.Label LoadingText;
    }
}
