/*
 * Builds a device configuration form at run time from a JSON template, fills it with the values
 * saved for one device, checks the user's input, and sends the result as JSON to that device, then
 * waits for it to report back over UDP multicast. Load reads and consumes the saved values into
 * NameToValue, then walks the template recursively through Creat_Control, which places each
 * control using the shared DistanceY cursor and records its type, label, options and rules in
 * Hashtables keyed by control name. Those tables then drive the show and hide cascade between
 * check forms, selects and their children, the checks in Test_UserInput, and the JSON built by
 * Pack_Json. Next sends the packet and starts a three-second timer that closes the form, while a
 * background thread counts devices that report in. Because every control is positioned from
 * DistanceY as it is created, the order of creation fixes the layout.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace wConfigTool
{
    /// <summary>
    /// 单独配置界面
    /// </summary>
    public class SingleConfig : Form
    {
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SingleConfig));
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
            this.Next.Location = new System.Drawing.Point(694, 395);
            this.Next.Name = "Next";
            this.Next.Size = new System.Drawing.Size(80, 27);
            this.Next.TabIndex = 5;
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
            this.ComeBack.TabIndex = 6;
            this.ComeBack.Text = "上一步";
            this.ComeBack.UseVisualStyleBackColor = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::wConfigTool.Properties.Resources.Config;
            this.pictureBox1.Location = new System.Drawing.Point(23, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(740, 37);
            this.pictureBox1.TabIndex = 7;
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
            this.Loading.Location = new System.Drawing.Point(0, 0);
            this.Loading.Name = "Loading";
            this.Loading.NumberSpoke = 12;
            this.Loading.OuterCircleRadius = 11;
            this.Loading.RotationSpeed = 100;
            this.Loading.Size = new System.Drawing.Size(791, 422);
            this.Loading.SpokeThickness = 2;
            this.Loading.StylePreset = CNPOPSOFT.Controls.LoadingCircle.StylePresets.MacOSX;
            this.Loading.TabIndex = 8;
            this.Loading.Text = "loadingCircle1";
            // 
            // LoadingText
            // 
            this.LoadingText.AutoSize = true;
            this.LoadingText.Location = new System.Drawing.Point(352, 238);
            this.LoadingText.Name = "LoadingText";
            this.LoadingText.Size = new System.Drawing.Size(95, 12);
            this.LoadingText.TabIndex = 9;
            this.LoadingText.Text = "正在保存配置...";
            // 
            // SingleConfig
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
            this.Name = "SingleConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "星河设备配置工具";
            this.Load += new System.EventHandler(this.SingleConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button Next;
        private System.Windows.Forms.Button ComeBack;
        private System.Windows.Forms.PictureBox pictureBox1;
        private CNPOPSOFT.Controls.LoadingCircle Loading;
        private System.Windows.Forms.Label LoadingText;
        /// <summary>
        /// Device record looked up in MyGlobalVar.SerialNumToInfo by SingleSerialNum during Load;
        /// its DevType and SoftVersion form the name of the template file.
        /// </summary>
        private DevInfo CurDevInfo;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Bound and read on the background receive thread. CloseThread closes it from the UI
        /// thread, which makes the blocked ReceiveFrom throw; that exception is how the receive
        /// loop ends.
        /// </summary>
        private Socket RecvSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);//UDP接收包对象，这个要作为全局变量

        /// <summary>
        /// Each label created by Creat_Label is named with this counter as text ("51", "52", ...),
        /// and NameToLabel maps the owning control's name to that label name so Hide_Control and
        /// Show_Control can find the label.
        /// </summary>
        private int labelIndex = 51; //动态生成label时候使用的下标起始 由于设计界面的生成元素有60多个
        /// <summary>
        /// Set to 1 in Load and only displayed in LoadingText; the receive thread increments
        /// configedNum when a listed device reports in.
        /// </summary>
        private int configTotalNum = 0;//写入配置需要发送的总数
        private int configedNum = 0; //已经发送的配置数

        /// <summary>
        /// Filled only for controls built through Creat_Label: select, radio_group, input and
        /// check_group, where the check_group entry is keyed by the group's own name.
        /// </summary>
        private Hashtable NameToLabel = new Hashtable(); //Control name to LabelName hash
        /// <summary>
        /// Saved values read from the per-device file, all stored as strings; Creat_* methods use
        /// them as initial text, checked state or selected option key.
        /// </summary>
        private Hashtable NameToValue = new Hashtable(); //Control name to Value hash
        /// <summary>
        /// Registry of every created control, keyed by template index. Duplicate indexes are
        /// skipped by checking this table, check_group members are stored with type "check", and
        /// both Test_UserInput and Pack_Json enumerate it.
        /// </summary>
        private Hashtable NameToType = new Hashtable(); //Control name to Type hash
        /// <summary>
        /// Holds a SelectInformation per select or radio_group: option index to option key, and a
        /// [option, slot] array of child control names that the change handlers show and hide.
        /// </summary>
        private Hashtable NameToSelectInformation = new Hashtable(); //select name 对应选择的key值列表 和每个选项的child结构
        /// <summary>
        /// Maps a check_group name to the names of the CheckBoxes actually created for it, with
        /// skipped duplicates removed.
        /// </summary>
        private Hashtable CheckGroupToCheck = new Hashtable(); //checkgroup 包含的所有的checkbox      
        /// <summary>
        /// Maps an input name to its template "valid" object, read by Fit_Textbox and by Pack_Json
        /// for the vtype.
        /// </summary>
        private Hashtable InputNameToValid = new Hashtable(); // Input对应的合法性校验的规则
        /// <summary>
        /// An empty value means new controls are added to the form itself; otherwise they go into
        /// the GroupBox with this name, found through Controls.Find.
        /// </summary>
        private string CurCheckFormName = "";    //每次creat创建的check_form类型的父级名字 因为checkform包括了该check控件和其他控件
        /// <summary>
        /// Absolute vertical cursor in form coordinates. Each Creat_* method places its control at
        /// the current value and then advances it.
        /// </summary>
        private int DistanceY = 60;//创建控件的纵坐标
        /// <summary>
        /// Form Y at which the current group box starts; Get_DistanceY subtracts it so controls
        /// inside a group get coordinates relative to that group.
        /// </summary>
        private int CheckFormDisY = 0;  //当前的checkform在纵向上与起始界面的距离
        /// <summary>
        /// Shows the error icons for inputs and selects; callers clear a message by setting it to
        /// "".
        /// </summary>
        private ErrorProvider MyError = new ErrorProvider(); //用户输入合法性检验
        /// <summary>
        /// 构造初始化 使用设计完整的控件进行表示
        /// </summary>
        public SingleConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passed as the file argument to every MyTool.WriteLogInfo call in this form.
        /// </summary>
        private const string LOGFILENAME = "SingleConfig.cs";
        //实现动态生产控件需要使用的常量
        /// <summary>
        /// 需要创建的数目的最大值
        /// </summary>
        private const int ChildNumMax = 11;
        /// <summary>
        /// 下拉选项框的个数最大值
        /// </summary>
        private const int SelectListNumMax = 11;
        /// <summary>
        /// 判断是否有check_form的横坐标
        /// </summary>
        private const int CheckFormX = 23;
        /// <summary>
        /// label控件的横坐标
        /// </summary>
        private const int LabelX = 21;
        /// <summary>
        /// Label的纵坐标
        /// </summary>
        private const int LabelY = 0;
        /// <summary>
        /// 每个元素之间增加的纵向距离
        /// </summary>
        private const int EveryAddY = 30;
        /// <summary>
        /// 控件的横坐标
        /// </summary>
        private const int ControlX = 110;
        /// <summary>
        /// 控件的纵坐标
        /// </summary>
        private const int ControlY = 0;
        /// <summary>
        /// 控件的宽度
        /// </summary>
        private const int ControlWidth = 480;
        /// <summary>
        /// 控件的高度
        /// </summary>
        private const int ControlHeight = 23;

        /// <summary>
        /// Runs once when the form loads. The order matters: saved values must be in NameToValue
        /// before the controls are built, because each Creat_* method reads them at creation time.
        /// </summary>
        private void SingleConfig_Load(object sender, EventArgs e)
        {
            this.Location = new System.Drawing.Point(100, 100);
            // Reset here; later set to 4 on failure or going back, and to 8 once the send timer
            // finishes.
            MyGlobalVar.UserChoiceForm = 0;

            // With the designer layout, 12 + 37 + 20 gives 69, so the first generated control sits
            // 20 pixels below the banner picture.
            DistanceY = pictureBox1.Location.Y + pictureBox1.Size.Height + 20; //作为初始设置示界面的纵坐标 用作以后增加控件的坐标计算

            // Handlers are attached here rather than in InitializeComponent, so they exist only
            // after a successful load.
            Next.Click += new EventHandler(Next_Click);
            ComeBack.Click += new EventHandler(ComeBack_Click);

            // The loading overlay stays hidden until Next starts the send timer.
            Loading.Hide();
            LoadingText.Hide();
            // With configedNum still 0, the text shows "(0/1)".
            configTotalNum = 1;

            LoadingText.Text = "正在保存配置(" + this.configedNum + "/" + this.configTotalNum + ") ...";

            // On a missing device record, no controls are built and no receive thread is started
            // before the form closes.
            if (!MyGlobalVar.SerialNumToInfo.Contains(MyGlobalVar.SingleSerialNum))
            {
                MessageBox.Show("没有找到该设备的配置信息请重试");
                this.Close();
            }
            else
            {
                this.CurDevInfo = (DevInfo)MyGlobalVar.SerialNumToInfo[MyGlobalVar.SingleSerialNum];
                // The template file name is built from the device type and software version, and
                // the saved-values file name from the serial number, both under DIRPATH.
                string DevfileName = MyGlobalVar.DIRPATH + CurDevInfo.DevType + CurDevInfo.SoftVersion + "b999.txt";
                string CurDevFileName = MyGlobalVar.DIRPATH + MyGlobalVar.SingleSerialNum + "b999.txt";
                string JsonStr = MyTool.ReadFile(DevfileName);
                // ReadFile returning "" is treated as a missing or empty template; the backup file
                // name has no DIRPATH prefix, so it is read relative to the working directory.
                if ("" == JsonStr)
                {
                    JsonStr = MyTool.ReadFile("JsonBackups.txt");//未来从云端下载失败的时候调用的JSON文件 用于凑界面的备份文件
                }
                if (MyTool.FileExist(CurDevFileName))//单独配置的时候 要考虑到单独配置会有点击的设置 可以直接初始化为上次配置结果
                {
                    // The saved file is deleted before it is parsed, so its values are used by
                    // only this one load of the form.
                    string Str = MyTool.ReadFile(CurDevFileName);
                    if ("" != Str)//有数据
                    {
                        MyTool.DeletDataFile(CurDevFileName);//清空界面数据
                        // The saved JSON is expected to be an object with a "data" array, the same
                        // shape Pack_Json produces.
                        JObject jo = (JObject)JsonConvert.DeserializeObject(Str);
                        JArray DataArray = (JArray)jo["data"];
                        Get_SingleConfigData(DataArray);//获得数据
                        MyTool.WriteLogInfo("info", LOGFILENAME, "SingleConfig_Load()", "本次单独配置有配置数据并初始化成功" + CurDevFileName);
                    }
                }
                // Any exception while parsing the template or building controls, such as a missing
                // key or a failed cast, ends here: the form closes with UserChoiceForm = 4, and
                // the receive thread is not started.
                try //确保有JSON数据解析
                {
                    JObject jObject = (JObject)JsonConvert.DeserializeObject(JsonStr);
                    JArray TplArray = (JArray)jObject["tpl"];
                    MyTool.WriteLogInfo("info", LOGFILENAME, "SingleConfig_Load()", "已经成功获得生成界面所需的json串");
                    Get_SingleConfigWin(TplArray);//创建界面
                }
                catch (Exception err)
                {
                    MessageBox.Show("数据处理问题请重试" + err.ToString());
                    MyGlobalVar.UserChoiceForm = 4;
                    MyTool.WriteLogInfo("info", LOGFILENAME, "SingleConfig_Load()", "未能成功获得生成界面所需要的json字符串" + JsonStr);
                    this.Close();
                    return;
                }
                // Reached only after the form has been built successfully.
                MyOpenThread();//打开收包线程
            }
        } 
        /// <summary>
        /// 解析数据并进行存储
        /// </summary>
        /// <param name="DataArray"></param>
        private void Get_SingleConfigData(JArray DataArray)
        {
            // Reads each element as a single-property object and keeps only its first property.
            // Both key and value are turned into strings with + "", so {"a1": 3} stores "a1" → "3"
            // and a JSON true stores "True". Hashtable.Add throws on a repeated key.
            for (int i = 0; i < DataArray.Count; i++)
            {
                string str = DataArray[i].ToString();
                JsonReader reader = new JsonTextReader(new StringReader(str));
                // The first Read returns StartObject, the second returns the property name in
                // Value, and the third returns the value token; the fourth Read consumes the
                // closing brace.
                reader.Read();
                reader.Read();
                string key = reader.Value + "";
                reader.Read();
                string value = reader.Value + "";
                reader.Read();
                NameToValue.Add(key, value);
            }
        }
        /// <summary>
        /// 解析界面并创建
        /// </summary>
        /// <param name="TplArray"></param>
        private void Get_SingleConfigWin(JArray TplArray)
        {
            // Each top-level item starts outside any group, so items that follow a form or
            // check_form are placed on the form itself at the current DistanceY.
            for (int i = 0; i < TplArray.Count; i++)
            {
                string Father = "-1";       //由于界面数据是通过递归向下级访问的 所以需要通过Father表示父亲类型
                CurCheckFormName = "";      //初始化当前是一个check_form类型 因为如果创建的是check_form类型 后续所有控件都需要添加到这个类型的名称下
                Creat_Control((JObject)TplArray[i], Father); //递归开始
            }
        }
        /// <summary>
        /// 递归创建控件
        /// </summary>
        /// <param name="ControlObject">父窗体List</param>
        /// <param name="Father">父父窗体List</param>
        /// <returns></returns>
        private string Creat_Control(JObject ControlObject, string Father)
        {
            // Each template node needs "type", "label" and "index"; when a key is missing,
            // ToString on null throws, which Load's catch turns into closing the form.
            string ControlType = ControlObject["type"].ToString();
            string ControlLabel = ControlObject["label"].ToString();
            string ControlName = ControlObject["index"].ToString();
            // A label whose first character is 'f' creates nothing and registers nothing;
            // returning null tells the select child loop to skip it. An empty label throws on [0].
            if (ControlLabel[0] == 'f')
            {
                return null;
            }
            // An index that was already created is not built again; returning its name lets
            // several select options list the same control as a child.
            if (NameToType.Contains(ControlName))
            {
                return ControlName;
            }
            // The node is registered before its children are built, so a child that repeats an
            // ancestor's index stops at the check above.
            NameToType.Add(ControlName, ControlType);

            switch (ControlType)
            {
                case "check_form":
                    {
                        // The group box and its checkbox are created first so that
                        // CurCheckFormName points at the group while the children are built inside
                        // it.
                        JArray childArray = (JArray)ControlObject["child"];
                        int count = childArray.Count;
                        Creat_CheckForm(ControlType, ControlLabel, ControlName); //创建空checkform控件
                        MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建checkform表单");
                        for (int i = 0; i < count; i++)
                        {
                            Father = Creat_Control((JObject)childArray[i], ControlName);
                        }
                        // A saved unticked state was set while the group was still empty, so no
                        // change event reached the children; they are disabled now that they exist.
                        CheckBox FormCheck = (CheckBox)this.Controls.Find(ControlName, true)[0];
                        if (!FormCheck.Checked) CurCheck_CheckedChanged(FormCheck, EventArgs.Empty);
                        // After the children, leaves a 30-pixel gap before whatever follows the
                        // group.
                        DistanceY += EveryAddY;
                        break;
                    }
                case "form":
                    {
                        JArray childArray = (JArray)ControlObject["child"];
                        int count = childArray.Count;
                        Creat_Form(ControlType, ControlLabel, ControlName); //创建空form控件
                        MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建form表单");
                        for (int i = 0; i < count; i++)
                        {
                            Father = Creat_Control((JObject)childArray[i], ControlName);
                        }
                        // Forms leave a smaller 20-pixel gap after their children than check forms
                        // do.
                        DistanceY += 20;
                        break;
                    }
                case "select":
                case "radio_group":
                    {
                        // Creat_Select adds the label and an empty ComboBox; its items and child
                        // controls are added in the loop below.
                        Creat_Select(ControlType, ControlLabel, ControlName);
                        MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建select控件");
                        JArray optionsArray = (JArray)ControlObject["options"];
                        string[] SelectIndexToKey = new string[SelectListNumMax];
                        string[,] SelectIndexToChildControlList = new string[SelectListNumMax, ChildNumMax];

                        // Each option's children start from the same Y, so children of different
                        // options share the same rows; only one option's set is visible at a time.
                        int DistanceY_Child = DistanceY; //保存当前的初始位置 使得两个Select可以贴着来初始化
                        for (int i = 0; i < optionsArray.Count; i++)
                        {
                            DistanceY = DistanceY_Child;
                            //控制默认选项为Devjsondata.txt文件中记录选项
                            string OptionLabel = optionsArray[i]["label"].ToString();
                            ((ComboBox)(this.Controls.Find(ControlName, true)[0])).Items.Add(OptionLabel);
                            string OptionKey = optionsArray[i]["key"].ToString();
                            SelectIndexToKey[i] = OptionKey;
                            // True means this option is not the saved choice, so each of its
                            // children is hidden as soon as it is created.
                            bool FlagChildControlInit = true;
                            // The saved value is compared to the option key as a string, so a
                            // saved number 3 matches key "3". Setting SelectedIndex fires
                            // SelectedIndexChanged, but this select's SelectInformation is not
                            // registered yet, so the handler does nothing, and visibility is
                            // instead decided per option by FlagChildControlInit.
                            if (NameToValue.Contains(ControlName) && NameToValue[ControlName].ToString() == OptionKey) //说明有的是Devjsondata.txt文件中记录选项
                            {
                                FlagChildControlInit = false;
                                ((ComboBox)(this.Controls.Find(ControlName, true)[0])).SelectedIndex = i;
                            }
                            //初始子控件的状态
                            string optionJson = optionsArray[i].ToString();
                            // The option's child list is followed only when a "child" property
                            // exists and is not an empty string.
                            bool isChildTemplateExist = false;
                            JObject parent = JObject.Parse(optionJson);
                            if (null != parent.Property("child")) isChildTemplateExist = true;
                            if (isChildTemplateExist && optionsArray[i]["child"].ToString() != "")
                            {
                                JArray childArray = (JArray)optionsArray[i]["child"];
                                int childCount = childArray.Count;
                                for (int chindex = 0; isChildTemplateExist && chindex < childCount; chindex++)
                                {
                                    // Children are built recursively, so a child can be another
                                    // select with its own options and children.
                                    string childName = Creat_Control((JObject)childArray[chindex], ControlName);
                                    if (null == childName)
                                    {
                                        continue;
                                    }
                                    //设置初始状态
                                    // A check_group has no control of its own name; its label and
                                    // members are hidden by SelectIndexChangedChild.
                                    if (FlagChildControlInit && "check_group" == (string)NameToType[childName])
                                        SelectIndexChangedChild(childName, false);
                                    else if (FlagChildControlInit)
                                        Hide_Control(this.Controls.Find(childName, true)[0]);
                                    // The name is stored even when the child already existed, so a
                                    // shared control is listed under every option that names it.
                                    SelectIndexToChildControlList[i, chindex] = childName;
                                }
                            }
                        }
                        // Registered only after all options and children exist. If no saved key
                        // matched, SelectedIndex stays -1, every child stays hidden, and
                        // Test_UserInput requires the user to pick an option.
                        SelectInformation selectInformationData = new SelectInformation();
                        selectInformationData.SelectIndexToKey = SelectIndexToKey;
                        selectInformationData.SelectIndexToChildList = SelectIndexToChildControlList;
                        NameToSelectInformation.Add(ControlName, selectInformationData);
                        break;
                    }
                case "input":
                    {
                        // Inputs need a "valid" object with a "vtype"; without it, parent["vtype"]
                        // throws and Load closes the form.
                        JObject parent = (JObject)ControlObject["valid"]; //需要判断是否含有valid选项
                        if (!InputNameToValid.Contains(ControlName))
                            InputNameToValid.Add(ControlName, parent);
                        string ConnectType = parent["vtype"].ToString();
                        bool isPwd;
                        // A "pwd" vtype makes the box masked and adds a picture that toggles the
                        // masking.
                        if ("pwd" == ConnectType)
                        {
                            isPwd = true;
                        }
                        else
                        {
                            isPwd = false;
                        }
                        string temp = parent.ToString();
                        bool isMaxLen = false;
                        JObject json = JObject.Parse(temp);
                        // A maxLen that is absent or empty leaves Maxlen at -1, and Creat_Input
                        // then keeps the TextBox default length.
                        if (null != json.Property("maxLen")) isMaxLen = true;
                        int Maxlen = -1;
                        if (isMaxLen && "" != parent["maxLen"].ToString())
                        {
                            Maxlen = int.Parse(parent["maxLen"].ToString());
                        }
                        Creat_Input(ControlType, ControlLabel, ControlName, Maxlen, isPwd);
                        MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建Input控件");
                        break;
                    }
                case "check_group":
                    {
                        JArray childArray = (JArray)ControlObject["child"];
                        // The members are registered with type "check", while the group's own name
                        // keeps the "check_group" type recorded above; Pack_Json writes only
                        // "check" entries.
                        ControlType = "check"; //重定向map中的信息
                        Creat_CheckGroup(ControlType, ControlLabel, ControlName, childArray); //创建子CheckBox
                        MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建checkgroup控件组");
                        break;
                    }
                default:
                    break;
            }
            return ControlName;
        }
        /// <summary>
        /// 创建一个CheckForm类型的控件 为多个控件提供一个整体状态
        /// </summary>
        /// <param name="ControlType">控件类型</param>
        /// <param name="ControlLabel">文本类型</param>
        /// <param name="ControlName">名称</param>
        private void Creat_CheckForm(string ControlType, string ControlLabel, string ControlName)
        {
            // The GroupBox is named ControlName + "Group" and the CheckBox inside it is named
            // ControlName; CurCheck_CheckedChanged relies on this suffix to find the group from
            // the checkbox.
            GroupBox groupBox = new GroupBox();
            groupBox.AutoSize = true;
            groupBox.Name = ControlName + "Group";
            groupBox.Size = new Size(740, 10);
            groupBox.Location = new Point(CheckFormX, DistanceY);
            CheckFormDisY = DistanceY;
            this.Controls.Add(groupBox);

            CheckBox newCurCheck = new CheckBox();
            newCurCheck.Text = ControlLabel;
            newCurCheck.Name = ControlName;
            newCurCheck.Location = new Point(0, 0);
            groupBox.Controls.Add(newCurCheck);//需要将CheckBox添加到GroupBox里面
            newCurCheck.CheckedChanged += new EventHandler(CurCheck_CheckedChanged);

            // Saved values are read with bool.Parse, so "True" or "False" are accepted; a check
            // form with no saved value starts checked.
            if (NameToValue.Contains(ControlName)) //根据本地文件来初始化状态
                newCurCheck.Checked = bool.Parse((string)NameToValue[ControlName]);
            else
                newCurCheck.Checked = true;

            CurCheckFormName = ControlName + "Group"; //为接下来的空间添加准备 会被添加到这个Group中 后续关联也关联在GroupBox中 所以这个变动意味着下一个大Form链了
            // The first child is placed 40 pixels below the group's top, and Get_DistanceY turns
            // that into 40 inside the group.
            DistanceY += 40; //递归前调整控件默认坐标
        }
        /// <summary>
        /// 创建一个from类型的控件 比较特殊没有找到对于的创建接口所以使用GroupBox实现 示例国家工程设置
        /// </summary>
        /// <param name="ControlType">控件类型</param>
        /// <param name="ControlLabel">文本类型</param>
        /// <param name="ControlName">名称</param>
        private void Creat_Form(string ControlType, string ControlLabel, string ControlName)
        {
            // A plain form is a GroupBox named exactly ControlName with the label as its caption.
            // Unlike a check form it has no checkbox, so nothing enables or disables its contents
            // as a whole.
            GroupBox groupBox = new GroupBox();
            groupBox.AutoSize = true;
            groupBox.Name = ControlName;
            groupBox.Text = ControlLabel;
            groupBox.Size = new Size(740, 10);
            groupBox.Location = new Point(CheckFormX, DistanceY);
            CheckFormDisY = DistanceY;
            this.Controls.Add(groupBox);

            CurCheckFormName = ControlName; //为接下来的空间添加准备 会被添加到这个Group中 后续关联也关联在GroupBox中 所以这个变动意味着下一个大Form链了
            DistanceY += 40; //递归前调整控件默认坐标
        }
        /// <summary>
        /// 创建select类型或者radio_group类型的控件
        /// </summary>
        /// <param name="ControlType">控件类型</param>
        /// <param name="ControlLabel">文本类型</param>
        /// <param name="ControlName">名称</param>
        private void Creat_Select(string ControlType, string ControlLabel, string ControlName)
        {
            // The label is placed at the same DistanceY as the combo box because DistanceY
            // advances only after both are placed.
            Creat_Label(ControlLabel, ControlName); //radio名称类型不可重复生成

            ComboBox newSelect = new ComboBox();
            newSelect.Name = ControlName;
            newSelect.Size = new Size(ControlWidth, ControlHeight);
            // DropDownList lets the user pick only listed items, so SelectedIndex is either -1 or
            // a valid option index.
            newSelect.DropDownStyle = ComboBoxStyle.DropDownList;
            if ("" == CurCheckFormName) //还在当前窗体上面 即不需要用Group包裹无控件
            {
                newSelect.Location = new Point(ControlX, DistanceY);
                this.Controls.Add(newSelect);
            }
            else //需要被group包裹，
            {
                // Example: a group created at DistanceY 69 sets CheckFormDisY to 69, and DistanceY
                // then becomes 109 after the +40, so the combo box sits at Y 40 inside the group.
                int CurCheckFormY = Get_DistanceY();
                newSelect.Location = new Point(ControlX, CurCheckFormY);
                GroupBox groupBox = (GroupBox)(this.Controls.Find(CurCheckFormName, true)[0]);
                groupBox.Controls.Add(newSelect);
            }
            DistanceY += EveryAddY;

            // Attached before any items exist; Creat_Control adds the items afterwards and may set
            // SelectedIndex.
            newSelect.SelectedIndexChanged += new EventHandler(CurCombox_SelectedIndexChanged);
            newSelect.EnabledChanged += new EventHandler(CurCombox_EnabledChanged);
        }
        /// <summary>
        /// 创建input类型控件 随便输入的
        /// </summary>
        /// <param name="ControlType">控件类型</param>
        /// <param name="ControlLabel">文本类型</param>
        /// <param name="ControlName">名称</param>
        /// <param name="Maxlen">input框合法的文本信息</param>
        /// <param name="IsPwd">是否是密码形式</param>
        private void Creat_Input(string ControlType, string ControlLabel, string ControlName, int Maxlen, bool IsPwd)
        {
            // Built the same way as a select: label first, then the box at the same Y, then
            // DistanceY advances by EveryAddY.
            Creat_Label(ControlLabel, ControlName);
            TextBox newInput = new TextBox();
            newInput.Name = ControlName;
            newInput.Size = new Size(ControlWidth, ControlHeight);
            // -1 is the "no maxLen" value passed in from Creat_Control.
            if (Maxlen != -1) newInput.MaxLength = Maxlen;
            newInput.UseSystemPasswordChar = IsPwd;

            if ("" == CurCheckFormName)
            {
                newInput.Location = new Point(ControlX, DistanceY);
                this.Controls.Add(newInput);
                if (IsPwd)
                {
                    PictureBox visiablePic = new PictureBox();
                    // The picture is named after the input plus "visible"; PasswordShow_Click
                    // strips that suffix to find the TextBox.
                    visiablePic.Name = ControlName + "visible";
                    visiablePic.Image = Properties.Resources.hidepassword;
                    visiablePic.Size = new Size(23, 23);
                    visiablePic.Click += new EventHandler(this.PasswordShow_Click);
                    // On the form the toggle icon sits 505 pixels right of ControlX; inside a
                    // group it sits 500 pixels right.
                    visiablePic.Location = new Point(ControlX + 505, DistanceY);
                    this.Controls.Add(visiablePic);
                }
            }
            else
            {
                int CurCheckFormY = Get_DistanceY();
                newInput.Location = new Point(ControlX, CurCheckFormY);
                GroupBox groupBox = (GroupBox)(this.Controls.Find(CurCheckFormName, true)[0]);
                groupBox.Controls.Add(newInput);
                if (IsPwd)
                {
                    PictureBox visiablePic = new PictureBox();
                    visiablePic.Name = ControlName + "visible";
                    visiablePic.Image = Properties.Resources.hidepassword;
                    visiablePic.Size = new Size(23, 23);
                    visiablePic.Click += new EventHandler(this.PasswordShow_Click);
                    visiablePic.Location = new Point(ControlX + 500, CurCheckFormY);
                    groupBox.Controls.Add(visiablePic);
                }
            }
            // A saved value fills the box; it is not validated until the box loses focus or Next
            // is pressed.
            if (NameToValue.Contains(ControlName))
                newInput.Text = NameToValue[ControlName] + "";
            DistanceY += EveryAddY;
            // Validation runs when focus leaves the box, which sets or clears the ErrorProvider
            // icon.
            newInput.Leave += new EventHandler(this.CurText_Leave);
        }
        /// <summary>
        /// 创建CheckGroup类型的控件
        /// </summary>
        /// <param name="ControlType">控件类型</param>
        /// <param name="ControlLabel">文本类型</param>
        /// <param name="ControlName">名称</param>
        /// <param name="CheckGroupChild">Group中多选框中的记录信息</param>
        private void Creat_CheckGroup(string ControlType, string ControlLabel, string ControlName, JArray CheckGroupChild)
        {
            // The label is keyed by the group's name in NameToLabel; SelectIndexChangedChild later
            // finds it there to hide or show the group's caption.
            Creat_Label(ControlLabel, ControlName); //创建一个Label来描述该group//参数中的是位置不要改变和check显示逻辑相关
            int count = CheckGroupChild.Count;
            string[] str = new string[count];
            int k = 0;//控制str的下标
            // Checkboxes are laid out in two columns, 100 pixels apart, starting at ControlX.
            int x = ControlX;//x用于记录控件的横坐标
            for (int i = 0; i < CheckGroupChild.Count; i++)
            {
                string ItemIndex = CheckGroupChild[i]["index"].ToString();
                // A member index that already exists is skipped, and k is not advanced for it.
                if (NameToType.Contains(ItemIndex))
                {
                    continue;
                }
                NameToType.Add(ItemIndex, ControlType);
                CheckBox newCurCheck = new CheckBox();
                newCurCheck.Size = new Size(78, 16);
                newCurCheck.AutoSize = true;

                newCurCheck.Name = ItemIndex;
                newCurCheck.Text = CheckGroupChild[i]["label"].ToString();

                if ("" == CurCheckFormName) //还在当前窗体上面 即不需要用Group包裹
                {
                    newCurCheck.Location = new Point(x, DistanceY);
                    this.Controls.Add(newCurCheck);
                }
                else //需要被group包裹
                {
                    int CurCheckFormY = Get_DistanceY();
                    newCurCheck.Location = new Point(x, CurCheckFormY);
                    GroupBox groupBox = (GroupBox)(this.Controls.Find(CurCheckFormName, true)[0]);
                    groupBox.Controls.Add(newCurCheck);
                }

                // The column depends on i, not k. For three items the layout is: i=0 at (110, Y),
                // then x becomes 210; i=1 at (210, Y), then x resets to 110 and Y grows by 15; i=2
                // at (110, Y+15).
                if (0 == i % 2)
                {
                    x += 100;
                }
                else
                {
                    x = ControlX;
                    DistanceY += 15;
                }
                // Saved member states go through Convert.ToBoolean, so "True" or "False" are
                // accepted; a member with no saved value stays unchecked.
                if (NameToValue.Contains(ItemIndex))
                    newCurCheck.Checked = Convert.ToBoolean(NameToValue[ItemIndex]);
                str[k++] = ItemIndex; //每创建一个check添加到CheckGroup的Child数组中
            }
            // Duplicate items that were skipped leave no empty slot for SelectIndexChangedChild.
            Array.Resize(ref str, k);
            // Leaves a 30-pixel gap after the last row of checkboxes.
            DistanceY += EveryAddY;
            CheckGroupToCheck.Add(ControlName, str);
        }
        /// <summary>
        /// 用于创建控件的
        /// </summary>
        /// <param name="ControlLabel"></param>
        /// <param name="controlName"></param>
        private void Creat_Label(string ControlLabel, string controlName)
        {
            // The label's Name is the counter value rather than the control name, so the caller
            // reaches it through NameToLabel.
            Label controlLabel = new Label();
            controlLabel.AutoSize = true;
            controlLabel.Text = ControlLabel;
            controlLabel.Name = labelIndex+"";
            labelIndex++;
            if ("" == CurCheckFormName) //还在当前窗体上面 即不需要用Group包裹
            {
                controlLabel.Location = new Point(LabelX, DistanceY);
                this.Controls.Add(controlLabel);
            }
            else //需要被group包裹
            {
                int CurCheckFormY = Get_DistanceY();
                controlLabel.Location = new Point(LabelX, CurCheckFormY);
                GroupBox groupBox = (GroupBox)(this.Controls.Find(CurCheckFormName, true)[0]);
                groupBox.Controls.Add(controlLabel);
            }
            // Hashtable.Add throws on a name that is already present; Creat_Control's NameToType
            // check keeps names from repeating.
            NameToLabel.Add(controlName, controlLabel.Name);
        }
        /// <summary>
        /// 计算当前的所有控件距离CheckForm的距离
        /// </summary>
        /// <returns></returns>
        private int Get_DistanceY()
        {
            // Gives the Y relative to the current group box, because group children use the
            // group's coordinates rather than the form's.
            return DistanceY - CheckFormDisY;
        }
        /// <summary>
        /// 根据逻辑控制将控件固定为不可见状态
        /// </summary>
        /// <param name="con"></param>
        private void Hide_Control(Control con)
        {                 
            // Disabling as well as hiding matters: Test_UserInput and Pack_Json skip disabled
            // controls, so a hidden control is neither checked nor sent.
            con.Hide();
            con.Enabled = false;
            // Requires an NameToLabel entry for con.Name, which only controls made through
            // Creat_Label have.
            this.Controls.Find((string)NameToLabel[con.Name], true)[0].Hide();
        }
        /// <summary>
        /// 根据逻辑控制将控件固定为可见状态
        /// </summary>
        /// <param name="con"></param>
        private void Show_Control(Control con)
        {
            // Re-enabling puts the control back into validation and into the packed JSON.
            con.Show();
            con.Enabled = true;
            this.Controls.Find((string)NameToLabel[con.Name], true)[0].Show();
        }

        #region 	事件响应函数
        /// <summary>
        /// 密码是否可见的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PasswordShow_Click(object sender, EventArgs e)
        {
            // Works only for pictures whose name is an input name followed by "visible", as
            // Creat_Input builds them.
            PictureBox CurPic = (PictureBox)sender;
            string PicName = CurPic.Name;
            int index = PicName.IndexOf("visible");
            string TextName = PicName.Substring(0, index);
            TextBox CurText = (TextBox)(this.Controls.Find(TextName, true)[0]);
            // The masking and the icon are flipped together, so the icon always matches the
            // current state of the box.
            if (CurText.UseSystemPasswordChar)
            {
                CurText.UseSystemPasswordChar = false;
                CurPic.Image = Properties.Resources.showpassword;
            } else
            {
                CurText.UseSystemPasswordChar = true;
                CurPic.Image = Properties.Resources.hidepassword;
            }
        }
        /// <summary>
        /// CheckForm联动CheckBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurCheck_CheckedChanged(object sender, EventArgs e)
        {
            // Relies on the GroupBox being named checkbox name + "Group", as in Creat_CheckForm.
            CheckBox CurCheck = (CheckBox)sender;
            string groupName = CurCheck.Name + "Group";
            GroupBox groupBox = (GroupBox)(this.Controls.Find(groupName, true)[0]);
            // Unchecking disables every other control in the group without hiding it, and disabled
            // controls are left out of validation and of the packed JSON.
            bool Flag = CurCheck.Checked;
            short j = 0;
            // Sized to the group's control count, which bounds how many selects can be collected.
            string[] SelectChildName = new string[groupBox.Controls.Count];//创建一个String数组 存储它的子集合signedname信息  

            // A copy is walked: under Mono, SetError adds an icon control to the group, and walking
            // the live collection would reach each new icon and never end.
            foreach (Control con in new ArrayList(groupBox.Controls)) //遍历group元素中的所有控件 
            {
                if (con.Name == CurCheck.Name) //如果是check自身就跳过
                    continue;

                // Labels, password icons and checkboxes in the group are enabled or disabled along
                // with the inputs.
                con.Enabled = Flag;
                if (!Flag) //如果变为false 那么应该将报错信息清除
                    MyError.SetError(con, "");

                //通知select框刷新  原因是预防先前保存的纯字符形式的对First，Second，Third项的引用
                if (Flag && ((string)NameToType[con.Name] == "select" || (string)NameToType[con.Name] == "radio_group")) //根据之前的控件内容上移
                {
                    SelectChildName[j++] = con.Name;
                }
            }
            // Enabling the group also enables children that a select had hidden. Toggling each
            // select's Enabled off and back on fires CurCombox_EnabledChanged twice; the final
            // call hides every option's children and shows only those of the selected option
            // again.
            for (int i = 0;i<j;i++)
            {
                ComboBox CurSelect = (ComboBox)(this.Controls.Find(SelectChildName[i], true)[0]);
                CurSelect.Enabled = !CurSelect.Enabled;//通过屏蔽
                CurSelect.Enabled = !CurSelect.Enabled;//激活触发激活事件修改界面
            }
        }
        /// <summary>
        /// Select联动子控件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurCombox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Shared by every generated select and radio_group.
            ComboBox CurSelect = (ComboBox)sender;
            int SelectIndex = CurSelect.SelectedIndex;
            // False while Creat_Control is still adding the select's options, so selecting the
            // saved option during creation does nothing here.
            if (NameToSelectInformation.Contains(CurSelect.Name))
            {
                SelectInformation selectInformationData = (SelectInformation)NameToSelectInformation[CurSelect.Name];
                string[,] all = selectInformationData.SelectIndexToChildList;

                //屏蔽所有子控件
                for (int i = 0; i < SelectListNumMax; i++)
                {
                    // All children of every option are hidden first; a control shared by several
                    // options is hidden here and shown again below if the chosen option also lists
                    // it.
                    for (int j = 0; j < ChildNumMax; j++)
                        if ((all[i, j] != null) && (all[i, j].Length > 0))
                        {
                            SelectIndexChangedChild(all[i, j], false);
                        }
                }
                //显示指定容器内子控件
                for (int i = 0; i < ChildNumMax; i++)
                {
                    // Only the chosen option's row is walked; SelectIndexChangedChild recurses
                    // into nested selects.
                    if ((all[SelectIndex, i] != null) && (all[SelectIndex, i].Length > 0)) //如果存在

                        SelectIndexChangedChild(all[SelectIndex, i], true);
                }
            }
        }
        /// <summary>
        /// 规定 select框的状态完全依赖父控件的激活状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurCombox_EnabledChanged(object sender, EventArgs e)
        {
            // Runs on every Enabled change, including when the select is disabled, and repeats the
            // same hide and show as a selection change. CurCheck_CheckedChanged relies on this
            // through its double toggle.
            ComboBox CurSelect = (ComboBox)sender;
            int SelectIndex = CurSelect.SelectedIndex;
            // Unlike the selection handler, a select with nothing chosen is left alone here.
            if (SelectIndex >= 0 && NameToSelectInformation.Contains(CurSelect.Name))
            {
                SelectInformation selectInformationData = (SelectInformation)NameToSelectInformation[CurSelect.Name];
                string[,] all = selectInformationData.SelectIndexToChildList;

                //屏蔽所有子控件
                for (int i = 0; i < SelectListNumMax; i++)
                {
                    for (int j = 0; j < ChildNumMax; j++)
                        if ((all[i, j] != null) && (all[i, j].Length > 0))
                        {
                            SelectIndexChangedChild(all[i, j], false);
                        }
                }
                //显示指定容器内子控件
                for (int i = 0; i < ChildNumMax; i++)
                {
                    if ((all[SelectIndex, i] != null) && (all[SelectIndex, i].Length > 0)) //如果存在
                        SelectIndexChangedChild(all[SelectIndex, i], true);
                }
            }
        }
        /// <summary>
        /// 根据Flag显示和屏蔽子控件
        /// </summary>
        /// <param name="ControlName"></param>
        /// <param name="Flag"></param>
        private void SelectIndexChangedChild(string ControlName, bool Flag)
        {
            // Types not handled below, such as "check", "form" and "check_form", are ignored.
            string ControlType = (string)NameToType[ControlName];
            switch (ControlType)
            {
                case "input":
                    {
                        TextBox con = (TextBox)(this.Controls.Find(ControlName, true)[0]);
                        if (Flag)
                        {
                            Show_Control(con);//退出选择所有子控件都屏蔽
                        } else
                        {
                            // Clearing the error first keeps no error icon beside a hidden box.
                            MyError.SetError(con, ""); //要将这个屏蔽掉的输入可以的框框内的报错信息给清除掉
                            Hide_Control(con);
                        }
                    }
                    break;
                case "select":
                case "radio_group":
                    {
                        ComboBox con = (ComboBox)(this.Controls.Find(ControlName, true)[0]);
                        if (Flag)
                        {
                            Show_Control(con);//退出选择所有子控件都屏蔽
                        }
                        else
                        {
                            MyError.SetError(con, ""); //要将这个屏蔽掉的输入可以的框框内的报错信息给清除掉
                            Hide_Control(con);
                        }
                        SelectInformation selectInformationData = (SelectInformation)NameToSelectInformation[ControlName];
                        string[,] all = selectInformationData.SelectIndexToChildList;


                        // When a select is shown, only its selected option's children are shown,
                        // so descendants under other options stay hidden. With nothing selected,
                        // no children are shown.
                        if (Flag) //用于初始化界面时候的情况 考虑到用户如果选择select框内的子框 所以子缺级需要继续屏蔽 
                        {
                            int SelectIndex = con.SelectedIndex;
                            if (SelectIndex >= 0)
                            {
                                for (int i = 0; i < ChildNumMax; i++)
                                    if ((all[SelectIndex, i] != null) && (all[SelectIndex, i].Length > 0))
                                    {
                                        SelectIndexChangedChild(all[SelectIndex, i], Flag);
                                    }
                            }
                        }
                        else
                        {
                            // When a select is hidden, every descendant under every option is
                            // hidden recursively, whatever is currently selected.
                            for (int i = 0; i < SelectListNumMax; i++)
                            {
                                for (int j = 0; j < ChildNumMax; j++)
                                    if ((all[i, j] != null) && (all[i, j].Length > 0))
                                    {
                                        SelectIndexChangedChild(all[i, j], Flag);
                                    }
                            }
                        }
                    }
                    break;
                case "check_group":
                    {
                        // A check_group has no control of its own, so its label is found through
                        // NameToLabel and its members through CheckGroupToCheck.
                        string[] CheckGroupChild = (string[])CheckGroupToCheck[ControlName];
                        Label con = (Label)(this.Controls.Find((string)NameToLabel[ControlName], true)[0]);
                        if (Flag)
                        {
                            con.Show();
                        }
                        else
                        {
                            con.Hide();
                        }
                        for (int i = 0; i < CheckGroupChild.Length; i++)
                        {
                            CheckBox check = (CheckBox)(this.Controls.Find(CheckGroupChild[i], true)[0]);

                            // Members are disabled as well as hidden, so Pack_Json does not write
                            // a hidden group's checkboxes.
                            if (!Flag)
                            {
                                check.Hide();
                                check.Enabled = false;
                            }
                            else
                            {
                                check.Show();
                                check.Enabled = true;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 响应Input框离开焦点函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurText_Leave(object sender, EventArgs e)
        {
            // The result of the check is not used here; only the error icon changes.
            TextBox CurText = (TextBox)sender;
            Fit_Textbox(CurText);
        }
        #endregion 
        /// <summary>
        /// 判断Input框的合法性校验
        /// </summary>
        /// <param name="sender"></param>
        /// <returns></returns>
        private bool Fit_Textbox(TextBox sender)
        {
            bool flag = true;
            TextBox textbox = sender; //获取当前对象
            // Every input created by Creat_Control has an entry here, so the lookup finds its
            // rules.
            JObject json = (JObject)InputNameToValid[textbox.Name]; //获取该Input对应的合法规则
            string temp = json.ToString();
            // The parsed copy is used only to test whether "minLen" and "allowBank" are present;
            // their values are read from json.
            JObject parent = JObject.Parse(temp); 
            MyError.SetError(textbox, "");//清除之前的记录
            bool Flag = false;
            if (null != parent.Property("allowBank")) Flag = true; //判断是否存在allowBank属性 是否可以为空
            // An absent or empty allowBank skips the blank checks entirely, so empty text goes on
            // to the vtype check.
            if (Flag && json["allowBank"].ToString() != "")
            {
                bool allowBank = bool.Parse(json["allowBank"].ToString());
                int textLen = textbox.Text.Length;
                if (!allowBank && 0 == textLen)
                {
                    MyError.SetError(textbox, "输入不可为空");
                    flag = false;
                    return flag; //如果为空 那么合法性检验就没有必要进行了
                }
                // With allowBank true, empty text is accepted at once, and the vtype and minLen
                // checks are skipped.
                if (0 == textLen) //如果为空 无需进行下面的校验
                {
                    MyError.SetError(textbox, "");//没有错误
                    flag = true;
                    return flag; //如果为空 那么合法性检验就没有必要进行了
                }
                MyError.SetError(textbox, "");//没有错误
            }

            //合法的形式有 ip mask string int等
            string connectValid = json["vtype"].ToString();
            // Vtypes not listed here, such as "pwd", get no format check; only minLen applies to
            // them.
            switch (connectValid)
            {
                case "getway":
                case "ip":
                    if (!MyTool.JudgIPForm(textbox.Text)) //判断ip的合法性
                    {
                        MyError.SetError(textbox, "输入的ip地址格式不正确或者输入的IP不可用");
                        flag = false;
                    }
                    else
                    {
                        MyError.SetError(textbox, "");
                    }
                    break;
                case "mask":
                    if (!(MyTool.JudgIPForm(textbox.Text) && MyTool.TestMaskForm(textbox.Text)))
                    {
                        MyError.SetError(textbox, "输入的掩码格式不正确");
                        flag = false;
                    }
                    else
                    {
                        MyError.SetError(textbox, "");
                    }
                    break;
                // "string" requires at least one character even when allowBank did not settle the
                // blank case.
                case "string":
                    if (0 == textbox.Text.Length)
                    {
                        MyError.SetError(textbox, "输入不可为空");
                        flag = false;
                    }
                    else { MyError.SetError(textbox, ""); }
                    break;
                case "int":
                    if (!MyTool.TestInputIsInt(textbox.Text))
                    {
                        MyError.SetError(textbox, "该值应为整形输入范围为0 -- 65,535");
                        flag = false;
                    }
                    else { MyError.SetError(textbox, ""); }
                    break;
                default:
                    break;
            }
            //验证该输入的字符串长度是否合法
            bool isMinLen = false;
            if (null != parent.Property("minLen")) isMinLen = true;
            if (isMinLen && json["minLen"].ToString() != "")
            {
                int allowMinLen = int.Parse(json["minLen"].ToString());
                // Length is counted in UTF-8 bytes, not characters: two Chinese characters count
                // as 6, so they pass a minLen of 6.
                int TextLen = Encoding.UTF8.GetByteCount(textbox.Text);
                // This check runs after the vtype check and overwrites its error message. A field
                // that fails both keeps flag false but shows only the length message; one that fails
                // only the vtype check keeps the vtype message.
                if (TextLen < allowMinLen)
                {
                    MyError.SetError(textbox, "输入的长度应该不小于" + allowMinLen);
                    flag = false;
                }
                else if (flag)
                    MyError.SetError(textbox, "");
            }
            return flag;
        }
        /// <summary>
        /// 用户保存前输入检验
        /// </summary>
        private bool Test_UserInput()
        {
            /*
             *判断点为 所有可视化的窗体 Enable为真 所有input  所有select内控件
             */
            bool flag = true;
            // Every registered control is visited and no early return happens, so every failing
            // field shows its error before the result is returned.
            foreach (DictionaryEntry de in NameToType)
            {
                string ControlName = (string)de.Key;
                string ControlType = (string)de.Value;
                switch (ControlType)
                {
                    case "input":
                        TextBox CurInput = (TextBox)(this.Controls.Find(ControlName, true)[0]);
                        // Disabled inputs, whether hidden by a select or inside an unchecked check
                        // form, are not checked.
                        if (CurInput.Enabled)
                        {
                            if (!Fit_Textbox(CurInput)) flag = false;
                        }                           
                        break;
                    case "select":
                    case "radio_group":
                        ComboBox CurSelect = (ComboBox)(this.Controls.Find(ControlName, true)[0]);
                        // An enabled select with nothing chosen blocks Next; disabled selects have
                        // any earlier error cleared.
                        if (CurSelect.Enabled && CurSelect.SelectedIndex < 0)//如果启用但是没有选择则不可以下一步
                        {
                            MyError.SetError(CurSelect, "请选择一个选项");
                            flag = false;
                        } else
                        {
                            MyError.SetError(CurSelect, "");
                        }
                        break;
                    default:
                        break;
                }
            }
            return flag;
        }
        /// <summary>
        /// 下一步按钮响应函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Next_Click(object sender, EventArgs e)
        {
            // Nothing is sent unless every enabled input and select passes.
            if (Test_UserInput()) 
            {
                // One send at a time: a second click would configure the device twice.
                Next.Enabled = false;
                this.Cursor = Cursors.WaitCursor;
                // The JSON is built from the controls as they are at the moment of the click.
                string PackStr = Pack_Json(); //将数据打包为string形式

                //方便自己测试用 测试文件生成内容为jsondata才转换
                byte[] SendJsondata = Encoding.UTF8.GetBytes(PackStr);
                string TestJsonFileName = MyGlobalVar.DIRPATH + MyGlobalVar.SingleSerialNum + "jsondata.txt"; //生成方便对比问题的JSON文件
                // The debug copy is encoded with the system default code page, while the data
                // actually sent (SendJsondata) is UTF-8. Non-ASCII text can therefore differ
                // between the file and the packet.
                byte[] JsonByteData = Encoding.Default.GetBytes(PackStr);
                MyTool.WriteFile(TestJsonFileName, JsonByteData);

                // The UTF-8 JSON bytes are wrapped for the device identified by SingleSerialNum
                // and sent once.
                byte[] Data = MyTool.Get_SendConfigData(MyGlobalVar.SingleSerialNum, SendJsondata);//将JSON转换为字节流形式用于发送
                MyTool.SendData(Data);//发送信息
                // The form closes when the timer fires, whether or not any device has reported
                // back by then.
                OpenLoadingTimer(3 * 1000); //开启倒数计时器 倒数时间为3秒
            }
        }
        /// <summary>
        /// 将Hash中的键值组成Json串
        /// </summary>
        /// <returns></returns>
        private string Pack_Json()
        {
            //组装成JSON文本

            StringWriter result = new StringWriter();
            // Builds {"data":[{"name":value},...]}, the same shape that Get_SingleConfigData reads
            // back from a saved file.
            JsonWriter writer = new JsonTextWriter(result);
            writer.WriteStartObject();
            writer.WritePropertyName("data");
            writer.WriteStartArray();
            // Entries appear in Hashtable enumeration order, which is not the order of creation.
            foreach (DictionaryEntry de in NameToType)
            {
                string ControlName = (string)de.Key;
                string ControlType = (string)de.Value;
                switch (ControlType)
                {
                    case "input":
                        //处理输入框数据初始化
                        TextBox CurInput = (TextBox)(this.Controls.Find(ControlName, true)[0]);
                        JObject json = (JObject)InputNameToValid[CurInput.Name]; //根据字符Input的Name作为索引
                        string connectValid = json["vtype"].ToString();
                        // Disabled inputs and empty inputs are omitted rather than written as
                        // empty strings.
                        if (CurInput.Enabled && CurInput.Text != null && CurInput.Text != "")
                        {
                            writer.WriteStartObject();
                            writer.WritePropertyName(ControlName);
                            // An input with index "2140" also copies its text into
                            // MyGlobalVar.platAddress and sets isPublicPlat to false.
                            if (ControlName == "2140") //记录下用户输入的值
                            {
                                MyGlobalVar.isPublicPlat = false;
                                MyGlobalVar.platAddress = CurInput.Text;
                            }
                            if (connectValid == "int")
                            {
                                // int.Parse throws on non-numeric text, so this relies on
                                // Test_UserInput having already passed the box.
                                writer.WriteValue(int.Parse(CurInput.Text));
                            } else
                            {
                                writer.WriteValue(CurInput.Text);
                            }
                            writer.WriteEndObject();
                        }
                        break;
                    case "select":
                    case "radio_group":
                        //关键是确定他的值
                        ComboBox CurSelect = (ComboBox)(this.Controls.Find(ControlName, true)[0]);
                        if (CurSelect.Enabled)
                        {
                            SelectInformation selectInformationData = (SelectInformation)NameToSelectInformation[ControlName];
                            // Test_UserInput ensures an enabled select has SelectedIndex of 0 or
                            // more; the option key is sent as a number, so keys must parse as int.
                            string OptionKey = selectInformationData.SelectIndexToKey[CurSelect.SelectedIndex];
                            int KeyValue = int.Parse(OptionKey);
                            writer.WriteStartObject();
                            writer.WritePropertyName(ControlName);
                            writer.WriteValue(KeyValue);
                            writer.WriteEndObject();
                        }
                        break;
                    // Only check_group members carry type "check"; check-form checkboxes are
                    // registered as "check_form" and fall through to default.
                    case "check":
                        CheckBox CurCheck = (CheckBox)(this.Controls.Find(ControlName, true)[0]);
                        // Disabled members, hidden by a select or inside an unchecked check form,
                        // are omitted; unchecked but enabled members are written as false.
                        if (CurCheck.Enabled)
                        {
                            writer.WriteStartObject();
                            writer.WritePropertyName(ControlName);
                            writer.WriteValue(CurCheck.Checked);
                            writer.WriteEndObject();
                        }
                        break;
                    default:
                        break;
                }
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
            writer.Flush();
            // Flush pushes the writer's buffered output into the StringWriter before its text is
            // read.
            string PackStr = result.GetStringBuilder().ToString();
            return PackStr;
        }

        #region 计时器函数
        /// <summary>
        /// 调节界面选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComeBack_Click(object sender, EventArgs e)
        {
            // Closes the socket before the form so the receive thread's blocked read ends.
            MyGlobalVar.UserChoiceForm = 4;
            CloseThread();//关闭收包线程
            this.Close();
        }
        /// <summary>
        /// 打开倒数计时器
        /// </summary>
        /// <param name="waitTime"></param>
        private void OpenLoadingTimer(int waitTime)
        {
            // The loading circle is anchored to fill the form, so it covers the controls while the
            // device is being configured.
            Loading.Show();
            LoadingText.Show();
            Loading.Active = true;
            // A System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread,
            // which is why LoadingTimerFunc marshals its work back with BeginInvoke.
            System.Timers.Timer t = new System.Timers.Timer(); //实例化Timer类   
            t.Elapsed += new System.Timers.ElapsedEventHandler(LoadingTimerFunc);//到达时间的时候执行事件；   
            t.Interval = waitTime;//设置间隔时间，其中waitTime为int类型，用来标识间隔时间，单位：毫秒  
            t.Enabled = true;//是否执行System.Timers.Timer.Elapsed事件 
        }
        /// <summary>
        /// 倒数计时器响应函数 倒数完成之后关闭界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoadingTimerFunc(object sender, System.Timers.ElapsedEventArgs e)
        {
            // BeginInvoke queues CloseTheForm on the UI thread. Closing the timer in its first
            // tick makes it fire only once, even though it would otherwise repeat.
            this.BeginInvoke(new Action<string>(CloseTheForm), "");
            System.Timers.Timer timer = (System.Timers.Timer)sender;
            timer.Close();
        }
        /// <summary>
        /// 倒数计时完
        /// </summary>
        /// <param name="o"></param>
        private void CloseTheForm(object o)
        {
            // Marks that the send finished, then stops the receive thread before closing the form.
            MyGlobalVar.UserChoiceForm = 8;
            CloseThread();//关闭收包线程
            this.Close();
        }
        #endregion

        #region 配置结果响应

        /// <summary>
        /// 打开线程函数  开启线程等待设备回包
        /// </summary>
        private void MyOpenThread()
        {
            try
            {
                // A background thread does not keep the process running after the form and the
                // application close.
                Thread thread = new Thread(new ThreadStart(RecvPacket));
                thread.IsBackground = true;
                thread.Start();
                MyTool.WriteLogInfo("info", LOGFILENAME, "MyOpenThread()", "线程开启成功");
            }
            catch (Exception err)
            {
                //打开线程失败
                MyTool.WriteLogInfo("info", LOGFILENAME, "MyOpenThread()", "线程开启失败" + err.ToString());
                // If the thread cannot be started, the form closes with the same code as going
                // back.
                MyGlobalVar.UserChoiceForm = 4;
                this.Close();
            }
        }
        /// <summary>
        /// 用于收包的函数
        /// </summary>
        private void RecvPacket()
        {
            try
            {
                IPAddress LocalIp = IPAddress.Parse(MyGlobalVar.LocalIp);
                IPAddress MultiIp = IPAddress.Parse("224.0.0.231");
                EndPoint point = new IPEndPoint(LocalIp, 22002);
                RecvSocket.Bind(point);
                MulticastOption AddMulticast = new MulticastOption(MultiIp, LocalIp);
                RecvSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, AddMulticast);

                // ReceiveFrom fills this buffer and overwrites point with each sender's endpoint.
                byte[] buffer = new byte[7168]; //接收缓冲区大小
                while (true)
                {
                    try
                    {
                        int received = RecvSocket.ReceiveFrom(buffer, ref point);//接收包
                        // The datagram is copied to an array of the exact received length, so
                        // DealData sees no bytes left over from earlier packets.
                        byte[] packet = new byte[received];
                        Buffer.BlockCopy(buffer, 0, packet, 0, received);
                        DealData(packet); //处理包的内容
                    }
                    catch (Exception)
                    {
                        //监听结束之后 会抛出异常 所以退出循环监听
                        RecvSocket.Close();
                        MyTool.WriteLogInfo("warn", LOGFILENAME, "RecvPacket()", "收包线程关闭，一般情况下是由于离开本页面产生");
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Bind or multicast-join failures end up here; they are only logged, and the form
                // stays open without a receiver.
                MyTool.WriteLogInfo("error", LOGFILENAME, "RecvPacket()", "网络有问题已经在结果界面的重试上做了处理");
            }
        }
        /// <summary>
        /// 数据处理函数
        /// </summary>
        /// <param name="Data"></param>
        private void DealData(byte[] Data)
        {
            // Packets too short to hold the two-byte head are dropped before any field is read.
            if (Data == null || Data.Length < 2)
            {
                return;
            }
            byte[] HeadBytes = new byte[2];//识别类型的关键字位
            Buffer.BlockCopy(Data, 0, HeadBytes, 0, 2);
            HeadBytes = MyTool.ReverseBytes(HeadBytes);
            ushort Head = BitConverter.ToUInt16(HeadBytes, 0);

            // Only packets whose first two bytes, read as a 16-bit value after ReverseBytes swaps
            // them, equal 0xb999 are parsed further; all other traffic is dropped here and only
            // the trailing log line runs.
            if (MyTool.PACKET_HEAD == Head) //设备上报数据
            {
                // The fixed 16-byte header holds the head at bytes 0-1, the sequence at 2-3, the
                // plain length at 4-5 and the body length at 6-7, each read as two bytes swapped
                // by ReverseBytes.
                if (Data.Length < 16)
                {
                    return;
                }
                byte[] MessageHeader = new byte[16];
                Buffer.BlockCopy(Data, 0, MessageHeader, 0, 16);

                byte[] BodyLenBytes = new byte[2];
                Buffer.BlockCopy(MessageHeader, 6, BodyLenBytes, 0, 2);
                BodyLenBytes = MyTool.ReverseBytes(BodyLenBytes);
                ushort bodyLen = BitConverter.ToUInt16(BodyLenBytes, 0);

                // A body length larger than what arrived would make the copy below throw. For
                // example, a 40-byte packet leaves 24 bytes after the header, so bodyLen must be 24 or
                // less.
                if (bodyLen > Data.Length - 16)
                {
                    return;
                }
                byte[] StrMessage = new byte[bodyLen];
                Buffer.BlockCopy(Data, 16, StrMessage, 0, bodyLen);

                // A null result is treated as a failed decryption, and the packet is dropped.
                byte[] Decrypt_StrMessage = MyTool.AESDecrypt(StrMessage, MyGlobalVar.MyKey, MyGlobalVar.MyIv);
                if (Decrypt_StrMessage == null)
                {
                    return;
                }
                //去除无效字节获得 ASCL码形式的有效数据 //长度为 上报登陆报文的数据长度bodyLen 低位字节和高位字节调换之前的16位
                byte[] PlainLenBytes = new byte[2];
                // Header bytes 4-5, byte-swapped, give the plain payload length inside the
                // decrypted block. The decrypted block can be longer than this, so only the first
                // plainLen bytes are kept.
                Buffer.BlockCopy(MessageHeader, 4, PlainLenBytes, 0, 2);
                PlainLenBytes = MyTool.ReverseBytes(PlainLenBytes);
                ushort plainLen = BitConverter.ToUInt16(PlainLenBytes, 0);

                if (plainLen > Decrypt_StrMessage.Length)
                {
                    return;
                }
                byte[] Real_StrMessage = new byte[plainLen];
                Buffer.BlockCopy(Decrypt_StrMessage, 0, Real_StrMessage, 0, plainLen);

                //校验crc
                if (MyTool.MyCheckCrc(MessageHeader, Real_StrMessage))
                {
                    //判断消息序列
                    byte[] SeqBytes = new byte[2];
                    // The sequence field decides which handler receives the plaintext; other
                    // values are ignored.
                    Buffer.BlockCopy(Data, 2, SeqBytes, 0, 2);
                    SeqBytes = MyTool.ReverseBytes(SeqBytes);
                    ushort seq = BitConverter.ToUInt16(SeqBytes, 0);
                    if (0x6 == seq)
                        DealData_6(Real_StrMessage);//上报登陆报文
                }
            }
            // Logged for every packet that reaches this point, including those dropped by the head
            // check.
            MyTool.WriteLogInfo("info", LOGFILENAME, "DealData()", "接收的数据处理结束");
        }
        /// <summary>
        /// 处理协议包为下面的报文
        /// </summary>
        /// <param name="Data"></param>
        private void DealData_6(byte[] Data)
        {
            // The plaintext is read as a serial number string in the system default code page.
            string serialNum = Encoding.Default.GetString(Data);
            // A device counts only if it was selected and has not already been recorded, so
            // repeated reports from the same device increment configedNum once.
            if (MyGlobalVar.SelectSerialNumList.Contains(serialNum) && !MyGlobalVar.ConfigSuccessList.Contains(serialNum))
            {
                MyGlobalVar.ConfigSuccessList.Add(serialNum, 1);
                // Runs on the receive thread; the label is updated through BeginInvoke because
                // controls must be changed on the UI thread.
                this.configedNum++;
                this.BeginInvoke(new Action<string>(ChangeLoadingText), "");
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "DealData_6", "已经接收到设备上报的序列号");
        }
        /// <summary>
        /// 改变正在进行的文本
        /// </summary>
        /// <param name="o"></param>
        private void ChangeLoadingText(object o)
        {
            // Runs on the UI thread, queued by DealData_6 after each new device report.
            LoadingText.Text = "正在保存配置(" + this.configedNum + "/" + this.configTotalNum + ") ...";
        }
        /// <summary>
        /// 关闭线程
        /// </summary>
        private void CloseThread()
        {
            // Closing the socket makes the blocked ReceiveFrom throw, so RecvPacket's inner catch
            // logs the shutdown and leaves its loop.
            RecvSocket.Close();
        }
        #endregion
    }
}
