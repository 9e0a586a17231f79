/*
 * Shows how a device configuration round ended and lets the user resend configuration to devices
 * that have not yet answered. On load it counts selected serial numbers against confirmed ones
 * from MyGlobalVar. It then starts a background thread that joins a UDP multicast group and
 * listens for device replies. Each valid reply with protocol number 6 adds its serial number to
 * ConfigSuccessList and advances a progress counter, which is redrawn on the UI thread through
 * BeginInvoke. The retry button starts a second background thread that resends each pending
 * device's cached JSON file and then recounts on the UI thread. Closing the shared RecvSocket is
 * what ends the receive loop, and MyGlobalVar.UserChoiceForm tells the caller which screen
 * follows.
 */
using System;
using System.Net;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;

using Newtonsoft.Json;

namespace wConfigTool
{
    public class DisplayResult : System.Windows.Forms.Form
    {
        private const string LOGFILENAME = "DisplayResult.cs";

        /// <summary>
        /// Counts devices confirmed since the last ShowTheResult recount, which resets it to 0;
        /// DealData_6 increments it on the receive thread.
        /// </summary>
        private int configedNum = 0; //保存配置中的进度
        /// <summary>
        /// Number of devices still unconfirmed at the last recount, used as the denominator of the
        /// progress text.
        /// </summary>
        private int configTotalNum = 0;
        private string ResultStr = string.Empty;

        /// <summary>
        /// One UDP socket for the form's lifetime: RecvPacket binds it, and CloseThread closes it,
        /// which makes a blocked ReceiveFrom throw and so ends the receive loop.
        /// </summary>
        private System.Net.Sockets.Socket RecvSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);

        private System.Windows.Forms.Label SummaryInfo;
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.LinkLabel LinkToIE;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button Finish;
        private System.Windows.Forms.Button ReScan;
        private System.Windows.Forms.Button TryAgain;
        private System.Windows.Forms.Button ShowDetails;
        private System.Windows.Forms.Label label6;
        private CNPOPSOFT.Controls.LoadingCircle Loading;
        private System.Windows.Forms.Label LoadingText;

        public DisplayResult()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// ShowTheResult runs before MyOpenThread, so the counters are set before any reply can
        /// increment configedNum.
        /// </summary>
        private void DisplayResult_Load(object sender, EventArgs e)
        {
            Location = new Point(100,100);
            // Reset here; ReScan and the failure paths overwrite it before closing, so leaving
            // through 完成 leaves it at 0.
            MyGlobalVar.UserChoiceForm = 0;
            Loading.Hide();
            LoadingText.Hide();  //默认让这两个隐藏

            LoadLinkAddress();  //加载平台地址
            
			//按钮的鼠标点击事件绑定
			ShowDetails.Click += new EventHandler(ShowDetails_Click); //詳細
			ReScan.Click += new EventHandler(ReScan_Click);//重新扫描
			Finish.Click += new EventHandler(Finish_Click);//完成
			LinkToIE.Click += new EventHandler(LinkToIE_Click);//打开平台按钮
			TryAgain.Click += new EventHandler(TryAgain_Click);//重试按钮
            
            ShowTheResult();
            MyOpenThread();

            MyTool.WriteLogInfo("info", LOGFILENAME, "DisplayResult_Load()", "配置完成界面加载完成");
        }

        /// <summary>
        /// For the public platform the designer text is kept. Otherwise label3 is pushed right by 7
        /// pixels for each character of the address beyond 15. For example, a 20-character address
        /// gives 300 + 5*7 = 335, and any address of 15 characters or fewer gives 300.
        /// </summary>
        private void LoadLinkAddress()
        {
            if (!MyGlobalVar.isPublicPlat)
            {
                LinkToIE.Text = " https://" + MyGlobalVar.platAddress + "/";
                int len = MyGlobalVar.platAddress.Length;
                int label3LocationX = 300;
                if (len > 15)
                {
                    label3LocationX += (len - 15) * 7;
                }
                label3.Location = new Point(label3LocationX, LinkToIE.Location.Y);
            }
        }
        
