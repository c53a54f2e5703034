/*
 * Hosts the meter window: the static Model string picks the meter object, FormManager builds one
 * screen per model and mode inside panel1, and the toolbar opens and closes the meter's port.
 * While the port is open, readings from the meter's UpdateData event are posted to the UI thread
 * through DispathDataEvent; FormManager.Change then picks the screen for the meter's reported
 * model and the reading's mode, and that screen gets the data. Options are read from options.xml
 * before the controls are built and written back in OnClosed. The Connect button follows whether a
 * matching USB serial port is present, checked again on each arrival and removal event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using XP.Win;
using Work;
using XP;
using XP.Misc;

using System.Xml;
using System.Reflection;

namespace UT71X
{
    public partial class FormMain : Form
    {
        public const string UT714_Str = "UT714";
        public const string UT715_Str = "UT715";
        public const string UT725_Str = "UT725";

        /// <summary>
        /// Read once in initObject to choose the meter class and in initSelf for the title, so
        /// changing it after the form is built does not swap the meter.
        /// </summary>
        public static string Model = UT714_Str;

        /// <summary>
        /// Readonly and initialized to false, so Dmm_ArrivalEvent does not open the port by itself.
        /// </summary>
        private readonly bool AutoConnect = false;

        /// <summary>
        /// Created in initObject after dmm, because every screen it builds is bound to that meter.
        /// </summary>
        private FormManager formManager;

        // Invoke
        public event EventHandler DispathDataEvent;

        // BeginInvoke
        public delegate void testDelegate(string s, out int rst);
        /// <summary>
        /// Runs tdd on a thread-pool thread through the delegate's BeginInvoke, then blocks on the
        /// wait handle until it ends; EndInvoke copies the out value into rst before the handle is
        /// closed.
        /// </summary>
        private void test()
        {
            AsyncCallback cb = new AsyncCallback(tddCallback);
            string s = "test";
            int rst;

            testDelegate dl = new testDelegate(tdd);
            IAsyncResult ar = dl.BeginInvoke(s, out rst, cb, null);
            ar.AsyncWaitHandle.WaitOne();
            dl.EndInvoke(out rst, ar);
            ar.AsyncWaitHandle.Close();
        }

        /// <summary>
        /// Passed as the completion callback; the result is collected by EndInvoke in test.
        /// </summary>
        private void tddCallback(IAsyncResult ar)
        {
        }

        /// <summary>
        /// rst gains one per pass and ends at 1000; each pass sleeps about 1 ms, so a call lasts at
        /// least about a second.
        /// </summary>
        private void tdd(string s, out int rst)
        {
            rst = 0;
            for (int i = 0; i < 1000; i++)
            {
                string msg = string.Format("tdd:{0} {1}", s, i + 1);
                System.Threading.Thread.Sleep(1); // slow

                rst += 1;
            }
        }

        /// <summary>
        /// Null until initObject, and stays null if Model matches none of the three strings.
        /// </summary>
        private Dmm dmm = null;


        /// <summary>
        /// initObject must run before initEvent and initSelf, which both use dmm; options are read
        /// first so Dmm.Options.Language already holds the saved choice when the language is set.
        /// </summary>
        public FormMain()
        {
            // Must before InitializeComponent
            RestoreOptions();
            MultiLanguage.SetDefaultLanguage(Dmm.Options.Language);

            InitializeComponent();

            initObject();
            initControl();
            initEvent();
            initSelf();
        }

        /// <summary>
        /// Options are saved on every close, including changes made in the options dialog, and read
        /// back by the next start.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            SaveOptions();
            base.OnClosed(e);
        }

        private void initObject()
        {
            // Object
            if (Model == UT714_Str)
            {
                dmm = new UT714();
            }
            else if (Model == UT715_Str)
            {
                dmm = new UT715();
            }
            else if (Model == UT725_Str)
            {
                dmm = new UT725();
            }

            // Makes this form a valid MdiParent for the screens FormManager creates.
            IsMdiContainer = true;
            // The screens are shown in panel1, never in the MDI client; Mono stacks the client's window
            // above panel1, so it is hidden.
            foreach (Control control in Controls)
                if (control is MdiClient) control.Visible = false;

            // Every screen is created here, all sharing this one dmm.
            formManager = new FormManager(this, panel1, dmm);
        }
        /// <summary>
        /// Connect is enabled only when a serial port with the meter's ID pair is present. The same
        /// check is repeated in both device event handlers.
        /// </summary>
        private void initControl()
        {
            // Control
            btnConnect.Enabled = USBMonitor.Enumerate(new Guid[] { USBMonitor.GuidSerialPort }, Dmm.USB_VID, Dmm.USB_PID).Count > 0;
            // Disconnect stays off until Dmm_Opened enables it.
            btnDisconnect.Enabled = false;
        }
        private void initSelf()
        {
            // Self
            Version version = new Version(Application.ProductVersion);
            Text = string.Format("{0} v{1}", Model, string.Format("{0}.{1:D2}", version.Major, version.Minor));

            Icon = Properties.Resources.app;

            // Double buffering with painting in WM_PAINT, plus a repaint on every resize, reduces
            // flicker while the window is resized.
            DoubleBuffered = true;
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);

            // Runs after initEvent, so the arrival and removal handlers are already attached when
            // Scout is called.
            dmm.ExPort.Monitor.Scout();
        }
        private void initEvent()
        {
            // Event
            DispathDataEvent += new EventHandler(FormMain_DispathDataEvent);

            // Opened and Closed switch the toolbar buttons and add or remove the UpdateData
            // handler.
            dmm.Opened += new EventHandler(Dmm_Opened);
            dmm.Closed += new EventHandler(Dmm_Closed);
            dmm.ArrivalEvent += new EventHandler(Dmm_ArrivalEvent);
            dmm.RemoveEvent += new EventHandler(Dmm_RemoveEvent);

            // Answered with a device list dialog in Dmm_ChooseDeviceEvent.
            dmm.ChooseDeviceEvent += new Dmm.ChooseItemEventHandler(Dmm_ChooseDeviceEvent);
        }
        private void RestoreOptions()
        {
            // Before the first save there is no file, and every option keeps its default.
            if (!System.IO.File.Exists("options.xml"))
                return;
            // A null XmlResolver stops the reader from fetching any external DTD or entity.
            XmlTextReader reader = new XmlTextReader("options.xml");
            reader.XmlResolver = null;
            Type t = Dmm.Options.GetType();

            try
            {
                // An element whose name matches no public property of Options is skipped.
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.Element)
                    {
                        string name = reader.Name;
                        PropertyInfo property = t.GetProperty(name);
                        if (property != null)
                        {
                            // ReadElementString consumes the element with its text; the text is
                            // converted by the property's type, e.g. "True" becomes true for a
                            // bool and "200" becomes 200 for an int, and any other type gets the
                            // string as is.
                            string value = reader.ReadElementString().Trim();
                            if (property.PropertyType == typeof(bool))
                                property.SetValue(Dmm.Options, Convert.ToBoolean(value), null);
                            else if (property.PropertyType == typeof(int))
                                property.SetValue(Dmm.Options, Convert.ToInt32(value), null);
                            else if (property.PropertyType == typeof(double))
                                property.SetValue(Dmm.Options, Convert.ToDouble(value), null);
                            else
                                property.SetValue(Dmm.Options, value, null);
                        }
                    }
                }
            }
            finally
            {
                // The file is closed even when a conversion throws; the exception still reaches
                // the constructor.
                reader.Close();
            }
        }
        private void SaveOptions()
        {
            // Overwrites options.xml in the current working directory, the same relative path
            // RestoreOptions reads.
            XmlTextWriter writer = new XmlTextWriter("options.xml", null);
            writer.Formatting = Formatting.Indented;
            writer.WriteStartDocument(false);
            writer.WriteStartElement("Options");

            Type t = Dmm.Options.GetType();
            foreach (PropertyInfo property in t.GetProperties())
            {
                // The ToString text is what RestoreOptions converts back, so a bool is stored as
                // "True" or "False".
                writer.WriteElementString(property.Name, property.GetValue(Dmm.Options, null).ToString());
            }

            writer.WriteEndElement();
            writer.Flush();
            writer.Close();
        }
        private void FormMain_SizeChanged(object sender, EventArgs e)
        {
            ResizeMdiForm();
        }
        /// <summary>
        /// Passing through Normal makes the Maximized state apply again, so the screen fills panel1
        /// at its new size.
        /// </summary>
        private void ResizeMdiForm()
        {
            // One child Max
            foreach (var control in panel1.Controls)
            {
                // Only hosted forms are resized; other controls in panel1 are left alone.
                if (control is Form)
                {
                    Form form = (Form)control;
                    form.WindowState = FormWindowState.Normal;
                    form.WindowState = FormWindowState.Maximized;
                }
            }
        }
        private void btnConnect_Click(object sender, EventArgs e)
        {
            dmm.Open();
        }
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            // Closing runs FormMain_FormClosing, which closes the port first.
            Close();
        }
        private void btnDisconnect_Click(object sender, EventArgs e)
        {
            dmm.Close();
        }
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu item reuses the toolbar exit path.
            toolStripButton1_Click(sender, e);
        }
        private void btnOptions_Click(object sender, EventArgs e)
        {
            // Maps the current language to a combo index: "en-US" gives 1, "zh-CN" gives 2 and
            // anything else gives 0; the switch below reverses this.
            int index = 0;

            DialogOptions dlg = new DialogOptions();
            dlg.Text = MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Options");

            if (MultiLanguage.DefaultLanguage == "en-US")
                index = 1;
            else if (MultiLanguage.DefaultLanguage == "zh-CN")
                index = 2;
            else
                index = 0;


            dlg.cbbLanguage.SelectedIndex = index;

            dlg.udSampleRate.Value = Dmm.Options.SampleRate;
            dlg.cbInfinite.Checked = Dmm.Options.Infinite;

            dlg.udSamplePoints.Value = Dmm.Options.SamplePoints;
            dlg.cbInfinite.Checked = Dmm.Options.Infinite;

            dlg.cbSkip.Checked = Dmm.Options.SkipRepeat;


            // Options are written back only on OK; Cancel leaves them untouched.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                index = dlg.cbbLanguage.SelectedIndex;
                string languageID = "Default";
                // An index outside 0 to 2 keeps "Default".
                switch (index)
                {
                    case 0:
                        languageID = "Default";
                        break;
                    case 1:
                        languageID = "en-US";
                        break;
                    case 2:
                        languageID = "zh-CN";
                        break;
                }

                string oldLanguage = Dmm.Options.Language;
                Dmm.Options.Language = languageID;
                Dmm.Options.SampleRate = (int)dlg.udSampleRate.Value;
                Dmm.Options.SamplePoints = (int)dlg.udSamplePoints.Value;
                Dmm.Options.Infinite = dlg.cbInfinite.Checked;
                Dmm.Options.SkipRepeat = dlg.cbSkip.Checked;

                // Restart timer
                if (formManager.ActiveForm != null)
                {
                    // The active screen rebuilds its header and restarts its timer with the new
                    // rate at once; with no active screen there is nothing to restart.
                    formManager.ActiveForm.Instance.RefreshGridHeader();
                    formManager.ActiveForm.Instance.ControlSampleTimer(true, Dmm.Options.SampleRate);
                }

                // Only the stored option changes; SetDefaultLanguage runs in the constructor
                // alone, so the new language shows after the next start, once SaveOptions has
                // written it.
                if (oldLanguage != languageID)
                    MessageBox.Show(MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Msg1"));
            }
        }
        private void btnTest_Click(object sender, EventArgs e)
        {
        }
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Close dmm port to avoid Port_DataReceived as Ui not Close
            dmm.Close();

            // For 500 ms messages keep being pumped, so events queued before the port closed are
            // handled while the form still exists.
            DateTime dt = DateTime.Now;
            while (DateTime.Now.Subtract(dt).TotalMilliseconds < 500)
                Application.DoEvents();
        }

        private void Dmm_Closed(object sender, EventArgs e)
        {
            // Paired with the += in Dmm_Opened, so readings reach the screens only while the port
            // is open.
            dmm.UpdateData -= Dmm_UpdateData;

            btnConnect.Enabled = true;
            btnDisconnect.Enabled = false;
        }
        private void Dmm_Opened(object sender, EventArgs e)
        {
            dmm.UpdateData += Dmm_UpdateData;

            btnConnect.Enabled = false;
            btnDisconnect.Enabled = true;
        }
        private void Dmm_RemoveEvent(object sender, EventArgs e)
        {
            // Arguments of another type skip the port check but still refresh the Connect button.
            DeviceInfoEventArgs args = e as DeviceInfoEventArgs;
            if (args != null)
            {
                // Only removing the port in use closes the meter; other devices leave it open.
                if (dmm.State != XP.Device._State.Closed && args.Info.Name == dmm.ExPort.Port.PortName)
                {
                    // Port USB can remove direct!
                    dmm.Close();
                }
            }

            // Connect is re-checked only while closed; while open it stays disabled.
            if (dmm.State == XP.Device._State.Closed)
                btnConnect.Enabled = USBMonitor.Enumerate(new Guid[] { USBMonitor.GuidSerialPort }, Dmm.USB_VID, Dmm.USB_PID).Count > 0;
        }
        private void Dmm_ArrivalEvent(object sender, EventArgs e)
        {
            DeviceInfoEventArgs args = e as DeviceInfoEventArgs;
            if (args != null)
            {
                if (AutoConnect)
                {
                    if (dmm.State == XP.Device._State.Closed)
                    {
                        dmm.Open();
                    }
                }
            }

            if (dmm.State == XP.Device._State.Closed)
                btnConnect.Enabled = USBMonitor.Enumerate(new Guid[] { USBMonitor.GuidSerialPort }, Dmm.USB_VID, Dmm.USB_PID).Count > 0;
        }
        /// <summary>
        /// index stays -1 on Cancel; on OK it is the combo position, which equals the array
        /// position because items are added in order, e.g. the third port gives 2.
        /// </summary>
        private void Dmm_ChooseDeviceEvent(Array items, ref int index)
        {
            FormChooseDevice dlg = new FormChooseDevice();
            for (int i = 0; i < items.Length; i++)
            {
                DeviceInfo info = items.GetValue(i) as DeviceInfo;
                dlg.cbbDevices.Items.Add(info.Name);
            }

            dlg.cbbDevices.SelectedIndex = 0;
            index = -1;

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                index = dlg.cbbDevices.SelectedIndex;
            }
        }
        private void Dmm_UpdateData(object sender, EventArgs e)
        {
            // Invoke
            if (InvokeRequired)
            {
                // Posted rather than sent, so the meter's thread does not wait for the UI.
                BeginInvoke(DispathDataEvent, sender, e);
            }
        }


        // InvokeRequired = false
        private void FormMain_DispathDataEvent(object sender, EventArgs e)
        {
            // Events that carry no DmmDataEventArgs are ignored.
            DmmDataEventArgs args = e as DmmDataEventArgs;
            if (args == null)
                return;

            // Change returns true only when it switched screens, and the new screen is then
            // maximized into the panel.
            if (formManager.Change(dmm.Info.Model, args.Data.Mode))
                ResizeMdiForm();

            // ActiveForm stays null until Change has found a matching screen once.
            FormSub instance = formManager.ActiveForm?.Instance;
            if (instance == null)
                return;

            instance.UpdateData(args.Data, args.Display);
        }
    }

    /// <summary>
    /// Keeps one screen for each model and mode pair and shows exactly one at a time inside the
    /// main window's panel.
    /// </summary>
    class FormManager
    {
        /// <summary>
        /// Static and shared by every FormManager; the constructor fills in each Instance.
        /// </summary>
        public static List<FormInfo> Forms { get; } = new List<FormInfo>()
        {
            new FormInfo("UT714", "Measure", null),
            new FormInfo("UT714", "Source",  null),
            new FormInfo("UT715", "Measure", null),
            new FormInfo("UT715", "Source",  null),
            new FormInfo("UT725", "Measure", null),
            new FormInfo("UT725", "Source",  null)
        };

        /// <summary>
        /// Returns the first entry matching both strings exactly, or null.
        /// </summary>
        FormInfo findByModelAndModeReturnForm(string model, string mode)
        {
            foreach (var form in Forms)
            {
                if (form.Model == model && form.Mode == mode)
                    return form;
            }

            return null;
        }

        private Panel Parent { get; set; }
        public FormInfo ActiveForm { get; set; } = null;

        /// <summary>
        /// Each entry gets its own screen; an unknown model or mode leaves Instance null and the
        /// entry is skipped.
        /// </summary>
        public FormManager(Form owner, Panel parent, Dmm dmm)
        {
            Parent = parent;

            foreach(var form in Forms)
            {
                FormSub instance = null;

                if (form.Mode == "Measure")
                {
                    if (form.Model == "UT714")
                        instance = new FormMeasure714(dmm);
                    else if (form.Model == "UT715")
                        instance = new FormMeasure715(dmm);
                    else if (form.Model == "UT725")
                        instance = new FormMeasure725(dmm);
                }
                else if (form.Mode == "Source")
                {
                    if (form.Model == "UT714")
                        instance = new FormSource714(dmm);
                    else if (form.Model == "UT715")
                        instance = new FormSource715(dmm);
                    else if (form.Model == "UT725")
                        instance = new FormSource725(dmm);
                }

                if (instance == null)
                    continue;

                // Borderless and maximized so the screen fills the panel like an embedded view.
                instance.Text = string.Format("{0}", form.Model);
                instance.WindowState = FormWindowState.Maximized;
                instance.FormBorderStyle = FormBorderStyle.None;
                // MdiParent is set here; Change later places the screen in the panel through
                // Parent.
                instance.MdiParent = owner;

                form.Instance = instance;
            }
        }

        public bool Change(string dmmModel, string mode)
        {
            // Before the meter has reported a model and mode there is nothing to switch to.
            if (dmmModel == string.Empty || mode == string.Empty)
                return false;

            FormInfo info = findByModelAndModeReturnForm(dmmModel, mode);
            if (info == null)
                return false;

            // Returns false for the screen already shown, so the caller does not resize on every
            // reading.
            if (info != ActiveForm)
            {
                // Every screen is hidden and detached first, so only the chosen one sits in the
                // panel.
                foreach (var form in Forms)
                {
                    if (form.Instance == null)
                        continue;

                    form.Instance.Hide();
                    form.Instance.Parent = null; // Remove from Panel
                }

                ActiveForm = info;

                ActiveForm.Instance.Parent = Parent;
                ActiveForm.Instance.Show();

                return true;
            }

            return false;
        }

        /// <summary>
        /// A lookup entry; Model and Mode are the keys Change compares exactly.
        /// </summary>
        public class FormInfo
        {
            public FormInfo(string model, string mode, FormSub instance)
            {
                Model = model;
                Mode = mode;
                Instance = instance;
            }

            public string Model { get; set; }
            public string Mode { get; set; }
            public FormSub Instance { get; set; }
        }
    }
}
