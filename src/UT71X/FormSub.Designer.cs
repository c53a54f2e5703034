using System.Windows.Forms;
namespace UT71X
{
    partial class FormSub
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        public System.ComponentModel.IContainer components = null;
        protected Panel plLeft;
        private Panel plTable;
        public DataGridView Grid1;
        public ToolStrip toolStrip2;
        public Label lcdTop1Left;
        public Label lcdMain;
        public Label lcdSub;
        public Label lcdBottom1Left;
        public Label lcdBottom2Left;
        public Label lcdTop2;
        public Label lcdUnitMain;
        public Label lcdUnitSub;
        public Label lcdTop1Right;
        public Label lcdBottom2Right;
        public Label lcdBottom1Right;
        private Splitter splitter2;
        private ToolStripButton btnDeleteRecord;
        private ToolStripButton btnExportRecord;
        public Panel plRight;
        public Panel plCmdBtn;
        private Panel plLCD;
        private TableLayoutPanel tableLayoutPanel1;
        private Splitter splitter1;
        private ToolStripLabel toolStripLabel3;
        private ToolStripSeparator toolStripSeparator3;
        public ToolStripButton btnMeasureMill;
        public ToolStripButton btnMeasureVolt;
        public ToolStripButton btnMeasuremA;
        public ToolStripButton btnMeasureFreq;
        public ToolStripButton btnMeasureRes;
        public ToolStripButton btnMeasureTC;
        public ToolStripButton btnMeasureRTD;
        public ToolStripButton btnMeasureSwitch;
        public ToolStripButton btnMeasurePulse;
        public ToolStripButton btnMeasureLoop;
        public ToolStripButton btnMeasureCont;
        public ToolStrip toolStripCmdMeasure;

