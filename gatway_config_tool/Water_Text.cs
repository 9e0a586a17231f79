using System;
using System.Drawing;
using System.Windows.Forms;

namespace gatway_config_tool
{
    /// <summary>
    /// 带水印的输入框 没有内容且没有焦点时显示灰色的提示文字
    /// </summary>
    public class Water_Text : TextBox
    {
        private Label watermark = new Label();

        public Water_Text()
        {
            watermark.AutoSize = true;
            watermark.ForeColor = Color.Gray;
            watermark.BackColor = SystemColors.Window;
            watermark.Location = new Point(1, 1);
            watermark.Cursor = Cursors.IBeam;
            // 点击提示文字时把焦点交给输入框
            watermark.Click += (sender, e) => Focus();
            Controls.Add(watermark);
        }

        public string WatermarkContext
        {
            get { return watermark.Text; }
            set { watermark.Text = value; }
        }

        public Font WatermarkFont
        {
            get { return watermark.Font; }
            set { watermark.Font = value; }
        }

        private void Show_Watermark()
        {
            watermark.Visible = "" == Text && !Focused;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Show_Watermark();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Show_Watermark();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Show_Watermark();
        }
    }
}