        /// <summary>
        /// OpenSendThread returns at once; the spinner shown here stays up until the send thread's
        /// HideLoading call recounts the results. With 3 devices pending, the text starts as
        /// "(0/3)".
        /// </summary>
        private void TryAgain_Click(object sender, EventArgs e)
        {
            // The form is already closed when the network is unavailable; nothing is resent then.
            if (!TestInternetError()) return;  //测试网络是否可用

            OpenSendThread();  //开启线程发包重试
            LoadingText.Text = "正在保存配置(" + configedNum + "/" + configTotalNum + ") ...";

            Loading.Show();
            LoadingText.Show();

            Loading.Active = true;
            MyTool.WriteLogInfo("info", LOGFILENAME, "TryAgain_Click()", "用户选择重试");
        }

        /// <summary>
        /// Returns false only after restoring the previous screen choice, closing the receive
        /// socket, telling the user and closing this form.
        /// </summary>
        private bool TestInternetError()
        {
            if (!MyTool.WireLessEnable())
            {
                MyGlobalVar.UserChoiceForm = MyGlobalVar.LastUserChoiceForm;
                CloseThread();
                System.Windows.Forms.MessageBox.Show("您的网络开小差了，请检查网络情况");
                MyTool.WriteLogInfo("info", LOGFILENAME, "TestInternetError()", "测试结果网络不可用");
                this.Close();
                return false;
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "TestInternetError()", "测试成功网络可用");
            return true;
        }

        /// <summary>
        /// The dialog is modal, so the log line is written only after it closes.
        /// </summary>
        private void ShowDetails_Click(object sender, EventArgs e)
        {
            ShowDetail sd = new ShowDetail();
            sd.ShowDialog();
            MyTool.WriteLogInfo("info", LOGFILENAME, "ShowDetails_Click()", "显示详细信息");
        }

        /// <summary>
        /// Sends the caller back to scanning (4), or to 9 when SelClearFault is 1. The cached files
        /// under DIRNAME are cleared before the form closes.
        /// </summary>
        private void ReScan_Click(object sender, EventArgs e)
        {
            MyGlobalVar.UserChoiceForm = 4;
            if (1 == MyGlobalVar.SelClearFault)
            {
                MyGlobalVar.UserChoiceForm = 9;  //从设置跳转过来的
            }
            CloseThread();
            MyTool.ClearDir(MyGlobalVar.DIRNAME);  //清理文件夹后缓存后返回重新扫描
            MyTool.WriteLogInfo("info", LOGFILENAME, "ReScan_Click()", "用户选择重新扫描");
            this.Close();
        }

        private void Finish_Click(object sender, EventArgs e)
        {
            CloseThread();
            MyTool.WriteLogInfo("info", LOGFILENAME, "Finish_Click()", "程序结束");
            this.Close();
        }

        /// <summary>
        /// 用默认浏览器打开超链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LinkToIE_Click(object sender, EventArgs e)
        {
            //点击后打开IE
            string Url = ((LinkLabel)sender).Text;
            // The link text is passed as the argument to explorer.exe. In the private-platform
            // case that text begins with a space, as set in LoadLinkAddress.
            System.Diagnostics.Process.Start("explorer.exe", Url);
        }

        //重试的时候只开启发包线程
        private void OpenSendThread()
        {
            // The thread is a background thread, so it does not keep the process alive once the
            // forms close. If it cannot start, the form closes with choice 4, as in MyOpenThread.
            try
            {
                Thread MyThreadSend = new Thread(new ThreadStart(OpenSendPacket));
                MyThreadSend.IsBackground = true;
                MyThreadSend.Start();
                MyTool.WriteLogInfo("info", LOGFILENAME, "MyOpenThread()", "线程开启成功");
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                MyTool.WriteLogInfo("info", LOGFILENAME, "MyOpenThread()", "线程开启失败" + err.ToString());

                MyGlobalVar.UserChoiceForm = 4;
                this.Close();
            }
        }