        public Panel plChart;
        public XP.CChart.CChart CChart1;
        public ToolStrip toolStrip1;
        private ToolStripButton btnSaveImage;
        public ToolStrip toolStripCmdSource;
        private ToolStripLabel toolStripLabel1;
        private ToolStripSeparator toolStripSeparator1;
        public ToolStripButton btnSourceMill;
        public ToolStripButton btnSourceVolt;
        public ToolStripButton btnSourcemA;
        public ToolStripButton btnSourceFreq;
        public ToolStripButton btnSourceRes;
        public ToolStripButton btnSourceTC;
        public ToolStripButton btnSourceRTD;
        public ToolStripButton btnSourceSwitch;
        public ToolStripButton btnSourcePulse;
        public ToolStripButton btnSourceSIM;
        public ToolStripDropDownButton btnSourcePercent;
        private ToolStripMenuItem itemSourcePercent100;
        private ToolStripMenuItem itemSourcePercentUp;
        private ToolStripMenuItem itemSourcePercentDown;
        private ToolStripMenuItem itemSourcePercent0;
        private ToolStripDropDownButton btnSourceRamp;
        private ToolStripMenuItem itemSourceRampSingle;
        private ToolStripMenuItem itemSourceRampDouble;
        private ToolStripMenuItem itemSourceRampStep;
        private ToolStripButton btnSourceEsc;
        private PictureBox picBoxRamp;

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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSub));
            this.plLeft = new System.Windows.Forms.Panel();
            this.plTable = new System.Windows.Forms.Panel();
            this.Grid1 = new System.Windows.Forms.DataGridView();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnDeleteRecord = new System.Windows.Forms.ToolStripButton();
            this.btnExportRecord = new System.Windows.Forms.ToolStripButton();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.plLCD = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lcdBottom2Right = new System.Windows.Forms.Label();
            this.lcdBottom1Right = new System.Windows.Forms.Label();
            this.lcdTop1Right = new System.Windows.Forms.Label();
            this.lcdTop2 = new System.Windows.Forms.Label();
            this.lcdTop1Left = new System.Windows.Forms.Label();
            this.lcdMain = new System.Windows.Forms.Label();
            this.lcdSub = new System.Windows.Forms.Label();
            this.lcdBottom1Left = new System.Windows.Forms.Label();
            this.lcdBottom2Left = new System.Windows.Forms.Label();
            this.lcdUnitMain = new System.Windows.Forms.Label();
            this.lcdUnitSub = new System.Windows.Forms.Label();
            this.picBoxRamp = new System.Windows.Forms.PictureBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.plRight = new System.Windows.Forms.Panel();
            this.plChart = new System.Windows.Forms.Panel();
            this.CChart1 = new XP.CChart.CChart();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnSaveImage = new System.Windows.Forms.ToolStripButton();
            this.plCmdBtn = new System.Windows.Forms.Panel();
            this.toolStripCmdSource = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSourceMill = new System.Windows.Forms.ToolStripButton();
            this.btnSourceVolt = new System.Windows.Forms.ToolStripButton();
            this.btnSourcemA = new System.Windows.Forms.ToolStripButton();
            this.btnSourceFreq = new System.Windows.Forms.ToolStripButton();
            this.btnSourceRes = new System.Windows.Forms.ToolStripButton();
            this.btnSourceTC = new System.Windows.Forms.ToolStripButton();
            this.btnSourceRTD = new System.Windows.Forms.ToolStripButton();
            this.btnSourceSwitch = new System.Windows.Forms.ToolStripButton();
            this.btnSourcePulse = new System.Windows.Forms.ToolStripButton();
            this.btnSourceSIM = new System.Windows.Forms.ToolStripButton();
            this.btnSourcePercent = new System.Windows.Forms.ToolStripDropDownButton();
            this.itemSourcePercent100 = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSourcePercentUp = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSourcePercentDown = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSourcePercent0 = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSourceRamp = new System.Windows.Forms.ToolStripDropDownButton();
            this.itemSourceRampSingle = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSourceRampDouble = new System.Windows.Forms.ToolStripMenuItem();
            this.itemSourceRampStep = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSourceEsc = new System.Windows.Forms.ToolStripButton();
            this.toolStripCmdMeasure = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnMeasureMill = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureVolt = new System.Windows.Forms.ToolStripButton();
            this.btnMeasuremA = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureFreq = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureRes = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureTC = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureRTD = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureSwitch = new System.Windows.Forms.ToolStripButton();
            this.btnMeasurePulse = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureLoop = new System.Windows.Forms.ToolStripButton();
            this.btnMeasureCont = new System.Windows.Forms.ToolStripButton();
            this.plLeft.SuspendLayout();
            this.plTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid1)).BeginInit();
            this.toolStrip2.SuspendLayout();
            this.plLCD.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxRamp)).BeginInit();
            this.plRight.SuspendLayout();
            this.plChart.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.plCmdBtn.SuspendLayout();
            this.toolStripCmdSource.SuspendLayout();
            this.toolStripCmdMeasure.SuspendLayout();
            this.SuspendLayout();
            //
            // plLeft
            //
            resources.ApplyResources(this.plLeft, "plLeft");
            this.plLeft.Controls.Add(this.plTable);
            this.plLeft.Controls.Add(this.splitter2);
            this.plLeft.Controls.Add(this.plLCD);
            this.plLeft.Name = "plLeft";
            //
            // plTable
            //
            resources.ApplyResources(this.plTable, "plTable");
            this.plTable.Controls.Add(this.Grid1);
            this.plTable.Controls.Add(this.toolStrip2);
            this.plTable.Name = "plTable";
            //
            // Grid1
            //
            this.Grid1.BackgroundColor = System.Drawing.Color.White;
            this.Grid1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Grid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.Grid1, "Grid1");
            this.Grid1.Name = "Grid1";
            this.Grid1.RowTemplate.Height = 23;
            this.Grid1.SizeChanged += new System.EventHandler(this.Grid1_SizeChanged);
            //
            // toolStrip2
            //
            resources.ApplyResources(this.toolStrip2, "toolStrip2");
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnDeleteRecord,
            this.btnExportRecord});
            this.toolStrip2.Name = "toolStrip2";
            //
            // btnDeleteRecord
            //
            this.btnDeleteRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnDeleteRecord, "btnDeleteRecord");
            this.btnDeleteRecord.Name = "btnDeleteRecord";
            this.btnDeleteRecord.Click += new System.EventHandler(this.btnDeleteRecord_Click);
            //
            // btnExportRecord
            //
            this.btnExportRecord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnExportRecord, "btnExportRecord");
            this.btnExportRecord.Name = "btnExportRecord";
            this.btnExportRecord.Click += new System.EventHandler(this.btnExportRecord_Click);
            //
            // splitter2
            //
            resources.ApplyResources(this.splitter2, "splitter2");
            this.splitter2.Name = "splitter2";
            this.splitter2.TabStop = false;
            //
            // plLCD
            //
            resources.ApplyResources(this.plLCD, "plLCD");
            this.plLCD.BackColor = System.Drawing.Color.White;
            this.plLCD.Controls.Add(this.tableLayoutPanel1);
            this.plLCD.Name = "plLCD";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lcdBottom2Right, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.lcdBottom1Right, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.lcdTop1Right, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.lcdTop2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.lcdTop1Left, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lcdMain, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.lcdSub, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.lcdBottom1Left, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.lcdBottom2Left, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.lcdUnitMain, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.lcdUnitSub, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.picBoxRamp, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // lcdBottom2Right
            //
            resources.ApplyResources(this.lcdBottom2Right, "lcdBottom2Right");
            this.lcdBottom2Right.Name = "lcdBottom2Right";
            //
            // lcdBottom1Right
            //
            resources.ApplyResources(this.lcdBottom1Right, "lcdBottom1Right");
            this.lcdBottom1Right.Name = "lcdBottom1Right";
            //
            // lcdTop1Right
            //
            resources.ApplyResources(this.lcdTop1Right, "lcdTop1Right");
            this.lcdTop1Right.Name = "lcdTop1Right";
            //
            // lcdTop2
            //
            this.lcdTop2.BackColor = System.Drawing.Color.Gainsboro;
            resources.ApplyResources(this.lcdTop2, "lcdTop2");
            this.tableLayoutPanel1.SetColumnSpan(this.lcdTop2, 4);
            this.lcdTop2.Name = "lcdTop2";
            //
            // lcdTop1Left
            //
            resources.ApplyResources(this.lcdTop1Left, "lcdTop1Left");
            this.lcdTop1Left.Name = "lcdTop1Left";
            //
            // lcdMain
            //
            resources.ApplyResources(this.lcdMain, "lcdMain");
            this.lcdMain.Name = "lcdMain";
            this.tableLayoutPanel1.SetColumnSpan(this.lcdMain, 2);
            //
            // lcdSub
            //
            resources.ApplyResources(this.lcdSub, "lcdSub");
            this.lcdSub.Name = "lcdSub";
            this.tableLayoutPanel1.SetColumnSpan(this.lcdSub, 2);
            //
            // lcdBottom1Left
            //
            resources.ApplyResources(this.lcdBottom1Left, "lcdBottom1Left");
            this.lcdBottom1Left.Name = "lcdBottom1Left";
            //
            // lcdBottom2Left
            //
            resources.ApplyResources(this.lcdBottom2Left, "lcdBottom2Left");
            this.lcdBottom2Left.Name = "lcdBottom2Left";
            //
            // lcdUnitMain
            //
            resources.ApplyResources(this.lcdUnitMain, "lcdUnitMain");
            this.lcdUnitMain.Name = "lcdUnitMain";
            //
            // lcdUnitSub
            //
            resources.ApplyResources(this.lcdUnitSub, "lcdUnitSub");
            this.lcdUnitSub.Name = "lcdUnitSub";
            //
            // picBoxRamp
            //
            resources.ApplyResources(this.picBoxRamp, "picBoxRamp");
            this.picBoxRamp.Name = "picBoxRamp";
            this.picBoxRamp.TabStop = false;
            //
            // splitter1
            //
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            //
            // plRight
            //
            resources.ApplyResources(this.plRight, "plRight");
            this.plRight.Controls.Add(this.plChart);
            this.plRight.Controls.Add(this.plCmdBtn);
            this.plRight.Name = "plRight";
            //
            // plChart
            //
            resources.ApplyResources(this.plChart, "plChart");
            this.plChart.Controls.Add(this.CChart1);
            this.plChart.Controls.Add(this.toolStrip1);
            this.plChart.Name = "plChart";
            //
            // CChart1
            //
            this.CChart1.AllowAgilelyDrawData = false;
            this.CChart1.AllowConvertValue = false;
            this.CChart1.AllowZoom = true;
            this.CChart1.BackColor = System.Drawing.Color.White;
            this.CChart1.Background = System.Drawing.Color.White;
            resources.ApplyResources(this.CChart1, "CChart1");
            this.CChart1.IndicatorColor = System.Drawing.Color.RoyalBlue;
            this.CChart1.IndicatorEnable = true;
            this.CChart1.IsSyncYAxis = false;
            this.CChart1.Name = "CChart1";
            this.CChart1.Title = null;
            this.CChart1.ValueDot = 2;
            this.CChart1.XIsTime = true;
            this.CChart1.XStep = 0D;
            //
            // toolStrip1
            //
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveImage});
            this.toolStrip1.Name = "toolStrip1";
            //
            // btnSaveImage
            //
            this.btnSaveImage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSaveImage, "btnSaveImage");
            this.btnSaveImage.Name = "btnSaveImage";
            this.btnSaveImage.Click += new System.EventHandler(this.tsBtnSaveImage_Click);
            //
            // plCmdBtn
            //
            resources.ApplyResources(this.plCmdBtn, "plCmdBtn");
            this.plCmdBtn.BackColor = System.Drawing.Color.Gainsboro;
            this.plCmdBtn.Controls.Add(this.toolStripCmdSource);
            this.plCmdBtn.Controls.Add(this.toolStripCmdMeasure);
            this.plCmdBtn.Name = "plCmdBtn";
            //
            // toolStripCmdSource
            //
            this.toolStripCmdSource.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripCmdSource.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripSeparator1,
            this.btnSourceMill,
            this.btnSourceVolt,
            this.btnSourcemA,
            this.btnSourceSIM,
            this.btnSourceFreq,
            this.btnSourceRes,
            this.btnSourceTC,
            this.btnSourceRTD,
            this.btnSourceSwitch,
            this.btnSourcePulse,
            this.btnSourcePercent,
            this.btnSourceRamp,
            this.btnSourceEsc});
            resources.ApplyResources(this.toolStripCmdSource, "toolStripCmdSource");
            this.toolStripCmdSource.Name = "toolStripCmdSource";
            this.toolStripCmdSource.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripCmdSource_ItemClicked);
            //
            // toolStripLabel1
            //
            resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
            this.toolStripLabel1.ForeColor = System.Drawing.Color.Orange;
            this.toolStripLabel1.Name = "toolStripLabel1";
            //
            // toolStripSeparator1
            //
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            //
            // btnSourceMill
            //
            this.btnSourceMill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceMill, "btnSourceMill");
            this.btnSourceMill.Margin = new System.Windows.Forms.Padding(16, 3, 8, 3);
            this.btnSourceMill.Name = "btnSourceMill";
            this.btnSourceMill.Click += new System.EventHandler(this.btnSourceMill_Click);
            //
            // btnSourceVolt
            //
            this.btnSourceVolt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceVolt, "btnSourceVolt");
            this.btnSourceVolt.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceVolt.Name = "btnSourceVolt";
            this.btnSourceVolt.Click += new System.EventHandler(this.btnSourceVolt_Click);
            //
            // btnSourcemA
            //
            resources.ApplyResources(this.btnSourcemA, "btnSourcemA");
            this.btnSourcemA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnSourcemA.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourcemA.Name = "btnSourcemA";
            this.btnSourcemA.Click += new System.EventHandler(this.btnSourcemA_Click);
            //
            // btnSourceFreq
            //
            this.btnSourceFreq.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceFreq, "btnSourceFreq");
            this.btnSourceFreq.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceFreq.Name = "btnSourceFreq";
            this.btnSourceFreq.Click += new System.EventHandler(this.btnSourceFreq_Click);
            //
            // btnSourceRes
            //
            this.btnSourceRes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceRes, "btnSourceRes");
            this.btnSourceRes.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceRes.Name = "btnSourceRes";
            this.btnSourceRes.Click += new System.EventHandler(this.btnSourceRes_Click);
            //
            // btnSourceTC
            //
            this.btnSourceTC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceTC, "btnSourceTC");
            this.btnSourceTC.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceTC.Name = "btnSourceTC";
            this.btnSourceTC.Click += new System.EventHandler(this.btnSourceTC_Click);
            //
            // btnSourceRTD
            //
            this.btnSourceRTD.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceRTD, "btnSourceRTD");
            this.btnSourceRTD.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceRTD.Name = "btnSourceRTD";
            this.btnSourceRTD.Click += new System.EventHandler(this.btnSourceRTD_Click);
            //
            // btnSourceSwitch
            //
            this.btnSourceSwitch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceSwitch, "btnSourceSwitch");
            this.btnSourceSwitch.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceSwitch.Name = "btnSourceSwitch";
            this.btnSourceSwitch.Click += new System.EventHandler(this.btnSourceSwitch_Click);
            //
            // btnSourcePulse
            //
            this.btnSourcePulse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourcePulse, "btnSourcePulse");
            this.btnSourcePulse.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourcePulse.Name = "btnSourcePulse";
            this.btnSourcePulse.Click += new System.EventHandler(this.btnSourcePulse_Click);
            //
            // btnSourceSIM
            //
            this.btnSourceSIM.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceSIM, "btnSourceSIM");
            this.btnSourceSIM.Image = global::UT71X.Properties.Resources.SIM;
            this.btnSourceSIM.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceSIM.Name = "btnSourceSIM";
            this.btnSourceSIM.Click += new System.EventHandler(this.btnSourceSIM_Click);
            //
            // btnSourcePercent
            //
            this.btnSourcePercent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourcePercent, "btnSourcePercent");
            this.btnSourcePercent.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemSourcePercent100,
            this.itemSourcePercentUp,
            this.itemSourcePercentDown,
            this.itemSourcePercent0});
            this.btnSourcePercent.Image = global::UT71X.Properties.Resources.updown;
            this.btnSourcePercent.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourcePercent.Name = "btnSourcePercent";
            this.btnSourcePercent.Click += new System.EventHandler(this.btnSourcePercent_Click);
            //
            // itemSourcePercent100
            //
            this.itemSourcePercent100.Image = global::UT71X.Properties.Resources._100;
            this.itemSourcePercent100.Name = "itemSourcePercent100";
            resources.ApplyResources(this.itemSourcePercent100, "itemSourcePercent100");
            this.itemSourcePercent100.Click += new System.EventHandler(this.itemSourcePercent100_Click);
            //
            // itemSourcePercentUp
            //
            this.itemSourcePercentUp.Image = global::UT71X.Properties.Resources.up;
            this.itemSourcePercentUp.Name = "itemSourcePercentUp";
            resources.ApplyResources(this.itemSourcePercentUp, "itemSourcePercentUp");
            this.itemSourcePercentUp.Click += new System.EventHandler(this.itemSourcePercentUp_Click);
            //
            // itemSourcePercentDown
            //
            this.itemSourcePercentDown.Image = global::UT71X.Properties.Resources.down;
            this.itemSourcePercentDown.Name = "itemSourcePercentDown";
            resources.ApplyResources(this.itemSourcePercentDown, "itemSourcePercentDown");
            this.itemSourcePercentDown.Click += new System.EventHandler(this.itemSourcePercentDown_Click);
            //
            // itemSourcePercent0
            //
            this.itemSourcePercent0.Image = global::UT71X.Properties.Resources._0;
            this.itemSourcePercent0.Name = "itemSourcePercent0";
            resources.ApplyResources(this.itemSourcePercent0, "itemSourcePercent0");
            this.itemSourcePercent0.Click += new System.EventHandler(this.itemSourcePercent0_Click);
            //
            // btnSourceRamp
            //
            this.btnSourceRamp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceRamp, "btnSourceRamp");
            this.btnSourceRamp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemSourceRampSingle,
            this.itemSourceRampDouble,
            this.itemSourceRampStep});
            this.btnSourceRamp.Image = global::UT71X.Properties.Resources.step;
            this.btnSourceRamp.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceRamp.Name = "btnSourceRamp";
            //
            // itemSourceRampSingle
            //
            this.itemSourceRampSingle.Image = global::UT71X.Properties.Resources.single;
            this.itemSourceRampSingle.Name = "itemSourceRampSingle";
            resources.ApplyResources(this.itemSourceRampSingle, "itemSourceRampSingle");
            this.itemSourceRampSingle.Click += new System.EventHandler(this.itemSourceRampSingle_Click);
            //
            // itemSourceRampDouble
            //
            this.itemSourceRampDouble.Image = global::UT71X.Properties.Resources._double;
            this.itemSourceRampDouble.Name = "itemSourceRampDouble";
            resources.ApplyResources(this.itemSourceRampDouble, "itemSourceRampDouble");
            this.itemSourceRampDouble.Click += new System.EventHandler(this.itemSourceRampDouble_Click);
            //
            // itemSourceRampStep
            //
            this.itemSourceRampStep.Image = global::UT71X.Properties.Resources.step;
            this.itemSourceRampStep.Name = "itemSourceRampStep";
            resources.ApplyResources(this.itemSourceRampStep, "itemSourceRampStep");
            this.itemSourceRampStep.Click += new System.EventHandler(this.itemSourceRampStep_Click);
            //
            // btnSourceEsc
            //
            this.btnSourceEsc.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnSourceEsc, "btnSourceEsc");
            this.btnSourceEsc.Image = global::UT71X.Properties.Resources.ESC;
            this.btnSourceEsc.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnSourceEsc.Name = "btnSourceEsc";
            this.btnSourceEsc.Click += new System.EventHandler(this.btnSourceEsc_Click);
            //
            // toolStripCmdMeasure
            //
            this.toolStripCmdMeasure.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStripCmdMeasure.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel3,
            this.toolStripSeparator3,
            this.btnMeasureMill,
            this.btnMeasureVolt,
            this.btnMeasuremA,
            this.btnMeasureLoop,
            this.btnMeasureFreq,
            this.btnMeasureRes,
            this.btnMeasureTC,
            this.btnMeasureRTD,
            this.btnMeasureSwitch,
            this.btnMeasurePulse,
            this.btnMeasureCont});
            resources.ApplyResources(this.toolStripCmdMeasure, "toolStripCmdMeasure");
            this.toolStripCmdMeasure.Name = "toolStripCmdMeasure";
            //
            // toolStripLabel3
            //
            resources.ApplyResources(this.toolStripLabel3, "toolStripLabel3");
            this.toolStripLabel3.ForeColor = System.Drawing.Color.DeepSkyBlue;
            this.toolStripLabel3.Name = "toolStripLabel3";
            //
            // toolStripSeparator3
            //
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            //
            // btnMeasureMill
            //
            this.btnMeasureMill.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureMill, "btnMeasureMill");
            this.btnMeasureMill.Margin = new System.Windows.Forms.Padding(16, 3, 8, 3);
            this.btnMeasureMill.Name = "btnMeasureMill";
            this.btnMeasureMill.Click += new System.EventHandler(this.btnMeasureMill_Click);
            //
            // btnMeasureVolt
            //
            this.btnMeasureVolt.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureVolt, "btnMeasureVolt");
            this.btnMeasureVolt.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureVolt.Name = "btnMeasureVolt";
            this.btnMeasureVolt.Click += new System.EventHandler(this.btnMeasureVolt_Click);
            //
            // btnMeasuremA
            //
            resources.ApplyResources(this.btnMeasuremA, "btnMeasuremA");
            this.btnMeasuremA.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnMeasuremA.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasuremA.Name = "btnMeasuremA";
            this.btnMeasuremA.Click += new System.EventHandler(this.btnMeasuremA_Click);
            //
            // btnMeasureFreq
            //
            this.btnMeasureFreq.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureFreq, "btnMeasureFreq");
            this.btnMeasureFreq.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureFreq.Name = "btnMeasureFreq";
            this.btnMeasureFreq.Click += new System.EventHandler(this.btnMeasureFreq_Click);
            //
            // btnMeasureRes
            //
            this.btnMeasureRes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureRes, "btnMeasureRes");
            this.btnMeasureRes.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureRes.Name = "btnMeasureRes";
            this.btnMeasureRes.Click += new System.EventHandler(this.btnMeasureRes_Click);
            //
            // btnMeasureTC
            //
            this.btnMeasureTC.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureTC, "btnMeasureTC");
            this.btnMeasureTC.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureTC.Name = "btnMeasureTC";
            this.btnMeasureTC.Click += new System.EventHandler(this.btnMeasureTC_Click);
            //
            // btnMeasureRTD
            //
            this.btnMeasureRTD.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureRTD, "btnMeasureRTD");
            this.btnMeasureRTD.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureRTD.Name = "btnMeasureRTD";
            this.btnMeasureRTD.Click += new System.EventHandler(this.btnMeasureRTD_Click);
            //
            // btnMeasureSwitch
            //
            this.btnMeasureSwitch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureSwitch, "btnMeasureSwitch");
            this.btnMeasureSwitch.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureSwitch.Name = "btnMeasureSwitch";
            this.btnMeasureSwitch.Click += new System.EventHandler(this.btnMeasureSwitch_Click);
            //
            // btnMeasurePulse
            //
            this.btnMeasurePulse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasurePulse, "btnMeasurePulse");
            this.btnMeasurePulse.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasurePulse.Name = "btnMeasurePulse";
            this.btnMeasurePulse.Click += new System.EventHandler(this.btnMeasurePulse_Click);
            //
            // btnMeasureLoop
            //
            this.btnMeasureLoop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureLoop, "btnMeasureLoop");
            this.btnMeasureLoop.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureLoop.Name = "btnMeasureLoop";
            this.btnMeasureLoop.Click += new System.EventHandler(this.btnMeasureLoop_Click);
            //
            // btnMeasureCont
            //
            this.btnMeasureCont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.btnMeasureCont, "btnMeasureCont");
            this.btnMeasureCont.Margin = new System.Windows.Forms.Padding(8, 3, 8, 3);
            this.btnMeasureCont.Name = "btnMeasureCont";
            this.btnMeasureCont.Click += new System.EventHandler(this.btnMeasureCont_Click);
            //
            // FormSub
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.plRight);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.plLeft);
            this.Name = "FormSub";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.plLeft.ResumeLayout(false);
            this.plTable.ResumeLayout(false);
            this.plTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Grid1)).EndInit();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.plLCD.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxRamp)).EndInit();
            this.plRight.ResumeLayout(false);
            this.plChart.ResumeLayout(false);
            this.plChart.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.plCmdBtn.ResumeLayout(false);
            this.plCmdBtn.PerformLayout();
            this.toolStripCmdSource.ResumeLayout(false);
            this.toolStripCmdSource.PerformLayout();
            this.toolStripCmdMeasure.ResumeLayout(false);
            this.toolStripCmdMeasure.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
