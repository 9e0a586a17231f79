/*
 * Builds a batch configuration form for the selected devices, sends each device its settings over
 * UDP and counts the devices that report back. On load it merges the template files of the
 * selected devices' types and versions down to the controls they all share, then walks the merged
 * "tpl" array to create labels, text boxes, combo boxes, check boxes and group boxes, stacking
 * them down the form with a running Y position. Hashtables keyed by control name tie each created
 * control to its type, its label, its validation rules and, for a select, the children that each
 * option shows. On Next every enabled input is validated, one JSON payload per device is packed,
 * and a background thread sends them. A second background thread listens on a multicast socket for
 * devices reporting their serial numbers and updates the progress text, and
 * MyGlobalVar.UserChoiceForm records where the user goes next before the form closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace wConfigTool
{
    public partial class BatchConfig : Form
    {
        /// <summary>
        /// One socket serves the whole life of the form; it is bound once in RecvPacket and
        /// closed by CloseThread or by an error in the receive loop.
        /// </summary>
        Socket RecvSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        /// <summary>
        /// Disposes the designer's component container with the form; the receive socket is closed
        /// separately by CloseThread or by the receive loop.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passed as the file tag to every MyTool.WriteLogInfo call in this class.
        /// </summary>
        private const string LOGFILENAME = "BatchConfig.cs";
        /// <summary>
        /// Labels are named by this running counter as a string, so the first label is "51", the
        /// next "52" and so on; NameToLabel maps a control name to that label name.
        /// </summary>
        private int labelIndex = 51;
        /// <summary>
        /// Set in BatchConfig_Load to the number of selected serial numbers; it is both the
        /// denominator of the progress text and the number of payloads Next_Click packs.
        /// </summary>
        private int configTotalNum = 0;
        /// <summary>
        /// Raised by DealData_6 once for each distinct selected serial number that reports back;
        /// read by ChangeLoadingText on the UI thread.
        /// </summary>
        private int configedNum = 0;
        /// <summary>
        /// Control name to label name, filled by Creat_Label; Hide_Control and Show_Control look
        /// the label up here, so any control they touch must have an entry. An ip input has two
        /// entries, its own name and its name plus IpFinallyFlag.
        /// </summary>
        Hashtable NameToLabel = new Hashtable();
        Hashtable NameToValue = new Hashtable();
        /// <summary>
        /// Control name to template type. It is also the duplicate filter for Creat_Control and
        /// Creat_CheckGroup, and Test_UserInput and Pack_Json walk it, so only names entered here
        /// are validated or sent. Check group members are stored as "check", the group itself as
        /// "check_group".
        /// </summary>
        Hashtable NameToType = new Hashtable();
        /// <summary>
        /// Select or radio_group name to its SelectInformation: the option keys by index and the
        /// child control names shown for each option.
        /// </summary>
        Hashtable NameToSelectInformation = new Hashtable();
        /// <summary>
        /// Check group name to the names of the member check boxes actually created, used to show
        /// or hide them together.
        /// </summary>
        Hashtable CheckGroupToCheck = new Hashtable();
        /// <summary>
        /// Input name to its "valid" JObject from the template; Fit_Textbox, Pack_Json and
        /// SelectIndexChangedChild read vtype and the length and blank rules from it.
        /// </summary>
        Hashtable InputNameToValid = new Hashtable();
        /// <summary>
        /// Each device's settings in send order, packed by Next_Click before the send thread starts.
        /// </summary>
        List<string> PackedJson = new List<string>();
        /// <summary>
        /// Appended to an ip input's name to name its end address box and the key of that box's
        /// label.
        /// </summary>
        private const string IpFinallyFlag = "Finally";
        /// <summary>
        /// Marks a failed or empty template merge in BatchConfig_Load, which then reads the backup
        /// file instead.
        /// </summary>
        private const string EmptyJson = "[]";
        /// <summary>
        /// Name of the GroupBox that new rows are added to; empty means rows go on the form itself.
        /// Creat_CheckForm sets it to the control name plus "Group", Creat_Form to the control
        /// name, and Get_BatchConfigWin clears it before each top-level control.
        /// </summary>
        string CurCheckFormName = "";
        /// <summary>
        /// Running Y of the next row in form coordinates. Rows add EveryAddY, group headers add 40,
        /// and check group rows add 15; a select resets it per option so sibling option children
        /// share rows.
        /// </summary>
        private int DistanceY = 60;
        /// <summary>
        /// Form Y at which the current group box was placed; Get_DistanceY subtracts it so rows
        /// inside a group get coordinates relative to the group.
        /// </summary>
        private int CheckFormDisY = 0;
        /// <summary>
        /// One ErrorProvider serves every control; SetError with an empty string clears a control's
        /// error icon.
        /// </summary>
        private ErrorProvider MyError = new ErrorProvider();


        //用来存储这一批设备共有的配置项需要与哪个具体的配置项比较
        private Hashtable FileNameFlag = new Hashtable();
        public BatchConfig()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Layout in pixels: group boxes at x 23, labels in a column at x 21, input controls in a
        /// column at x 110, 400 by 23 in size, rows 30 apart.
        /// </summary>
        const int CheckFormX = 23, LabelX = 21, LabelY = 0, EveryAddY = 30, ControlX = 110, ControlY = 0, ControlWidth = 400, ControlHeight = 23;
        /// <summary>
        /// These size the per-select arrays in Creat_Control and the loops in the select handlers,
        /// so a template select may have at most 11 options and at most 11 children per option.
        /// </summary>
        const int ChildNumMax = 11, SelectListNumMax = 11;//一个select控件组中option选项中最多含有的孩子节点的数量

        /// <summary>
        /// 这里是设置新界面的位置和前一个界面无限乱切换的到这里
        /// </summary>
        private void BatchConfig_Load(object sender, EventArgs e)
        {
            //设置表单的位置
            this.Location = new System.Drawing.Point(100, 100);

            //设置变量
            MyGlobalVar.UserChoiceForm = 0;
            //配置
            DistanceY = this.pictureBox1.Location.Y + pictureBox1.Size.Height + 20;
            // The button handlers are attached here, together with the other setup that has to run
            // before the controls are built.
            Next.Click += Next_Click;
            ComeBack.Click += ComeBack_Click;
            // The spinner and its text stay hidden until Next_Click starts sending.
            Loading.Hide();
            LoadingText.Hide();
            // The progress text starts as 0 out of the number of selected devices and is refreshed
            // by ChangeLoadingText as reports arrive.
            configTotalNum = MyGlobalVar.SelectSerialNumList.Count;
            LoadingText.Text = "正在保存配置(" + configedNum + "/" + configTotalNum + ") ...";
            // FileNameFlag has to be filled before the merge loop below walks it.
            this.InitSelectInfo();
            MyTool.WriteLogInfo("info", LOGFILENAME, "BatchConfig_Load()", "已经获取到JSON字符串的文件列表");
            // i tells the first template, which is taken as it stands, from each later one, which
            // is intersected with the result so far; with three templates A, B and C the result
            // becomes A, then A and B merged, then that merged with C.
            int i = 1;
            string ResultString = EmptyJson;
            JArray resultArray = JArray.Parse(ResultString);
            // Hashtable enumeration does not follow insertion order, so which template comes first
            // is not fixed; labels, keys and validation rules in the result are taken from the
            // earlier array in each merge.
            foreach (DictionaryEntry item in this.FileNameFlag)
            {
                string FileName = (string)item.Key;
                if (1 == i)
                {
                    ResultString = MyTool.ReadFile(FileName);
                    resultArray = GetJArray(ResultString);
                    // An unreadable first template stops merging and leaves EmptyJson, which sends
                    // the code to the backup file below.
                    if (null == resultArray)
                    {
                        ResultString = EmptyJson;
                        break;
                    }
                }
                else
                {
                    string NewConfig = MyTool.ReadFile(FileName);
                    JArray resultArray2 = GetJArray(NewConfig);
                    // If either side cannot be read, merging stops with EmptyJson rather than
                    // keeping a partial result.
                    if (null == resultArray || null == resultArray2)
                    {
                        ResultString = EmptyJson;
                        break;
                    }
                    // Keeps only top-level entries whose index occurs in both arrays, merged
                    // recursively by ComPareControl, and wraps them as the "tpl" property of a
                    // ControlList.
                    List<ControlClass> Controls = Get_ConfigJson(resultArray, resultArray2);
                    var res = new ControlList
                    {
                        tpl = Controls
                    };
                    // The merged objects are serialized, reparsed and formatted so that the next
                    // pass and the final parse both work on a JSON string with a "tpl" array, the
                    // same shape as a template file.
                    ResultString = ChangeToJson(res);
                    JObject jo = (JObject)JsonConvert.DeserializeObject(ResultString);
                    ResultString = jo.ToString();
                    resultArray = GetJArray(ResultString);
                }
                MyTool.WriteLogInfo("info", LOGFILENAME, "BatchConfig_Load()", "进行JSON字符串的合并工作" + i);
                i += 1;
            }
            // EmptyJson is left when no template file exists, as FileNameFlag is then empty and
            // the loop never runs, or when a parse failed; in both cases JsonBackups.txt is read
            // instead.
            if (EmptyJson == ResultString)
            {
                ResultString = MyTool.ReadFile("JsonBackups.txt");
            }
            //测试json文件是否合法
            try
            {
                // Any failure here, such as a result that is not an object, a missing "tpl" or a
                // control entry missing a key Creat_Control reads, shows a message, sets
                // UserChoiceForm to 4 and closes the form.
                JObject o = (JObject)JsonConvert.DeserializeObject(ResultString);
                JArray jsonTpl = (JArray)o["tpl"];
                Get_BatchConfigWin(jsonTpl);
            }
            catch (Exception)
            {
                MyTool.WriteLogInfo("info", LOGFILENAME, "BatchConfig_Load()", "JSON的反序列化有问题");
                MessageBox.Show("数据处理问题请重试");
                MyGlobalVar.UserChoiceForm = 4;
                this.Close();
            }
            // The receive thread starts as soon as the form is loaded, before anything is sent.
            MyOpenThread();
            MyTool.WriteLogInfo("info", LOGFILENAME, "BatchConfig_Load()", "批量配置界面加载成功");
        }

        /// <summary>
        /// For each selected serial number with an entry in SerialNumToInfo, builds a template path
        /// from DIRPATH, the device type, the software version and a fixed suffix. Each existing
        /// file is recorded once, so devices that share type and version share one template; serial
        /// numbers without device info add nothing.
        /// </summary>
        private void InitSelectInfo()
        {
            foreach (DictionaryEntry item in MyGlobalVar.SelectSerialNumList)
            {
                string SerialNum = (string)item.Key;
                if (MyGlobalVar.SerialNumToInfo.Contains(SerialNum))
                {
                    DevInfo info = (DevInfo)MyGlobalVar.SerialNumToInfo[SerialNum];
                    string FileName = MyGlobalVar.DIRPATH + info.DevType + info.SoftVersion + "b999" + ".txt";
                    if (MyTool.FileExist(FileName) && !this.FileNameFlag.Contains(FileName))
                        FileNameFlag.Add(FileName, 7);
                }
            }

        }

        /// <summary>
        /// Each top-level control starts with the group name cleared, so it is placed on the form
        /// itself unless it is a form or check_form that opens its own group.
        /// </summary>
        private void Get_BatchConfigWin(JArray TplArray)
        {
            for (int i = 0; i < TplArray.Count; i++)
            {
                string Father = "-1";
                CurCheckFormName = "";
                JObject Control = (JObject)TplArray[i];
                Creat_Control(Control, Father);
            }
        }

        /// <summary>
        /// Creates the control for one template object and, through recursion, its descendants, and
        /// returns its name; it returns null for a skipped control and the existing name for a
        /// duplicate without creating anything.
        /// </summary>
        private String Creat_Control(JObject ControlObject, string Father)
        {
            string ControlType = ControlObject["type"].ToString();
            string ControlLabel = ControlObject["label"].ToString();
            string ControlName = ControlObject["index"].ToString();

            // A label starting with 'f' belongs to the fault clearing mode: it is skipped unless
            // SelClearFault is 1, and then the leading 'f' is dropped, so "fX" shows as "X".
            if (1 != MyGlobalVar.SelClearFault && 'f' == ControlLabel[0])
            {
                return null;
            }
            if (1 == MyGlobalVar.SelClearFault && 'f' == ControlLabel[0])
            {
                ControlLabel = ControlLabel.Substring(1);
            }

            //去除重复的控件
            if (this.NameToType.Contains(ControlName))
                return ControlName;
            else
                NameToType.Add(ControlName, ControlType);

            //创建form单项
            switch (ControlType)
            {
                // A check_form gets a group with its own check box at the top; its children are
                // built inside that group, and a row gap follows.
                case "check_form":
                    Creat_CheckForm(ControlType, ControlLabel, ControlName);
                    MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建checkform表单");
                    JArray ChildArray1 = (JArray)ControlObject["child"];
                    for (int i = 0; i < ChildArray1.Count; i++)
                    {
                        Creat_Control((JObject)ChildArray1[i], ControlName);
                    }
                    // check_form and form both leave CurCheckFormName set after their children, so
                    // the next top-level control resets it in Get_BatchConfigWin.
                    DistanceY += EveryAddY;
                    break;
                // A form gets a captioned group and no check box, so its children are never
                // switched off by this form.
                case "form":
                    var ChildArray2 = (JArray)ControlObject["child"];
                    int len = ChildArray2.Count;
                    Creat_Form(ControlType, ControlLabel, ControlName);
                    MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建form表单");
                    for (int i = 0; i < len; i++)
                    {
                        Creat_Control((JObject)ChildArray2[i], ControlName);
                    }
                    DistanceY += EveryAddY;
                    break;
                // The select and radio_group types share one combo box with the option labels in
                // template order; SelectIndexToKey[i] keeps the key that Pack_Json sends for
                // option i.
                case "select":
                case "radio_group":
                    Creat_Select(ControlType, ControlLabel, ControlName);
                    MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建select控件");
                    var ComboBoxOptions = (JArray)ControlObject["options"];
                    // Slot [i, j] holds the name of the j-th child of option i; slots stay null
                    // for skipped children and missing options, and the handlers skip nulls.
                    string[] SelectIndexToKey = new string[SelectListNumMax];
                    string[,] SelectIndexChild = new string[SelectListNumMax, ChildNumMax];
                    var SaveDistanceY = DistanceY;
                    for (int i = 0; i < ComboBoxOptions.Count; i++)
                    {
                        // Every option's children start on the row under the select, so the
                        // children of different options occupy the same rows and only the set that
                        // is shown is seen; afterwards DistanceY stays below the last option's
                        // children.
                        DistanceY = SaveDistanceY;
                        // IsFirstLabel stays true through the loop, so every option's children
                        // start hidden and disabled; nothing under a select appears until an
                        // option is picked and CurCombox_SelectedIndexChanged runs.
                        bool IsFirstLabel = true;
                        string OptionsLabel = ComboBoxOptions[i]["label"].ToString();
                        ((ComboBox)this.Controls.Find(ControlName, true)[0]).Items.Add(OptionsLabel);
                        string CurIndexKey = ComboBoxOptions[i]["key"].ToString();
                        SelectIndexToKey[i] = CurIndexKey;
                        string OptionJson = ComboBoxOptions[i].ToString();
                        bool HasChild = false;
                        JObject OptionObject = JObject.Parse(OptionJson);
                        if (OptionObject.Property("child") != null)
                            HasChild = true;
                        if (HasChild && ComboBoxOptions[i]["child"].ToString() != "")
                        {
                            var ChildArray = (JArray)ComboBoxOptions[i]["child"];
                            for (int j = 0; j < ChildArray.Count; j++)
                            {
                                // A duplicate child returns its existing name, so a control shared
                                // by two options is recorded under both; a skipped child returns
                                // null and its slot stays empty.
                                Father = Creat_Control((JObject)ChildArray[j], ControlName);
                                if (null == Father) continue;
                                // Hiding also disables the control, so hidden children are skipped
                                // by validation and packing. A check_group has no control of its own
                                // name; its label and members are hidden by SelectIndexChangedChild.
                                if (IsFirstLabel && "check_group" == (string)NameToType[Father]) SelectIndexChangedChild(Father, false);
                                else if (IsFirstLabel) Hide_Control(this.Controls.Find(Father, true)[0]);
                                SelectIndexChild[i, j] = Father;
                            }
                        }
                    }
                    // Registered after all options exist, because the select handlers and
                    // SelectIndexChangedChild look the children up here.
                    SelectInformation SelectInfo = new SelectInformation();
                    SelectInfo.SelectIndexToKey = SelectIndexToKey;
                    SelectInfo.SelectIndexToChildList = SelectIndexChild;
                    NameToSelectInformation.Add(ControlName, SelectInfo);
                    break;
                case "input":
                    // The rules are stored before Creat_Input runs because it reads vtype back
                    // from InputNameToValid.
                    var Valid = (JObject)ControlObject["valid"];
                    if (!this.InputNameToValid.Contains(ControlName))
                        this.InputNameToValid.Add(ControlName, Valid);
                    string ValidType = Valid["vtype"].ToString();
                    bool InputIsPwd = false;
                    // Only vtype "pwd" masks the text and adds the show and hide icon.
                    if ("pwd" == ValidType) InputIsPwd = true;
                    string ValidJsonStr = Valid.ToString();
                    bool HasMaxLen = false;
                    JObject ValidObject = JObject.Parse(ValidJsonStr);
                    if (ValidObject.Property("maxLen") != null)
                        HasMaxLen = true;
                    int InputIsMaxlen = -1;
                    // A missing or empty maxLen stays -1, which Creat_Input reads as no length
                    // limit.
                    if (HasMaxLen && "" != Valid["maxLen"].ToString()) InputIsMaxlen = int.Parse(Valid["maxLen"].ToString());
                    Creat_Input(ControlType, ControlLabel, ControlName, InputIsMaxlen, InputIsPwd);
                    MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建Input控件");
                    break;
                case "check_group":
                    var CheckGroupChild = (JArray)ControlObject["child"];
                    // Members are created with the type "check", so Pack_Json writes each as a
                    // boolean, while NameToType keeps "check_group" for the group name.
                    ControlType = "check";
                    Creat_CheckGroup(ControlType, ControlLabel, ControlName, CheckGroupChild);
                    MyTool.WriteLogInfo("info", LOGFILENAME, "Creat_Control()", "成功创建checkgroup控件组");
                    break;
            }
            return ControlName;
        }

        /// <summary>
        /// Builds a group box named after the control plus "Group", with a check box named after
        /// the control at its top left; the check box switches every other control in the group on
        /// or off.
        /// </summary>
        private void Creat_CheckForm(string ControlType, string ControlLabel, string ControlName)
        {
            GroupBox MyGroup = new GroupBox();
            MyGroup.AutoSize = true;
            MyGroup.Name = ControlName + "Group";
            MyGroup.Size = new Size(740, 10);
            MyGroup.Location = new Point(CheckFormX, DistanceY);
            this.CheckFormDisY = DistanceY;
            this.Controls.Add(MyGroup);

            CheckBox NewCheckBox = new CheckBox();
            NewCheckBox.Text = ControlLabel;
            NewCheckBox.Name = ControlName;
            NewCheckBox.Location = new Point(0, 0);
            MyGroup.Controls.Add(NewCheckBox);
            NewCheckBox.CheckedChanged += this.CurCheck_CheckedChanged;
            // Setting Checked after the handler is attached runs it at once, while the group holds
            // only this box, so nothing changes; children added later start enabled, matching the
            // checked state.
            NewCheckBox.Checked = true;
            this.CurCheckFormName = ControlName + "Group";
            // The 40 pixels keep the first child clear of the check box row; children are placed
            // at their form Y minus CheckFormDisY, so the first one sits 40 pixels into the group.
            this.DistanceY += 40;
        }
        /// <summary>
        /// Builds a captioned group box named after the control itself and makes it the target for
        /// the following rows.
        /// </summary>
        private void Creat_Form(string ControlType, string ControlLabel, string ControlName)
        {
            GroupBox MyGroup = new GroupBox();
            MyGroup.AutoSize = true;
            MyGroup.Name = ControlName;
            MyGroup.Text = ControlLabel;
            MyGroup.Size = new Size(740, 10);
            MyGroup.Location = new Point(CheckFormX, DistanceY);
            this.CheckFormDisY = DistanceY;
            this.Controls.Add(MyGroup);
            this.CurCheckFormName = ControlName;
            this.DistanceY += 40;
        }

        /// <summary>
        /// DropDownList allows only listed options, so SelectedIndex stays -1 until the user picks
        /// one; Test_UserInput rejects that for an enabled select.
        /// </summary>
        private void Creat_Select(string ControlType, string ControlLabel, string ControlName)
        {
            Creat_Label(ControlLabel, ControlName);
            ComboBox NewSelect = new ComboBox();
            NewSelect.Name = ControlName;
            NewSelect.Size = new Size(ControlWidth, ControlHeight);
            NewSelect.DropDownStyle = ComboBoxStyle.DropDownList;
            if ("" == this.CurCheckFormName)
            {
                NewSelect.Location = new Point(ControlX, DistanceY);
                this.Controls.Add(NewSelect);
            }
            else
            {
                // Inside a group the row Y is made relative to the group's top.
                int ModelY = Get_DistanceY();
                NewSelect.Location = new Point(ControlX, ModelY);
                GroupBox MyGroup = (GroupBox)this.Controls.Find(this.CurCheckFormName, true)[0];
                MyGroup.Controls.Add(NewSelect);
            }
            DistanceY += EveryAddY;
            NewSelect.SelectedIndexChanged += this.CurCombox_SelectedIndexChanged;
            // EnabledChanged reapplies which option's children are shown whenever the box is
            // enabled or disabled; CurCheck_CheckedChanged relies on it.
            NewSelect.EnabledChanged += this.CurCombox_EnabledChanged;
        }

        /// <summary>
        /// Non-ip inputs take one row with the template label; a password input also gets an eye
        /// picture box named after the input plus "visible". An ip input takes two rows with fixed
        /// labels: the start box carries the input's name and the end box the name plus
        /// IpFinallyFlag.
        /// </summary>
        private void Creat_Input(string ControlType, string ControlLabel, string ControlName, int Maxlen, bool IsPwd)
        {
            var Valid = (JObject)InputNameToValid[ControlName];
            string ValidType = Valid["vtype"].ToString();
            if (ValidType != "ip")
            {
                Creat_Label(ControlLabel, ControlName);
                TextBox NewInput = new TextBox();
                NewInput.Name = ControlName;
                NewInput.Size = new Size(ControlWidth, ControlHeight);
                // -1 leaves TextBox.MaxLength at its default.
                if (-1 != Maxlen) NewInput.MaxLength = Maxlen;
                NewInput.UseSystemPasswordChar = IsPwd;
                if ("" == this.CurCheckFormName)
                {
                    NewInput.Location = new Point(ControlX, DistanceY);
                    this.Controls.Add(NewInput);
                    if (IsPwd)
                    {
                        PictureBox PasswordVisible = new PictureBox();
                        PasswordVisible.Name = ControlName + "visible";
                        PasswordVisible.Image = global::wConfigTool.Properties.Resources.hidepassword;
                        PasswordVisible.Size = new Size(23, 23);
                        PasswordVisible.Click += this.PasswordShow_Click;
                        // The eye icon sits to the right of the text box, at x 535 on the form and
                        // x 530 inside a group.
                        PasswordVisible.Location = new Point(535, DistanceY);
                        this.Controls.Add(PasswordVisible);
                    }
                }
                else
                {
                    int ModelY = Get_DistanceY();
                    NewInput.Location = new Point(ControlX, ModelY);
                    GroupBox MyGroup = (GroupBox)this.Controls.Find(this.CurCheckFormName, true)[0];
                    MyGroup.Controls.Add(NewInput);
                    if (IsPwd)
                    {
                        PictureBox PasswordVisible = new PictureBox();
                        PasswordVisible.Name = ControlName + "visible";
                        PasswordVisible.Image = global::wConfigTool.Properties.Resources.hidepassword;
                        PasswordVisible.Size = new Size(23, 23);
                        PasswordVisible.Click += this.PasswordShow_Click;
                        PasswordVisible.Location = new Point(530, ModelY);
                        MyGroup.Controls.Add(PasswordVisible);
                    }
                }
                DistanceY += EveryAddY;
                // Validation runs when focus leaves the box, to show the error icon early;
                // Test_UserInput repeats it before sending.
                NewInput.Leave += this.CurText_Leave;
            }
            else
            {
                //第一个Ip文本框
                Creat_Label("起始ip地址", ControlName);
                TextBox NewInput = new TextBox();
                NewInput.Name = ControlName;
                NewInput.Size = new Size(ControlWidth, ControlHeight);
                if (-1 != Maxlen) NewInput.MaxLength = Maxlen;
                if ("" == this.CurCheckFormName)
                {
                    NewInput.Location = new Point(ControlX, DistanceY);
                    this.Controls.Add(NewInput);
                }
                else
                {
                    int ModelY = Get_DistanceY();
                    NewInput.Location = new Point(ControlX, ModelY);
                    GroupBox MyGroup = (GroupBox)this.Controls.Find(this.CurCheckFormName, true)[0];
                    MyGroup.Controls.Add(NewInput);
                }
                // The start box uses the general validator, which for vtype "ip" also checks the
                // end box and the size of the range.
                NewInput.Leave += CurText_Leave;
                DistanceY += EveryAddY;
                //第二个ip文本框
                Creat_Label("终止ip地址", ControlName + IpFinallyFlag);
                TextBox NewInput2 = new TextBox();
                NewInput2.Name = ControlName + IpFinallyFlag;
                NewInput2.Size = new Size(ControlWidth, ControlHeight);
                if ("" == this.CurCheckFormName)
                {
                    NewInput2.Location = new Point(ControlX, DistanceY);
                    this.Controls.Add(NewInput2);
                }
                else
                {
                    int ModelY = Get_DistanceY();
                    NewInput2.Location = new Point(ControlX, ModelY);
                    GroupBox MyGroup = (GroupBox)this.Controls.Find(this.CurCheckFormName, true)[0];
                    MyGroup.Controls.Add(NewInput2);
                }
                // The end box only gets a format check on leaving; the range check needs both
                // boxes and runs from the start box in Fit_Textbox.
                NewInput2.Leave += this.IpAddrFinall_Leave;
                DistanceY += EveryAddY;
            }
        }

        /// <summary>
        /// Places the group label, then the member check boxes two per row: even members move the
        /// next position 100 pixels right, odd members return to the control column and move down
        /// 15. Four members go to (110, y), (210, y), (110, y+15) and (210, y+15), then a row gap
        /// follows.
        /// </summary>
        private void Creat_CheckGroup(string ControlType, string ControlLabel, string ControlName, JArray CheckGroupChild)
        {
            Creat_Label(ControlLabel, ControlName);
            int len = CheckGroupChild.Count;
            string[] Checks = new string[len];
            int Check_num = 0;
            int CurLocationX = ControlX;
            for (int i = 0; i < CheckGroupChild.Count; i++)
            {
                string NewControlName = CheckGroupChild[i]["index"].ToString();
                // A member already known by name is neither created again nor listed under this
                // group.
                if (NameToType.Contains(NewControlName))
                    continue;
                else
                    NameToType.Add(NewControlName, ControlType);
                CheckBox CheckButton = new CheckBox();
                CheckButton.Size = new Size(78, 16);
                CheckButton.AutoSize = true;
                CheckButton.Name = NewControlName;
                CheckButton.Text = CheckGroupChild[i]["label"].ToString();
                if ("" == this.CurCheckFormName)
                {
                    CheckButton.Location = new Point(CurLocationX, DistanceY);
                    this.Controls.Add(CheckButton);
                }
                else
                {
                    int ModelY = Get_DistanceY();
                    CheckButton.Location = new Point(CurLocationX, ModelY);
                    GroupBox MyGroup = (GroupBox)this.Controls.Find(this.CurCheckFormName, true)[0];
                    MyGroup.Controls.Add(CheckButton);
                }
                if (0 == i % 2)
                {
                    CurLocationX += 100;
                }
                else
                {
                    CurLocationX = ControlX;
                    DistanceY += 15;
                }
                Checks[Check_num++] = NewControlName;
            }
            // Members skipped as duplicates leave no empty slot for SelectIndexChangedChild.
            Array.Resize(ref Checks, Check_num);
            DistanceY += EveryAddY;
            CheckGroupToCheck.Add(ControlName, Checks);
        }

        /// <summary>
        /// Creates a label in the label column on the current row, inside the current group if
        /// there is one, and records it under controlName. Hashtable.Add throws if controlName
        /// already has a label, so each name may be labelled once.
        /// </summary>
        private void Creat_Label(string ControlLabel, string controlName)
        {
            Label NewLabel = new Label();
            NewLabel.AutoSize = true;
            NewLabel.Text = ControlLabel;
            NewLabel.Name = labelIndex.ToString();
            labelIndex += 1;
            if ("" == this.CurCheckFormName)
            {
                NewLabel.Location = new Point(LabelX, DistanceY);
                this.Controls.Add(NewLabel);
            }
            else
            {
                int ModelY = Get_DistanceY();
                NewLabel.Location = new Point(LabelX, ModelY);
                GroupBox MyGroup = (GroupBox)this.Controls.Find(this.CurCheckFormName, true)[0];
                MyGroup.Controls.Add(NewLabel);
            }
            this.NameToLabel.Add(controlName, NewLabel.Name);
        }

        /// <summary>
        /// Example: a group placed at form Y 140 with DistanceY now at 200 gives Y 60 inside the
        /// group.
        /// </summary>
        private int Get_DistanceY()
        {
            return DistanceY - this.CheckFormDisY;
        }

        /// <summary>
        /// Disabling matters as much as hiding: Test_UserInput and Pack_Json skip disabled
        /// controls, so a hidden control is neither validated nor sent.
        /// </summary>
        private void Hide_Control(Control con)
        {
            con.Hide();
            con.Enabled = false;
            this.Controls.Find((string)NameToLabel[con.Name], true)[0].Hide();
        }

        /// <summary>
        /// Reverses Hide_Control, so the control is validated and sent again.
        /// </summary>
        private void Show_Control(Control con)
        {
            con.Show();
            con.Enabled = true;
            this.Controls.Find((string)NameToLabel[con.Name], true)[0].Show();
        }

        /// <summary>
        /// The text box name is the picture box name cut before "visible"; each click toggles
        /// masking and swaps the icon.
        /// </summary>
        private void PasswordShow_Click(System.Object sender, System.EventArgs e)
        {
            PictureBox SenderBtn = (PictureBox)sender;
            string PicName = SenderBtn.Name;
            int indexOf = PicName.IndexOf("visible");
            string TextName = PicName.Substring(0, indexOf);
            TextBox SenderTxt = (TextBox)this.Controls.Find(TextName, true)[0];
            if (SenderTxt.UseSystemPasswordChar)
            {
                SenderTxt.UseSystemPasswordChar = false;
                SenderBtn.Image = global::wConfigTool.Properties.Resources.showpassword;
            }
            else
            {
                SenderTxt.UseSystemPasswordChar = true;
                SenderBtn.Image = global::wConfigTool.Properties.Resources.hidepassword;
            }
        }

        /// <summary>
        /// Enables or disables every other control in the check_form's group, including labels and
        /// eye icons, and clears error icons when disabling. This also enables the hidden children
        /// of select options, so each enabled select then has its Enabled flag flipped twice,
        /// firing EnabledChanged so its handler hides again the children of options not selected.
        /// </summary>
        private void CurCheck_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox SenderCheckBox = (CheckBox)sender;
            string GroupName = SenderCheckBox.Name + "Group";
            GroupBox MyGroup = (GroupBox)this.Controls.Find(GroupName, true)[0];
            bool CheckIsEnable = SenderCheckBox.Checked;
            short len = 0;//数量是16位
            // Sized to the group's control count, which bounds how many selects can be collected.
            string[] CombBox = new string[MyGroup.Controls.Count];
            // A copy is walked: under Mono, SetError adds an icon control to the group, and walking
            // the live collection would reach each new icon and never end.
            foreach (Control cons in new ArrayList(MyGroup.Controls))
            {
                if (cons.Name == SenderCheckBox.Name)
                    continue;
                cons.Enabled = CheckIsEnable;
                if (!CheckIsEnable) this.MyError.SetError(cons, "");
                // Labels and icons have no NameToType entry, so the lookup yields null and they
                // are never collected.
                if (CheckIsEnable && ("select" == (string)this.NameToType[cons.Name] || "radio_group" == (string)this.NameToType[cons.Name]))
                {
                    CombBox[len++] = cons.Name;
                }
            }
            for (int i = 0; i < len; i++)
            {
                ComboBox target = (ComboBox)this.Controls.Find(CombBox[i], true)[0];
                target.Enabled = !target.Enabled;
                target.Enabled = !target.Enabled;
            }
        }
        /// <summary>
        /// Hides every child of every option, recursively, then shows the children of the selected
        /// option; a child shared by two options is hidden and then shown again.
        /// </summary>
        private void CurCombox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox SenderCombox = (ComboBox)sender;
            int index = SenderCombox.SelectedIndex;
            if (this.NameToSelectInformation.Contains(SenderCombox.Name))
            {
                SelectInformation SelectInfo = (SelectInformation)NameToSelectInformation[SenderCombox.Name];
                string[,] ControlList = SelectInfo.SelectIndexToChildList;

                for (int i = 0; i < SelectListNumMax; i++)
                {
                    for (int j = 0; j < ChildNumMax; j++)
                        if (null != ControlList[i, j] && ControlList[i, j].Length > 0)
                        {
                            SelectIndexChangedChild(ControlList[i, j], false);
                        }
                }
                for (int i = 0; i < ChildNumMax; i++)
                {
                    if (null != ControlList[index, i] && ControlList[index, i].Length > 0)
                        SelectIndexChangedChild(ControlList[index, i], true);
                }
            }
        }
        /// <summary>
        /// Same hide-all then show-selected pass as the selection handler, run only when an option
        /// is selected; CurCheck_CheckedChanged triggers it by flipping Enabled twice.
        /// </summary>
        private void CurCombox_EnabledChanged(object sender, EventArgs e)
        {
            ComboBox SenderCombox = (ComboBox)sender;
            int index = SenderCombox.SelectedIndex;
            if (0 <= index && this.NameToSelectInformation.Contains(SenderCombox.Name))
            {
                SelectInformation SelectInfo = (SelectInformation)NameToSelectInformation[SenderCombox.Name];
                string[,] ControlList = SelectInfo.SelectIndexToChildList;

                for (int i = 0; i < SelectListNumMax; i++)
                {
                    for (int j = 0; j < ChildNumMax; j++)
                        if (null != ControlList[i, j] && ControlList[i, j].Length > 0)
                        {
                            SelectIndexChangedChild(ControlList[i, j], false);
                        }
                }
                for (int i = 0; i < ChildNumMax; i++)
                {
                    if (null != ControlList[index, i] && ControlList[index, i].Length > 0)
                        SelectIndexChangedChild(ControlList[index, i], true);
                }
            }
        }
        /// <summary>
        /// Shows or hides one child and, for a select, its descendants. Showing a nested select
        /// shows only the children of its current option; hiding hides all of them, so no
        /// descendant of a hidden select stays visible or enabled.
        /// </summary>
        private void SelectIndexChangedChild(string ControlName, bool Flag)
        {
            string ControlType = (string)NameToType[ControlName];
            switch (ControlType)
            {
                case "input":
                    TextBox SenderTxt = (TextBox)this.Controls.Find(ControlName, true)[0];
                    if (!Flag)
                    {
                        this.MyError.SetError(SenderTxt, "");
                        this.Hide_Control(SenderTxt);
                    }
                    else
                        this.Show_Control(SenderTxt);
                    // An ip input's end box is shown and hidden with its start box, so the pair is
                    // always validated and sent together.
                    if (this.InputNameToValid.Contains(ControlName))
                    {
                        JObject ValidJson = (JObject)this.InputNameToValid[ControlName];
                        string ValidType = ValidJson["vtype"].ToString();
                        if (ValidType == "ip")
                        {
                            TextBox SenderTxt2 = (TextBox)this.Controls.Find(ControlName + IpFinallyFlag, true)[0];
                            if (!Flag)
                            {
                                this.MyError.SetError(SenderTxt2, "");
                                this.Hide_Control(SenderTxt2);
                            }
                            else
                                this.Show_Control(SenderTxt2);
                        }
                    }
                    break;
                case "select":
                case "radio_group":
                    ComboBox SenderCombox = (ComboBox)this.Controls.Find(ControlName, true)[0];
                    if (!Flag)
                    {
                        this.MyError.SetError(SenderCombox, "");
                        this.Hide_Control(SenderCombox);
                    }
                    else
                        this.Show_Control(SenderCombox);
                    SelectInformation SelectInfo = (SelectInformation)NameToSelectInformation[ControlName];
                    string[,] ControlList = SelectInfo.SelectIndexToChildList;
                    if (Flag)
                    {
                        int index = SenderCombox.SelectedIndex;
                        for (int i = 0; i < ChildNumMax; i++)
                            if (null != ControlList[index, i] && ControlList[index, i].Length > 0)
                            {
                                SelectIndexChangedChild(ControlList[index, i], Flag);
                            }
                    }
                    else
                    {
                        for (int index = 0; index < SelectListNumMax; index++)
                            for (int i = 0; i < ChildNumMax; i++)
                                if (null != ControlList[index, i] && ControlList[index, i].Length > 0)
                                {
                                    SelectIndexChangedChild(ControlList[index, i], Flag);
                                }
                    }
                    break;
                // A check group has no control of its own name, so its label and members are
                // toggled directly rather than through Hide_Control.
                case "check_group":
                    string[] Checklist = (string[])this.CheckGroupToCheck[ControlName];
                    Label CheckLabel = (Label)this.Controls.Find((string)(this.NameToLabel[ControlName]), true)[0];
                    if (!Flag)
                        CheckLabel.Hide();
                    else
                        CheckLabel.Show();
                    for (int i = 0; i < Checklist.Length; i++)
                    {
                        CheckBox SenderCheck = (CheckBox)this.Controls.Find(Checklist[i], true)[0];
                        if (!Flag)
                        {
                            SenderCheck.Hide();
                            SenderCheck.Enabled = false;
                        }
                        else
                        {
                            SenderCheck.Show();
                            SenderCheck.Enabled = true;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The result is not used here; only the error icons change.
        /// </summary>
        private void CurText_Leave(object sender, EventArgs e)
        {

            this.Fit_Textbox((TextBox)sender);
        }

        /// <summary>
        /// Checks only the address format of an end box; an empty or malformed box gets an error
        /// icon.
        /// </summary>
        private void IpAddrFinall_Leave(object sender, EventArgs e)
        {
            var SenderTxt = (TextBox)sender;
            if (!MyTool.JudgIPForm(SenderTxt.Text))
            {
                MyError.SetError(SenderTxt, "输入的ip地址格式不正确应为xx.xx.xx.xx");
                return;
            }
            MyError.SetError(SenderTxt, "");
        }

        /// <summary>
        /// Validates every enabled input and select without stopping at the first failure, so all
        /// faulty controls get an error icon at once; returns false if any fails. Disabled selects
        /// have their icon cleared, and check boxes are not checked.
        /// </summary>
        private Boolean Test_UserInput()
        {
            bool flag = true;
            foreach (DictionaryEntry item in NameToType)
            {
                String key = (string)item.Key;
                String value = (string)item.Value;
                switch (value)
                {
                    case "input":
                        TextBox SenderTxt = (TextBox)this.Controls.Find(key, true)[0];
                        if (SenderTxt.Enabled && !Fit_Textbox(SenderTxt))
                            flag = false;
                        break;
                    case "select":
                    case "radio_group":
                        ComboBox SenderCombox = (ComboBox)this.Controls.Find(key, true)[0];
                        if (!SenderCombox.Enabled)
                        {
                            this.MyError.SetError(SenderCombox, "");
                            continue;
                        }
                        if (SenderCombox.SelectedIndex < 0)
                        {
                            this.MyError.SetError(SenderCombox, "请选择一个选项");
                            flag = false;
                            continue;
                        }
                        this.MyError.SetError(SenderCombox, "");
                        break;
                }
            }
            return flag;
        }

        /// <summary>
        /// Checks one text box against its rules in a fixed order: the blank rule, then the vtype
        /// format, then the minimum length; returns true only if all pass.
        /// </summary>
        private Boolean Fit_Textbox(TextBox sender)
        {
            bool flag = true;
            TextBox SenderTxt = sender;
            JObject ValidJson = (JObject)this.InputNameToValid[SenderTxt.Name];
            var ValidJsonStr = ValidJson.ToString();
            var ValidObject = JObject.Parse(ValidJsonStr);
            this.MyError.SetError(SenderTxt, "");


            //判断可否为空
            var HasAllowBank = false;
            if (ValidObject.Property("allowBank") != null) HasAllowBank = true;
            // bool.Parse accepts only "true" or "false" in any letter case. With allowBank false
            // an empty box fails at once; with allowBank true an empty box passes and skips every
            // later check.
            if (HasAllowBank && "" != ValidJson["allowBank"].ToString())
            {
                var AllowBank = bool.Parse(ValidJson["allowBank"].ToString());
                var Textlen = SenderTxt.Text.Length;
                if (!AllowBank && 0 == Textlen)
                {
                    this.MyError.SetError(sender, "输入不可为空");
                    flag = false;
                    return flag;
                }
                else if (0 == Textlen)
                {
                    this.MyError.SetError(sender, "");
                    flag = true;
                    return flag;
                }
                else this.MyError.SetError(sender, "");
            }

            string vtype = ValidJson["vtype"].ToString();
            switch (vtype)
            {
                // The types "getway", "ip" and "strip" all require a valid address format.
                case "getway":
                case "ip":
                case "strip":
                    if (MyTool.JudgIPForm(SenderTxt.Text))
                    {
                        this.MyError.SetError(SenderTxt, "");
                    }
                    else
                    {
                        MyError.SetError(SenderTxt, "输入的ip地址格式不正确或者输入的IP地址不可用");
                        flag = false;
                    }
                    // Only "ip" has an end box; its format and then the size of the range are
                    // checked from here.
                    if (vtype == "ip")
                    {
                        TextBox SenderTxtFinall = (TextBox)this.Controls.Find(SenderTxt.Name + IpFinallyFlag, true)[0];
                        if (!MyTool.JudgIPForm(SenderTxtFinall.Text))
                        {
                            MyError.SetError(SenderTxtFinall, "输入的ip地址格式不正确应为xx.xx.xx.xx");
                            flag = false;
                        }
                        else
                        {
                            MyError.SetError(SenderTxtFinall, "");
                        }
                        if (flag)
                        {
                            // SelectSerialNumList.Count is the number of devices that will each
                            // take one address from the range.
                            uint IpCount = (uint)MyGlobalVar.SelectSerialNumList.Count;
                            uint StartIp = MyTool.GetIpAddrUint(SenderTxt.Text);
                            uint FinallIp = MyTool.GetIpAddrUint(SenderTxtFinall.Text);
                            // The range from start to end, both included, must hold an address
                            // for every device; with 3 devices and start .10 the end must be .12
                            // or higher. The check for FinallIp < StartIp comes first so the
                            // unsigned subtraction cannot wrap around.
                            if (FinallIp < StartIp || IpCount > (FinallIp - StartIp + 1))
                            {
                                MyError.SetError(SenderTxtFinall, "输入终止ip地址过小,导致ip地址不够分配");
                                flag = false;
                            }
                            else
                            {
                                MyError.SetError(SenderTxtFinall, "");
                            }
                        }
                    }
                    break;
                // A mask must both have address form and pass MyTool.TestMaskForm.
                case "mask":
                    bool MaskError;
                    if (MyTool.JudgIPForm(SenderTxt.Text))
                        MaskError = !MyTool.TestMaskForm(SenderTxt.Text);
                    else MaskError = true;
                    if (!MaskError)
                    {
                        this.MyError.SetError(SenderTxt, "");
                    }
                    else
                    {
                        MyError.SetError(SenderTxt, "输入的掩码格式不正确");
                        flag = false;
                    }
                    break;
                case "string":
                    if (0 == SenderTxt.Text.Length)
                    {
                        MyError.SetError(SenderTxt, "输入不可为空");
                        flag = false;
                    }
                    else
                        MyError.SetError(SenderTxt, "");
                    break;
                // MyTool.TestInputIsInt decides what counts as valid; Pack_Json later calls
                // int.Parse on the same text.
                case "int":
                    if (!MyTool.TestInputIsInt(SenderTxt.Text))
                    {
                        MyError.SetError(SenderTxt, "该值应为整形输入范围为0 -- 65,535");
                        flag = false;
                    }
                    else
                        MyError.SetError(SenderTxt, "");
                    break;
                // Any other vtype, such as "pwd", gets no format check, only the blank and minimum
                // length rules.
                default:

                    break;
            }

            //判断最小长度
            bool HasMinLen = false;
            if (ValidObject.Property("minLen") != null) HasMinLen = true;
            // The minLen check runs after the vtype check and overwrites its error message; a box
            // that fails vtype but passes minLen keeps the vtype error.
            if (HasMinLen && "" != ValidJson["minLen"].ToString())
            {
                int MinLen = int.Parse(ValidJson["minLen"].ToString());
                // For the control named "2120" in fault clearing mode the minimum is one lower.
                if (1 == MyGlobalVar.SelClearFault && "2120" == SenderTxt.Name)
                {
                    MinLen--;
                }
                // Length is counted in UTF-8 bytes, not characters: "ab" counts 2, while two
                // Chinese characters count 6.
                int TextLen = Encoding.UTF8.GetByteCount(SenderTxt.Text);
                if (TextLen < MinLen)
                {
                    MyError.SetError(SenderTxt, "输入的长度应该不小于" + MinLen);
                    flag = false;
                }
                else if (flag) MyError.SetError(SenderTxt, "");
            }
            return flag;
        }

        /// <summary>
        /// Sends only if every enabled control passes Test_UserInput; otherwise the error icons
        /// stay and nothing is sent.
        /// </summary>
        private void Next_Click(object sender, EventArgs e)
        {
            if (Test_UserInput())
            {
                // One send at a time: a second click would configure every device twice.
                Next.Enabled = false;
                // The form stays editable while sending, so every device's settings are packed
                // here at once, on the UI thread; the send thread only reads PackedJson.
                for (uint i = 0; i < configTotalNum; i++) PackedJson.Add(Pack_Json(i));
                //这里就是创建批量配置发送数据包的线程
                OpenSendThread();
                Loading.Show();
                LoadingText.Show();
                // Active starts the spinner's rotation; the text shows the count from
                // ChangeLoadingText.
                this.Loading.Active = true;
            }
        }

        /// <summary>
        /// Sets UserChoiceForm to 4, or 10 in fault clearing mode, then closes the socket, which
        /// ends the receive loop through its exception path, and closes the form.
        /// </summary>
        private void ComeBack_Click(object sender, EventArgs e)
        {
            MyGlobalVar.UserChoiceForm = 4;
            if (1 == MyGlobalVar.SelClearFault)
            {
                MyGlobalVar.UserChoiceForm = 10;
            }
            CloseThread();
            this.Close();
        }

        /// <summary>
        /// Writes {"data":[...]} with one single-property object per enabled control, in NameToType
        /// enumeration order: inputs with text as number, address or string, selects as the chosen
        /// option's key, and check boxes as booleans. Each call resets isPublicPlat to true, and
        /// only a packed "2140" or "2170" input sets it to false and stores platAddress.
        /// </summary>
        private string Pack_Json(uint DeviceIndex)
        {
            StringWriter sw = new StringWriter();
            JsonWriter writer = new JsonTextWriter(sw);
            // The public platform unless a 2140/2170 address is packed below.
            MyGlobalVar.isPublicPlat = true;
            writer.WriteStartObject();
            writer.WritePropertyName("data");
            writer.WriteStartArray();
            foreach (DictionaryEntry item in NameToType)
            {
                //遍历每一个控件 然后按照他们的Name执行打包行为
                String CurKey = (string)item.Key;
                String value = (string)item.Value;
                switch (value)
                {
                    case "input":
                        TextBox SenderTxt = (TextBox)this.Controls.Find(CurKey, true)[0];
                        var ValidJson = (JObject)InputNameToValid[SenderTxt.Name];
                        string vtype = ValidJson["vtype"].ToString();
                        // Disabled inputs, hidden or in an unchecked check_form, and empty inputs
                        // are left out of the payload entirely.
                        if (!SenderTxt.Enabled) break;
                        else if (null == SenderTxt.Text || "" == SenderTxt.Text) break;
                        writer.WriteStartObject();
                        writer.WritePropertyName(CurKey);
                        if (CurKey == "2140" || CurKey == "2170")
                        {
                            MyGlobalVar.isPublicPlat = false;
                            MyGlobalVar.platAddress = SenderTxt.Text;
                        }
                        if (vtype == "int")
                        {
                            // int.Parse throws on text that is not an integer; Test_UserInput has
                            // already run Fit_Textbox on every enabled input.
                            writer.WriteValue(int.Parse(SenderTxt.Text));
                        }
                        else if (vtype == "ip")
                        {
                            // Device k gets the start address plus k: for start a.b.c.10, device 0
                            // gets .10 and device 2 gets .12. The range check in Fit_Textbox keeps
                            // every device's address within the entered end address.
                            UInt32 result = MyTool.GetIpAddrUint(SenderTxt.Text);
                            result += DeviceIndex;
                            string NewIp = MyTool.IntToIp(result);
                            writer.WriteValue(NewIp);
                        }
                        else
                        {
                            writer.WriteValue(SenderTxt.Text);
                        }
                        writer.WriteEndObject();
                        break;
                    // Test_UserInput has made sure an enabled select has a selection, so
                    // SelectedIndex indexes a stored key, which is sent as an integer.
                    case "select":
                    case "radio_group":
                        ComboBox SenderSel = (ComboBox)this.Controls.Find(CurKey, true)[0];
                        if (SenderSel.Enabled)
                        {
                            SelectInformation SelectInfo = (SelectInformation)NameToSelectInformation[CurKey];
                            string OptionKey = SelectInfo.SelectIndexToKey[SenderSel.SelectedIndex];
                            var KeyValue = int.Parse(OptionKey);
                            writer.WriteStartObject();
                            writer.WritePropertyName(CurKey);
                            writer.WriteValue(KeyValue);
                            writer.WriteEndObject();
                        }
                        break;

                    // A check_form's own box is stored as "check_form", not "check", so its state
                    // is never sent; it only enables or disables its group.
                    case "check":
                        CheckBox SenderCheck = (CheckBox)this.Controls.Find(CurKey, true)[0];
                        if (SenderCheck.Enabled)
                        {
                            writer.WriteStartObject();
                            writer.WritePropertyName(CurKey);
                            writer.WriteValue(SenderCheck.Checked);
                            writer.WriteEndObject();
                        }
                        break;
                }
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
            writer.Flush();
            // GetStringBuilder returns the text written to the StringWriter, flushed just above.
            var json = sw.GetStringBuilder().ToString();
            return json;
        }

        /// <summary>
        /// Keeps the entries of CurArray, in its order, whose index also occurs in NextArray, each
        /// merged with its partner by ComPareControl.
        /// </summary>
        private List<ControlClass> Get_ConfigJson(JArray CurArray, JArray NextArray)
        {
            List<ControlClass> resultArray = new List<ControlClass>();
            for (int i = 0; i < CurArray.Count; i++)
            {
                for (int j = 0; j < NextArray.Count; j++)
                {
                    if (CurArray[i]["index"].ToString() == NextArray[j]["index"].ToString())
                    {
                        var R_Json = ComPareControl((JObject)CurArray[i], (JObject)NextArray[j]);
                        resultArray.Add(R_Json);
                    }
                }
            }

            return resultArray;
        }
        /// <summary>
        /// Json.NET serializes the ControlList with its members as property names, so the text has
        /// the "tpl" shape that GetJArray and Get_BatchConfigWin read.
        /// </summary>
        private string ChangeToJson(ControlList CurControl)
        {
            return JsonConvert.SerializeObject(CurControl);
        }

        /// <summary>
        /// Returns the "tpl" array of a JSON object, null when the object lacks "tpl", and null
        /// when the text is not a JSON object or "tpl" is not an array, since the casts throw and
        /// the catch returns null.
        /// </summary>
        private JArray GetJArray(string str)
        {
            try
            {
                JObject o = (JObject)JsonConvert.DeserializeObject(str);
                JArray jsonTpl = (JArray)o["tpl"];
                return jsonTpl;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Merges two template entries with the same index. Type, index and label come from
        /// CurJson; forms keep the children found in both; selects keep the options whose key is in
        /// both, each with its children merged; inputs keep CurJson's rules; check groups keep
        /// shared members with index and label only. Other types keep only type, index and label.
        /// </summary>
        private ControlClass ComPareControl(JObject CurJson, JObject NextJson)
        {
            // Callers check for null, so entries whose index differs are dropped.
            if (CurJson["index"].ToString() != NextJson["index"].ToString())
                return null;
            string Type = CurJson["type"].ToString();
            string Index = CurJson["index"].ToString();
            string Label = CurJson["label"].ToString();
            ControlClass res_JSON = new ControlClass
            {
                type = Type,
                index = Index,
                label = Label
            };

            switch (Type)
            {
                case "form":
                case "check_form":
                    var CurChild = (JArray)CurJson["child"];
                    var NextChild = (JArray)NextJson["child"];
                    int LenCur = CurChild.Count;
                    int LenNext = NextChild.Count;
                    List<ControlClass> childList = new List<ControlClass>();
                    for (int i = 0; i < LenCur; i++)
                    {
                        for (int j = 0; j < LenNext; j++)
                            if (CurChild[i]["index"].ToString() == NextChild[j]["index"].ToString())
                            {
                                ControlClass ControlsJson = ComPareControl((JObject)CurChild[i], (JObject)NextChild[j]);
                                if (null != ControlsJson) childList.Add(ControlsJson);
                            }
                    }
                    res_JSON.child = childList;
                    MyTool.WriteLogInfo("info", LOGFILENAME, "ComPareControl()", res_JSON.index + "该页面合并完成");
                    break;
                case "select":
                case "radio_group":
                    var CurOption = (JArray)CurJson["options"];
                    var NextOption = (JArray)NextJson["options"];
                    int LenOCur = CurOption.Count;
                    int LenONext = NextOption.Count;
                    List<LabelClass> labelList = new List<LabelClass>();
                    for (int i = 0; i < LenOCur; i++)
                    {
                        for (int j = 0; j < LenONext; j++)
                            if (CurOption[i]["key"].ToString() == NextOption[j]["key"].ToString())
                            {
                                string label = CurOption[i]["label"].ToString();
                                string key = CurOption[i]["key"].ToString();
                                LabelClass lab = new LabelClass
                                {
                                    label = label,
                                    key = key
                                };
                                //如果说这个option里面有孩子的话 则需要进行遍历
                                string OptionJson = CurOption[i].ToString();
                                bool HasChild = false;
                                JObject OptionObject = JObject.Parse(OptionJson);
                                if (OptionObject.Property("child") != null) HasChild = true;
                                // An option without children, or with an empty "child", is kept as
                                // its label and key only.
                                if (!HasChild || CurOption[i]["child"].ToString() == "")
                                {
                                    labelList.Add(lab);
                                    continue;
                                }
                                var CurCheckChild = (JArray)CurOption[i]["child"];
                                var NextCheckChild = (JArray)NextOption[j]["child"];
                                int lenChildCur = CurCheckChild.Count;
                                int lenChildNext = NextCheckChild.Count;
                                List<ControlClass> childList2 = new List<ControlClass>();
                                for (int m = 0; m < lenChildCur; m++)
                                {
                                    for (int k = 0; k < lenChildNext; k++)
                                        if (CurCheckChild[m]["index"].ToString() == NextCheckChild[k]["index"].ToString())
                                        {
                                            ControlClass CurJson2 = ComPareControl((JObject)CurCheckChild[m], (JObject)NextCheckChild[k]);
                                            if (null != CurJson2) childList2.Add(CurJson2);
                                        }
                                }
                                lab.child = childList2;
                                labelList.Add(lab);
                            }
                    }
                    res_JSON.options = labelList;
                    MyTool.WriteLogInfo("info", LOGFILENAME, "ComPareControl()", res_JSON.index + "该select的option选项合并完成");
                    break;
                case "input":
                    var Valid = (JObject)CurJson["valid"];
                    string vtype = Valid["vtype"].ToString();
                    ValidClass Val_json = new ValidClass
                    {
                        vtype = vtype
                    };
                    string ValidJsonStr = Valid.ToString();
                    bool HasKey = false;
                    JObject ValidObject = JObject.Parse(ValidJsonStr);
                    if (ValidObject.Property("maxLen") != null) HasKey = true;
                    // Only rules present and non-empty are copied, as strings, so Creat_Control
                    // and Fit_Textbox see the same missing or empty checks as in a template file.
                    if (HasKey && "" != Valid["maxLen"].ToString()) Val_json.maxLen = Valid["maxLen"].ToString();
                    HasKey = false;
                    if (ValidObject.Property("minLen") != null) HasKey = true;
                    if (HasKey && "" != Valid["minLen"].ToString()) Val_json.minLen = Valid["minLen"].ToString();
                    HasKey = false;
                    if (ValidObject.Property("allowBank") != null) HasKey = true;
                    if (HasKey && "" != Valid["allowBank"].ToString()) Val_json.allowBank = Valid["allowBank"].ToString();
                    HasKey = false;
                    res_JSON.valid = Val_json;
                    MyTool.WriteLogInfo("info", LOGFILENAME, "ComPareControl()", res_JSON.index + "该input控件合并完成");
                    break;
                case "check_group":
                    var CurCheckGroup = (JArray)CurJson["child"];
                    var NextCheckGroup = (JArray)NextJson["child"];
                    int lenCur = CurCheckGroup.Count;
                    int lenNext = NextCheckGroup.Count;
                    List<ControlClass> childList3 = new List<ControlClass>();
                    for (int i = 0; i < lenCur; i++)
                    {
                        for (int j = 0; j < lenNext; j++)
                            if (CurCheckGroup[i]["index"].ToString() == NextCheckGroup[j]["index"].ToString())
                            {
                                // Members carry no type; Creat_CheckGroup reads only index and
                                // label from them.
                                string label = CurCheckGroup[i]["label"].ToString();
                                string index = CurCheckGroup[i]["index"].ToString();
                                ControlClass ControlsJson = new ControlClass
                                {
                                    index = index,
                                    label = label
                                };
                                childList3.Add(ControlsJson);
                            }
                    }
                    res_JSON.child = childList3;
                    MyTool.WriteLogInfo("info", LOGFILENAME, "ComPareControl()", res_JSON.index + "该checkgroup控件合并完成");
                    break;
            }
            return res_JSON;
        }

        #region 读写并发

        /// <summary>
        /// A background thread does not keep the process alive once the forms are gone.
        /// </summary>
        private void OpenSendThread()
        {
            try
            {
                Thread MyThread = new Thread(new ThreadStart(this.OpenSendPacket));
                MyThread.IsBackground = true;
                MyThread.Start();
                MyTool.WriteLogInfo("info", LOGFILENAME, "OpenSendThread()", "线程开启成功");
            }
            catch (Exception err)
            {
                MessageBox.Show(err.ToString());
                MyTool.WriteLogInfo("info", LOGFILENAME, "OpenSendThread()", "线程开启失败" + err.ToString());
                MyGlobalVar.UserChoiceForm = 4;
                this.Close();
            }
        }
        /// <summary>
        /// Sends the i-th packed payload to the i-th device enumerated, so the third serial number
        /// gets PackedJson[2] with start address plus 2. Each payload is also saved to a file named
        /// after the serial number; devices are sent to 77 milliseconds apart, and after the last
        /// one the thread waits 2 seconds, in which reports are still counted, before closing the
        /// form.
        /// </summary>
        private void OpenSendPacket()
        {
            int DeviceIndex = 0;
            foreach (DictionaryEntry item in MyGlobalVar.SelectSerialNumList)
            {
                string OriginalString = PackedJson[DeviceIndex++];
                string SerialNumber = (String)item.Key;
                Byte[] OriginalData_Utf8 = System.Text.Encoding.UTF8.GetBytes(OriginalString);
                // The saved copy is encoded in the system default code page, the network payload
                // in UTF-8; for ASCII text the bytes are the same.
                Byte[] OriginalData = System.Text.Encoding.Default.GetBytes(OriginalString);
                string filename = MyGlobalVar.DIRPATH + SerialNumber + "jsondata" + ".txt";
                MyTool.WriteFile(filename, OriginalData);
                // The UTF-8 bytes are wrapped by MyTool.Get_SendConfigData for the given serial
                // number before MyTool.SendData sends them.
                Byte[] SendData = MyTool.Get_SendConfigData(SerialNumber, OriginalData_Utf8);
                MyTool.SendData(SendData);
                System.Threading.Thread.Sleep(77);
            }
            System.Threading.Thread.Sleep(2000);

            // Runs on the send thread, so closing the form has to be marshalled back to the UI
            // thread with BeginInvoke. A form already closed by its back button during the pause
            // has no handle left, and nothing is left to close.
            try
            {
                this.BeginInvoke(new Action<string>(CloseTheForm), "");
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// UserChoiceForm 8 records that sending finished; the socket is closed before the form so
        /// the receive thread ends too.
        /// </summary>
        private void CloseTheForm(System.Object o)
        {
            MyGlobalVar.UserChoiceForm = 8;
            CloseThread();
            this.Close();
        }

        /// <summary>
        /// Starts RecvPacket on a background thread; a failure to start shows the error and closes
        /// the form with UserChoiceForm 4.
        /// </summary>
        private void MyOpenThread()
        {
            try
            {
                Thread MyThread = new Thread(new ThreadStart(this.RecvPacket));
                MyThread.IsBackground = true;
                MyThread.Start();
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

        private void RecvPacket()
        {
            try
            {
                IPAddress BindIPAddress = IPAddress.Parse(MyGlobalVar.LocalIp);
                IPAddress MultiIPAddress = IPAddress.Parse("224.0.0.231");
                EndPoint LocalEP = new IPEndPoint(BindIPAddress, 22002);
                RecvSocket.Bind(LocalEP);
                MulticastOption MyMultiCast = new MulticastOption(MultiIPAddress, BindIPAddress);
                RecvSocket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, MyMultiCast);
                // One receive buffer is reused; each packet is copied out before the next receive
                // overwrites it.
                byte[] AllData = new byte[7168];
                while (true)
                {
                    try
                    {
                        // ReceiveFrom overwrites LocalEP with the sender's endpoint; nothing reads
                        // it afterwards.
                        int ReceivedLength = RecvSocket.ReceiveFrom(AllData, ref LocalEP);
                        byte[] Packet = new byte[ReceivedLength];
                        Buffer.BlockCopy(AllData, 0, Packet, 0, ReceivedLength);
                        DealData(Packet);
                    }
                    catch (Exception)
                    {
                        // Any receive error ends the loop, including the one raised when
                        // CloseThread closes the socket during a blocking receive.
                        RecvSocket.Close();
                        MyTool.WriteLogInfo("warn", LOGFILENAME, "RecvPacket()", "收包线程关闭，一般情况下是由于离开本页面产生");
                        break;
                    }
                }
            }
            catch (Exception)
            {
                // Reached when parsing the local address, binding or joining the group fails; no
                // receive loop runs then.
                MyTool.WriteLogInfo("error", LOGFILENAME, "RecvPacket()", "网络有问题已经在结果界面的重试上做了处理");
            }
        }

        /// <summary>
        /// The 16-byte header holds a two-byte head at offset 0, type at 2, plain length at 4 and
        /// payload length at 6, each reversed by MyTool.ReverseBytes before BitConverter reads it.
        /// The payload after the header is decrypted, trimmed to the plain length and checked by
        /// CRC; only type 6 is handled.
        /// </summary>
        private void DealData(byte[] Data)
        {
            if (null == Data || Data.Length < 16)
                return;
            var HeadBytes = new byte[2];
            Buffer.BlockCopy(Data, 0, HeadBytes, 0, 2);
            Byte[] HeadBytes2 = MyTool.ReverseBytes(HeadBytes);
            ushort Head = BitConverter.ToUInt16(HeadBytes2, 0);
            if (MyTool.PACKET_HEAD == Head)
            {
                Byte[] MyHeader = new byte[16];
                Buffer.BlockCopy(Data, 0, MyHeader, 0, 16);
                Byte[] PayloadLength = new byte[2];
                Buffer.BlockCopy(MyHeader, 6, PayloadLength, 0, 2);
                Byte[] PayloadLength2 = MyTool.ReverseBytes(PayloadLength);
                ushort MyPayloadLength = BitConverter.ToUInt16(PayloadLength2, 0);
                // A 48-byte datagram leaves 32 bytes after the header: a payload length of 32 is
                // accepted, 40 drops the packet.
                if (MyPayloadLength > Data.Length - 16)
                    return;
                Byte[] MyPayload = new byte[MyPayloadLength];
                Buffer.BlockCopy(Data, 16, MyPayload, 0, MyPayloadLength);
                Byte[] MyDecryptedData = MyTool.AESDecrypt(MyPayload, MyGlobalVar.MyKey, MyGlobalVar.MyIv);
                Byte[] MyDataLength = new byte[2];
                Buffer.BlockCopy(MyHeader, 4, MyDataLength, 0, 2);
                Byte[] MyDataLength2 = MyTool.ReverseBytes(MyDataLength);
                ushort MyRealDataLength = BitConverter.ToUInt16(MyDataLength2, 0);
                // The plain length trims the decrypted bytes, so it may not exceed them.
                if (null == MyDecryptedData || MyRealDataLength > MyDecryptedData.Length)
                    return;
                Byte[] MyPlainData = new byte[MyRealDataLength];
                Buffer.BlockCopy(MyDecryptedData, 0, MyPlainData, 0, MyRealDataLength);
                if (MyTool.MyCheckCrc(MyHeader, MyPlainData))
                {
                    Byte[] Type = new byte[2];
                    Buffer.BlockCopy(Data, 2, Type, 0, 2);
                    Byte[] Type2 = MyTool.ReverseBytes(Type);
                    ushort MyType = BitConverter.ToUInt16(Type2, 0);
                    if (0x0006 == MyType) DealData_6(MyPlainData);
                }
            }

            MyTool.WriteLogInfo("info", LOGFILENAME, "DealData()", "接收的数据处理结束");
        }

        private void DealData_6(byte[] Data)
        {
            // The plain data is read as a serial number in the default encoding; each selected
            // serial number is counted once, however often it reports.
            string SerialName = Encoding.Default.GetString(Data);
            if (MyGlobalVar.SelectSerialNumList.Contains(SerialName) && !MyGlobalVar.ConfigSuccessList.Contains(SerialName))
            {
                MyGlobalVar.ConfigSuccessList.Add(SerialName, 1);
                configedNum++;
                // This runs on the receive thread, so the label update is marshalled to the UI
                // thread.
                this.BeginInvoke(new Action<string>(ChangeLoadingText), "");
            }
            MyTool.WriteLogInfo("info", LOGFILENAME, "DealData_6", "已经接收到设备上报的序列号");
        }
        /// <summary>
        /// 更新配置的序列号数量
        /// </summary>
        private void ChangeLoadingText(System.Object o)
        {
            // Runs on the UI thread through BeginInvoke and shows reported devices out of selected
            // devices.
            LoadingText.Text = "正在保存配置(" + configedNum + "/" + configTotalNum + ") ...";
        }

        /// <summary>
        /// Closing the socket unblocks ReceiveFrom with an exception, which ends RecvPacket's loop.
        /// </summary>
        private void CloseThread()
        {
            RecvSocket.Close();

        }
        #endregion
    }
}
