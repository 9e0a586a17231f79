/*
 * Shows each serial number in the shared selected-serial collection beside its configuration
 * outcome, in a two-column details list. On load the form first builds the column headers, then
 * adds one row per entry, marked success or timeout by whether that serial number is in the shared
 * success list.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;

namespace wConfigTool
{
    public partial class ShowDetail : Form
    {
        public ShowDetail()
        {
            InitializeComponent();
        }

        private void ShowDetail_Load(object sender, EventArgs e)
        {
            // Columns must exist before rows are added, because each row's subitem fills the
            // second column.
            InitListView();
            ShowTheResult();
        }

        private void InitListView()
        {
            ShowConfigRes.View = View.Details;
            ShowConfigRes.GridLines = false;

            string[] TempListView =
            {
                "        序列号          ",
                "       配置结果      "
            };

            for (int i = 0; i < 2; i++)
            {
                AddHeader(TempListView[i]);
            }
            // A width of -2 sizes each column to its header text, so the padding spaces in the
            // header strings set each column's width.
            for (int k = 0; k < 2; k++)
                ShowConfigRes.Columns[k].Width = -2;
        }

        private void AddHeader(string Text)
        {
            ColumnHeader newHeader = new ColumnHeader();
            newHeader.Text = Text;
            ShowConfigRes.Columns.Add(newHeader);
        }

        private void ShowTheResult()     //将结果显示至列称为“配置结果”的单元格
        {
            string SerialNumber = null;
            string NeededData = null;

            // Each key is cast to string, so a key of any other type throws here.
            foreach (DictionaryEntry sn in MyGlobalVar.SelectSerialNumList)
            {
                SerialNumber = (string)sn.Key;
                NeededData = "成功";
                // Any serial number missing from the success list is shown as a timeout; there is
                // no other failure state.
                if (!MyGlobalVar.ConfigSuccessList.Contains(SerialNumber))
                {
                    NeededData = "超时";
                }
                AddItem(SerialNumber, NeededData);
            }
        }

        private void AddItem(string SerialNum, string Result)
        {
            ListViewItem NewItem = new ListViewItem();
            NewItem.Text = "   " + SerialNum;
            NewItem.SubItems.Add("      " + Result);
            ShowConfigRes.Items.Add(NewItem);
        }
    }
}
