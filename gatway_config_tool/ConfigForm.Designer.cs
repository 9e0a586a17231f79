namespace gatway_config_tool
{
    partial class ConfigForm
    {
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.Con_DNSAddrLabel = new System.Windows.Forms.Label();
            this.Con_IPAddressLabel = new System.Windows.Forms.Label();
            this.Con_MaskLabel = new System.Windows.Forms.Label();
            this.Con_GatwayLabel = new System.Windows.Forms.Label();
            this.Con_SelDHCPOrStatic = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.Con_PlutAddressLabel = new System.Windows.Forms.Label();
            this.Con_PortLabel = new System.Windows.Forms.Label();
            this.Con_ComPanyIDLabel = new System.Windows.Forms.Label();
            this.Con_AccessPlutSel = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Con_ConfigButton = new System.Windows.Forms.Button();
            this.Con_CancleButton = new System.Windows.Forms.Button();
            this.Con_ConfigTab = new System.Windows.Forms.TabControl();
            this.Con_NetPage = new System.Windows.Forms.TabPage();
            this.Con_DNSAddr2Label = new System.Windows.Forms.Label();
            this.Con_PlutPage = new System.Windows.Forms.TabPage();
            this.Con_DebugPage = new System.Windows.Forms.TabPage();
            this.Con_TelCheckBox = new System.Windows.Forms.CheckBox();
            this.Con_SshCheckBox = new System.Windows.Forms.CheckBox();
            this.Con_ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.Con_ConfigTab.SuspendLayout();
            this.Con_NetPage.SuspendLayout();
            this.Con_PlutPage.SuspendLayout();
            this.Con_DebugPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Con_ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // Con_DNSAddrLabel
            // 
            this.Con_DNSAddrLabel.AutoSize = true;
            this.Con_DNSAddrLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Con_DNSAddrLabel.Location = new System.Drawing.Point(25, 195);
            this.Con_DNSAddrLabel.Name = "Con_DNSAddrLabel";
            this.Con_DNSAddrLabel.Size = new System.Drawing.Size(47, 12);
            this.Con_DNSAddrLabel.TabIndex = 9;
            this.Con_DNSAddrLabel.Text = "DNS地址";
            // 
            // Con_IPAddressLabel
            // 
            this.Con_IPAddressLabel.AutoSize = true;
            this.Con_IPAddressLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Con_IPAddressLabel.Location = new System.Drawing.Point(25, 60);
            this.Con_IPAddressLabel.Name = "Con_IPAddressLabel";
            this.Con_IPAddressLabel.Size = new System.Drawing.Size(53, 12);
            this.Con_IPAddressLabel.TabIndex = 4;
            this.Con_IPAddressLabel.Text = "IP  地址";
            // 
            // Con_MaskLabel
            // 
            this.Con_MaskLabel.AutoSize = true;
            this.Con_MaskLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Con_MaskLabel.Location = new System.Drawing.Point(25, 105);
            this.Con_MaskLabel.Name = "Con_MaskLabel";
            this.Con_MaskLabel.Size = new System.Drawing.Size(53, 12);
            this.Con_MaskLabel.TabIndex = 3;
            this.Con_MaskLabel.Text = "子网掩码";
            // 
            // Con_GatwayLabel
            // 
            this.Con_GatwayLabel.AutoSize = true;
            this.Con_GatwayLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Con_GatwayLabel.Location = new System.Drawing.Point(25, 150);
            this.Con_GatwayLabel.Name = "Con_GatwayLabel";
            this.Con_GatwayLabel.Size = new System.Drawing.Size(53, 12);
            this.Con_GatwayLabel.TabIndex = 2;
            this.Con_GatwayLabel.Text = "默认网关";
            // 
            // Con_SelDHCPOrStatic
            // 
            this.Con_SelDHCPOrStatic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Con_SelDHCPOrStatic.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_SelDHCPOrStatic.FormattingEnabled = true;
            this.Con_SelDHCPOrStatic.Location = new System.Drawing.Point(125, 12);
            this.Con_SelDHCPOrStatic.Name = "Con_SelDHCPOrStatic";
            this.Con_SelDHCPOrStatic.Size = new System.Drawing.Size(160, 20);
            this.Con_SelDHCPOrStatic.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(25, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "IP获取方式";
            // 
            // Con_PlutAddressLabel
            // 
            this.Con_PlutAddressLabel.AutoSize = true;
            this.Con_PlutAddressLabel.Location = new System.Drawing.Point(25, 105);
            this.Con_PlutAddressLabel.Name = "Con_PlutAddressLabel";
            this.Con_PlutAddressLabel.Size = new System.Drawing.Size(53, 12);
            this.Con_PlutAddressLabel.TabIndex = 12;
            this.Con_PlutAddressLabel.Text = "平台地址";
            // 
            // Con_PortLabel
            // 
            this.Con_PortLabel.AutoSize = true;
            this.Con_PortLabel.Location = new System.Drawing.Point(25, 150);
            this.Con_PortLabel.Name = "Con_PortLabel";
            this.Con_PortLabel.Size = new System.Drawing.Size(29, 12);
            this.Con_PortLabel.TabIndex = 11;
            this.Con_PortLabel.Text = "端口";
            // 
            // Con_ComPanyIDLabel
            // 
            this.Con_ComPanyIDLabel.AutoSize = true;
            this.Con_ComPanyIDLabel.Location = new System.Drawing.Point(25, 60);
            this.Con_ComPanyIDLabel.Name = "Con_ComPanyIDLabel";
            this.Con_ComPanyIDLabel.Size = new System.Drawing.Size(41, 12);
            this.Con_ComPanyIDLabel.TabIndex = 9;
            this.Con_ComPanyIDLabel.Text = "用户名";
            // 
            // Con_AccessPlutSel
            // 
            this.Con_AccessPlutSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Con_AccessPlutSel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_AccessPlutSel.FormattingEnabled = true;
            this.Con_AccessPlutSel.Location = new System.Drawing.Point(125, 12);
            this.Con_AccessPlutSel.Name = "Con_AccessPlutSel";
            this.Con_AccessPlutSel.Size = new System.Drawing.Size(160, 20);
            this.Con_AccessPlutSel.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(25, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "接入平台";
            // 
            // Con_ConfigButton
            // 
            this.Con_ConfigButton.BackColor = System.Drawing.SystemColors.Control;
            this.Con_ConfigButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_ConfigButton.Location = new System.Drawing.Point(152, 348);
            this.Con_ConfigButton.Name = "Con_ConfigButton";
            this.Con_ConfigButton.Size = new System.Drawing.Size(75, 23);
            this.Con_ConfigButton.TabIndex = 5;
            this.Con_ConfigButton.Text = "确定";
            this.Con_ConfigButton.UseVisualStyleBackColor = false;
            // 
            // Con_CancleButton
            // 
            this.Con_CancleButton.BackColor = System.Drawing.SystemColors.Control;
            this.Con_CancleButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Con_CancleButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Con_CancleButton.Location = new System.Drawing.Point(251, 347);
            this.Con_CancleButton.Name = "Con_CancleButton";
            this.Con_CancleButton.Size = new System.Drawing.Size(75, 23);
            this.Con_CancleButton.TabIndex = 6;
            this.Con_CancleButton.Text = "取消";
            this.Con_CancleButton.UseVisualStyleBackColor = false;
            // 
            // Con_ConfigTab
            // 
            this.Con_ConfigTab.Controls.Add(this.Con_NetPage);
            this.Con_ConfigTab.Controls.Add(this.Con_PlutPage);
            this.Con_ConfigTab.Controls.Add(this.Con_DebugPage);
            this.Con_ConfigTab.Location = new System.Drawing.Point(10, 0);
            this.Con_ConfigTab.Name = "Con_ConfigTab";
            this.Con_ConfigTab.SelectedIndex = 0;
            this.Con_ConfigTab.Size = new System.Drawing.Size(330, 330);
            this.Con_ConfigTab.TabIndex = 7;
            // 
            // Con_NetPage
            // 
            this.Con_NetPage.BackColor = System.Drawing.Color.White;
            this.Con_NetPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Con_NetPage.Controls.Add(this.Con_DNSAddr2Label);
            this.Con_NetPage.Controls.Add(this.Con_DNSAddrLabel);
            this.Con_NetPage.Controls.Add(this.label1);
            this.Con_NetPage.Controls.Add(this.Con_SelDHCPOrStatic);
            this.Con_NetPage.Controls.Add(this.Con_IPAddressLabel);
            this.Con_NetPage.Controls.Add(this.Con_MaskLabel);
            this.Con_NetPage.Controls.Add(this.Con_GatwayLabel);
            this.Con_NetPage.Location = new System.Drawing.Point(4, 22);
            this.Con_NetPage.Name = "Con_NetPage";
            this.Con_NetPage.Padding = new System.Windows.Forms.Padding(3);
            this.Con_NetPage.Size = new System.Drawing.Size(322, 304);
            this.Con_NetPage.TabIndex = 0;
            this.Con_NetPage.Text = "网络配置";
            // 
            // Con_DNSAddr2Label
            // 
            this.Con_DNSAddr2Label.AutoSize = true;
            this.Con_DNSAddr2Label.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Con_DNSAddr2Label.Location = new System.Drawing.Point(25, 240);
            this.Con_DNSAddr2Label.Name = "Con_DNSAddr2Label";
            this.Con_DNSAddr2Label.Size = new System.Drawing.Size(71, 12);
            this.Con_DNSAddr2Label.TabIndex = 12;
            this.Con_DNSAddr2Label.Text = "备选DNS地址";
            // 
            // Con_PlutPage
            // 
            this.Con_PlutPage.BackColor = System.Drawing.Color.White;
            this.Con_PlutPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Con_PlutPage.Controls.Add(this.label5);
            this.Con_PlutPage.Controls.Add(this.Con_PortLabel);
            this.Con_PlutPage.Controls.Add(this.Con_AccessPlutSel);
            this.Con_PlutPage.Controls.Add(this.Con_PlutAddressLabel);
            this.Con_PlutPage.Controls.Add(this.Con_ComPanyIDLabel);
            this.Con_PlutPage.Location = new System.Drawing.Point(4, 22);
            this.Con_PlutPage.Name = "Con_PlutPage";
            this.Con_PlutPage.Padding = new System.Windows.Forms.Padding(3);
            this.Con_PlutPage.Size = new System.Drawing.Size(322, 304);
            this.Con_PlutPage.TabIndex = 1;
            this.Con_PlutPage.Text = "管理平台设置";
            // 
            // Con_DebugPage
            // 
            this.Con_DebugPage.Controls.Add(this.Con_TelCheckBox);
            this.Con_DebugPage.Controls.Add(this.Con_SshCheckBox);
            this.Con_DebugPage.Location = new System.Drawing.Point(4, 22);
            this.Con_DebugPage.Name = "Con_DebugPage";
            this.Con_DebugPage.Padding = new System.Windows.Forms.Padding(3);
            this.Con_DebugPage.Size = new System.Drawing.Size(322, 304);
            this.Con_DebugPage.TabIndex = 2;
            this.Con_DebugPage.Text = "调试选项";
            this.Con_DebugPage.UseVisualStyleBackColor = true;
            // 
            // Con_TelCheckBox
            // 
            this.Con_TelCheckBox.AutoSize = true;
            this.Con_TelCheckBox.Location = new System.Drawing.Point(204, 46);
            this.Con_TelCheckBox.Name = "Con_TelCheckBox";
            this.Con_TelCheckBox.Size = new System.Drawing.Size(84, 16);
            this.Con_TelCheckBox.TabIndex = 11;
            this.Con_TelCheckBox.Text = "启用telnet";
            this.Con_TelCheckBox.UseVisualStyleBackColor = true;
            // 
            // Con_SshCheckBox
            // 
            this.Con_SshCheckBox.AutoSize = true;
            this.Con_SshCheckBox.Location = new System.Drawing.Point(43, 46);
            this.Con_SshCheckBox.Name = "Con_SshCheckBox";
            this.Con_SshCheckBox.Size = new System.Drawing.Size(66, 16);
            this.Con_SshCheckBox.TabIndex = 10;
            this.Con_SshCheckBox.Text = "启用ssh";
            this.Con_SshCheckBox.UseVisualStyleBackColor = true;
            // 
            // Con_ErrorProvider
            // 
            this.Con_ErrorProvider.ContainerControl = this;
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(344, 382);
            this.Controls.Add(this.Con_ConfigTab);
            this.Controls.Add(this.Con_CancleButton);
            this.Controls.Add(this.Con_ConfigButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ConfigForm";
            this.Text = "信锐设备配置工具";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.Con_ConfigTab.ResumeLayout(false);
            this.Con_NetPage.ResumeLayout(false);
            this.Con_NetPage.PerformLayout();
            this.Con_PlutPage.ResumeLayout(false);
            this.Con_PlutPage.PerformLayout();
            this.Con_DebugPage.ResumeLayout(false);
            this.Con_DebugPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Con_ErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label Con_IPAddressLabel;
        private System.Windows.Forms.Label Con_MaskLabel;
        private System.Windows.Forms.Label Con_GatwayLabel;
        private System.Windows.Forms.ComboBox Con_SelDHCPOrStatic;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label Con_PlutAddressLabel;
        private System.Windows.Forms.Label Con_PortLabel;
        private System.Windows.Forms.Label Con_ComPanyIDLabel;
        private System.Windows.Forms.ComboBox Con_AccessPlutSel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button Con_ConfigButton;
        private System.Windows.Forms.Button Con_CancleButton;
        private System.Windows.Forms.Label Con_DNSAddrLabel;
        private System.Windows.Forms.TabControl Con_ConfigTab;
        private System.Windows.Forms.TabPage Con_NetPage;
        private System.Windows.Forms.TabPage Con_PlutPage;
        private System.Windows.Forms.ErrorProvider Con_ErrorProvider;
        private System.Windows.Forms.Label Con_DNSAddr2Label;
        private System.Windows.Forms.TabPage Con_DebugPage;
        private System.Windows.Forms.CheckBox Con_TelCheckBox;
        private System.Windows.Forms.CheckBox Con_SshCheckBox;
    }
}