        //重试遍历集合，仅对没有收到配置等于一的进行发包配置
        private void OpenSendPacket()
        {
            // Keys of SelectSerialNumList are the serial numbers. Only devices absent from
            // ConfigSuccessList are resent, and confirmed ones have their cache file deleted.
            foreach (DictionaryEntry de in MyGlobalVar.SelectSerialNumList)
            {
                string serialNum = (string)de.Key;
                // For example, serial "ABC" maps to DIRPATH + "ABCjsondata.txt". A pending device
                // without this file is silently skipped.
                string jFile = MyGlobalVar.DIRPATH + serialNum + "jsondata.txt";
                
                //判断是否已经接收到了上报序列号，也就是该设备是否已经发送了UDP组播
                if (!MyGlobalVar.ConfigSuccessList.Contains(serialNum))
                {
                    if (MyTool.FileExist(jFile))
                    {
                        string datajson = MyTool.ReadFile(jFile);
                        byte[] jsondata = Encoding.UTF8.GetBytes(datajson);
                        byte[] p = MyTool.Get_SendConfigData(serialNum, jsondata);
                        MyTool.SendData(p);
                        // Spaces consecutive sends 100 ms apart.
                        Thread.Sleep(100);
                    }
                }
                else //如果收到了这个学列号，就先删除对应的缓存文件
                {
                    if (MyTool.FileExist(jFile)) { MyTool.DeletDataFile(jFile); }
                }
            }
            // Waits so that replies to the last sends can arrive before the results are recounted.
            System.Threading.Thread.Sleep(2000);

            // Hiding the spinner and recounting must happen on the UI thread. A form already left
            // through 重新扫描 or 完成 during the pause has no handle, and nothing is left to show.
            try
            {
                this.BeginInvoke((Action<string>)(HideLoading), "");  //发包结束以后，等待两秒钟，关闭旋转控件重新显示结果
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread. The recount sets configTotalNum to the devices still unconfirmed
        /// and configedNum back to 0. For example, with 5 selected and 4 now confirmed, the summary
        /// shows 超时1 and the next retry starts at "(0/1)".
        /// </summary>
        private void HideLoading(object o)
        {
            Loading.Hide();
            LoadingText.Hide();
            ShowTheResult();
        }

        private void MyOpenThread()
        {
            try
            {
                Thread MyThreadAccess = new Thread(new ThreadStart(RecvPacket));
                MyThreadAccess.IsBackground = true;
                MyThreadAccess.Start();
                MyTool.WriteLogInfo("info", LOGFILENAME, "MyOpenThread()", "线程开启成功");
            }
            catch (Exception err)
            {
                MyTool.WriteLogInfo("info", LOGFILENAME, "MyOpenThread()", "线程开启失败" + err.ToString());

                MyGlobalVar.UserChoiceForm = 4;
                this.Close();
            }
        }

        /// <summary>
        /// 组播的方式接收配置之后的答复报文
        /// </summary>
        private void RecvPacket()
        {
            // Binds to MyGlobalVar.LocalIp on port 22002 and joins the multicast group on that
            // same interface before entering the loop. Each datagram is read into a 7 KB buffer.
            try
            {
                IPAddress localIp = IPAddress.Parse(MyGlobalVar.LocalIp);
                IPAddress multiIp = IPAddress.Parse("224.0.0.231");  //UDP组播地址

                EndPoint localEP = new IPEndPoint(localIp, 22002);                //网络地址结构
                RecvSocket.Bind(localEP);  //绑定一个本机网卡地址的网络地址结构，端口自己定的

                MulticastOption mcastOption = new MulticastOption(multiIp, localIp);
                RecvSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, mcastOption);

                byte[] recvData = new byte[1024 * 7];
                while (true)
                {
                    int recvLen;
                    try
                    {
                        // ReceiveFrom overwrites localEP with the sender's endpoint. After Bind
                        // the variable serves only as this out parameter.
                        recvLen = RecvSocket.ReceiveFrom(recvData, ref localEP);
                    }
                    catch (Exception)
                    {
                        // This is the normal exit when CloseThread closes the socket while
                        // ReceiveFrom is blocked; the loop stops and the thread ends.
                        RecvSocket.Close();
                        MyTool.WriteLogInfo("warn", LOGFILENAME, "RecvPacket()", "收包线程关闭，一般情况下是由于离开本页面产生");
                        break;
                    }

                    // Copies exactly recvLen bytes so that DealData's length checks see the
                    // datagram's real size.
                    byte[] packet = new byte[recvLen];
                    System.Buffer.BlockCopy(recvData, 0, packet, 0, recvLen);
                    try
                    {
                        // A failure on one packet is logged and the loop keeps receiving.
                        DealData(packet);
                    }
                    catch (Exception)
                    {
                        MyTool.WriteLogInfo("warn", LOGFILENAME, "RecvPacket()", "接收的数据格式有误，已丢弃");
                    }
                }
            }
            catch (Exception)
            {
                // Catches failures before the loop, such as an unparsable LocalIp or a failed Bind
                // or group join. The thread then ends with nothing listening.
                MyTool.WriteLogInfo("error", LOGFILENAME, "RecvPacket()", "网络有问题已经在结果界面的重试上做了处理");
            }
        }

        /// <summary>
        /// Reads a 16-byte header: bytes 0-1 hold the head, 2-3 the protocol number, 4-5 the CRC
        /// data length and 6-7 the encrypted payload length, with the payload starting at byte 16.
        /// Each two-byte field goes through MyTool.ReverseBytes before BitConverter.ToUInt16.
        /// </summary>
        private void DealData(byte[] Data)
        {
            if (Data == null || Data.Length < 16)
            {
                return;
            }
            //0 - 1 判断
            byte[] t_byte = new byte[2];
            System.Buffer.BlockCopy(Data, 0, t_byte, 0, 2);
            //大小端处理
            t_byte = MyTool.ReverseBytes(t_byte);
            //判断协议头
            int i_protocol_head = BitConverter.ToUInt16(t_byte, 0);
            // Only the device head 0xB999, the one SingleConfig and BatchConfig accept too, is
            // parsed. Packets with any other head value are skipped, but they still reach the
            // final log line.
            if (MyTool.PACKET_HEAD == i_protocol_head)  //如果是正确的报文
            {
                byte[] header_package = new byte[16];
                System.Buffer.BlockCopy(Data, 0, header_package, 0, 16);

                //取出数据长度 6-7
                byte[] datalength_byte = new byte[2];
                System.Buffer.BlockCopy(header_package, 6, datalength_byte, 0, 2);
                //大小端处理
                datalength_byte = MyTool.ReverseBytes(datalength_byte);
                int datalength = BitConverter.ToUInt16(datalength_byte, 0);
                // For example, a 100-byte datagram allows a payload of at most 84 bytes, so a
                // stated length of 90 is dropped.
                if (datalength > Data.Length - 16)
                {
                    return;
                }

                byte[] newdata = new byte[datalength];
                System.Buffer.BlockCopy(Data, 16, newdata, 0, datalength);
                //解密，用临时字符串保存接收的数据帧头+解密之后的数据。
                byte[] temp = MyTool.AESDecrypt(newdata, MyGlobalVar.MyKey, MyGlobalVar.MyIv);

                //取出CRC校验数据的长度 4-5
                byte[] crcdata_byte = new byte[2];
                System.Buffer.BlockCopy(header_package, 4, crcdata_byte, 0, 2);
                //大小端处理
                crcdata_byte = MyTool.ReverseBytes(crcdata_byte);
                int crcdatalength = BitConverter.ToUInt16(crcdata_byte, 0);  //crc校验数据长度
                // Only the first crcdatalength bytes of the decrypted data are checked and used;
                // any remaining bytes are ignored.
                if (temp == null || crcdatalength > temp.Length)
                {
                    return;
                }

                byte[] crcdata = new byte[crcdatalength];
                System.Buffer.BlockCopy(temp, 0, crcdata, 0, crcdatalength);

                // MyCheckCrc takes the raw header together with the decrypted data, so only
                // packets that pass this check are dispatched.
                if (MyTool.MyCheckCrc(header_package, crcdata))  //CRC检验
                {
                    byte[] protocol_num = new byte[2];
                    System.Buffer.BlockCopy(Data, 2, protocol_num, 0, 2);
                    //大小端处理
                    protocol_num = MyTool.ReverseBytes(protocol_num);
                    int i_protocol_num = BitConverter.ToUInt16(protocol_num, 0);
                    // Protocol number 6 is the only one acted on; all others pass through to the
                    // log line.
                    switch (i_protocol_num)
                    {
                        case 6: //AC
                            DealData_6(crcdata);
                            break;
                        default:
                            break;
                    }

                }
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "DealData()", "接收的数据处理结束");
        }

        /// <summary>
        /// The payload is decoded with Encoding.Default, the system's ANSI code page, to match the
        /// serial numbers used as keys. A serial number is counted only if it was selected and not
        /// already confirmed, so repeated multicast replies do not increase configedNum.
        /// </summary>
        private void DealData_6(byte[] Data) //配置成功后设备升级上报的AC序列号
        {
            string u_SerialNum = System.Text.Encoding.Default.GetString(Data);

            if (MyGlobalVar.SelectSerialNumList.Contains(u_SerialNum) && !MyGlobalVar.ConfigSuccessList.Contains(u_SerialNum))  //集合是否包含该序列号，且没有收到AC序列号
            {
                 MyGlobalVar.ConfigSuccessList.Add(u_SerialNum, 1);  //插入成功集合中/

                 configedNum++;  //已配置的数量加1
                 // configedNum is changed on the receive thread, but the label is updated only on
                 // the UI thread.
                 this.BeginInvoke((Action<string>)(ChangeLoadingText), "");  //切换主线程更新配置已完成的数量
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "DealData_6", "已经接收到设备上报的序列号");
        }

        /// <summary>
        /// With 2 of 3 confirmed, this shows "正在保存配置(2/3) ...".
        /// </summary>
        private void ChangeLoadingText(object o)
        {
            LoadingText.Text = "正在保存配置(" + configedNum + "/" + configTotalNum + ") ...";
        }

        /// <summary>
        /// Closing the socket is the only means of stopping RecvPacket's loop.
        /// </summary>
        private void CloseThread()
        {
            RecvSocket.Close();
        }
        /// <summary>
        /// 显示最终结果
        /// </summary>
        private void ShowTheResult()
        {
            // For example, with 5 selected and 3 confirmed, the summary reads "共配置设备5，成功3，超时2",
            // configTotalNum becomes 2 and configedNum becomes 0.
            int discAll = MyGlobalVar.SelectSerialNumList.Count;  //长度
            int discOk = MyGlobalVar.ConfigSuccessList.Count;
            
            string SummaryInfoText = "共配置设备" + discAll + "，成功" + discOk + "，超时" + (discAll- discOk);
            configTotalNum = discAll - discOk;
            configedNum = 0;

            // This method only ever disables TryAgain; it never enables it again.
            if (configTotalNum == 0) TryAgain.Enabled = false;  //如果没有超时的，按钮不可点击

            SummaryInfo.Text = SummaryInfoText;
            
            MyTool.WriteLogInfo("info", LOGFILENAME, "ShowTheResult()", "显示的结果信息统计完成");
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components; the receive socket is closed
            // separately, through CloseThread.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DisplayResult));
            this.SummaryInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.LinkToIE = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.Finish = new System.Windows.Forms.Button();
            this.ReScan = new System.Windows.Forms.Button();
            this.TryAgain = new System.Windows.Forms.Button();
            this.ShowDetails = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.Loading = new CNPOPSOFT.Controls.LoadingCircle();
            this.LoadingText = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // SummaryInfo
            // 
            this.SummaryInfo.AutoSize = true;
            this.SummaryInfo.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.SummaryInfo.Location = new System.Drawing.Point(23, 110);
            this.SummaryInfo.Name = "SummaryInfo";
            this.SummaryInfo.Size = new System.Drawing.Size(49, 14);
            this.SummaryInfo.TabIndex = 0;
            this.SummaryInfo.Text = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::wConfigTool.Properties.Resources.DisplayResult;
            this.pictureBox1.Location = new System.Drawing.Point(23, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(740, 37);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(23, 76);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "配置完成";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(23, 180);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(105, 14);
            this.label2.TabIndex = 5;
            this.label2.Text = "请登录到云平台";
            // 
            // LinkToIE
            // 
            this.LinkToIE.AutoSize = true;
            this.LinkToIE.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LinkToIE.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LinkToIE.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LinkToIE.LinkVisited = true;
            this.LinkToIE.Location = new System.Drawing.Point(128, 180);
            this.LinkToIE.Name = "LinkToIE";
            this.LinkToIE.Size = new System.Drawing.Size(196, 14);
            this.LinkToIE.TabIndex = 6;
            this.LinkToIE.TabStop = true;
            this.LinkToIE.Text = "https://iot.cloudplatform.example/";
            this.LinkToIE.VisitedLinkColor = System.Drawing.Color.Blue;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(330, 180);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(210, 14);
            this.label3.TabIndex = 7;
            this.label3.Text = "查看已配置的设备是否连接成功.";
            // 
            // Finish
            // 
            this.Finish.BackColor = System.Drawing.SystemColors.Control;
            this.Finish.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Finish.Location = new System.Drawing.Point(683, 381);
            this.Finish.Name = "Finish";
            this.Finish.Size = new System.Drawing.Size(80, 27);
            this.Finish.TabIndex = 10;
            this.Finish.Text = "完成";
            this.Finish.UseVisualStyleBackColor = false;
            // 
            // ReScan
            // 
            this.ReScan.BackColor = System.Drawing.SystemColors.Control;
            this.ReScan.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ReScan.Location = new System.Drawing.Point(565, 381);
            this.ReScan.Name = "ReScan";
            this.ReScan.Size = new System.Drawing.Size(80, 27);
            this.ReScan.TabIndex = 11;
            this.ReScan.Text = "重新扫描";
            this.ReScan.UseVisualStyleBackColor = false;
            // 
            // TryAgain
            // 
            this.TryAgain.BackColor = System.Drawing.SystemColors.Control;
            this.TryAgain.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.TryAgain.Location = new System.Drawing.Point(321, 107);
            this.TryAgain.Name = "TryAgain";
            this.TryAgain.Size = new System.Drawing.Size(50, 23);
            this.TryAgain.TabIndex = 22;
            this.TryAgain.Text = "重试";
            this.TryAgain.UseVisualStyleBackColor = false;
            // 
            // ShowDetails
            // 
            this.ShowDetails.BackColor = System.Drawing.SystemColors.Control;
            this.ShowDetails.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.ShowDetails.Location = new System.Drawing.Point(253, 107);
            this.ShowDetails.Name = "ShowDetails";
            this.ShowDetails.Size = new System.Drawing.Size(50, 23);
            this.ShowDetails.TabIndex = 23;
            this.ShowDetails.Text = "详情";
            this.ShowDetails.UseVisualStyleBackColor = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(248)))), ((int)(((byte)(101)))), ((int)(((byte)(101)))));
            this.label6.Location = new System.Drawing.Point(23, 396);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(281, 12);
            this.label6.TabIndex = 27;
            this.label6.Text = "注：已成功配置的设备会在两分钟左右连接到云平台";
            // 
            // Loading
            // 
            this.Loading.Active = false;
            this.Loading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Loading.Color = System.Drawing.Color.DarkGray;
            this.Loading.InnerCircleRadius = 5;
            this.Loading.Location = new System.Drawing.Point(-1, 1);
            this.Loading.Name = "Loading";
            this.Loading.NumberSpoke = 12;
            this.Loading.OuterCircleRadius = 11;
            this.Loading.RotationSpeed = 100;
            this.Loading.Size = new System.Drawing.Size(791, 422);
            this.Loading.SpokeThickness = 2;
            this.Loading.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.MacOSX;
            this.Loading.TabIndex = 28;
            this.Loading.Text = "loadingCircle1";
            // 
            // LoadingText
            // 
            this.LoadingText.AutoSize = true;
            this.LoadingText.Location = new System.Drawing.Point(348, 235);
            this.LoadingText.Name = "LoadingText";
            this.LoadingText.Size = new System.Drawing.Size(95, 12);
            this.LoadingText.TabIndex = 29;
            this.LoadingText.Text = "正在保存配置...";
            // 
            // DisplayResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(784, 420);
            this.Controls.Add(this.LoadingText);
            this.Controls.Add(this.Loading);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.ShowDetails);
            this.Controls.Add(this.TryAgain);
            this.Controls.Add(this.ReScan);
            this.Controls.Add(this.Finish);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.LinkToIE);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.SummaryInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DisplayResult";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "信锐设备配置工具";
            this.Load += new System.EventHandler(this.DisplayResult_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

    }
}
