/*
 * Turns meter readings into a live view and records them, and sends source and measure commands
 * back to the meter. UpdateData receives each reading and fills the LCD labels through showInfo.
 * It builds a row with TakeChartGridData and adds it to both the grid (showGrid) and the chart
 * (showChart). A sampling timer, the SampleRate, Infinite, SamplePoints and SkipRepeat options,
 * and the last function and value string decide which readings are recorded. The grid, the export
 * and the clear all share one list through a BindingList wrapper. Toolbar buttons open entry
 * dialogs prefilled from the latest reading, then call the matching Work.Dmm command, sometimes in
 * a fixed order with delays.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.IO;
using System.Reflection;

namespace UT71X
{
    public partial class FormSub : Form
    {
        /// <summary>
        /// Cold-junction range in degrees Celsius for the TC source dialog; TC_Cold_Max also caps
        /// the Volt, mA and SIM source dialogs at 50.
        /// </summary>
        protected const Double TC_Cold_Min = -20.0;
        protected const Double TC_Cold_Max = 50.0;
        
        #region BasicProperty
        /// <summary>
        /// Wraps ChartGridDatas as its backing list, so rows added or cleared here also change
        /// ChartGridDatas, which the CSV/XLS export reads.
        /// </summary>
        protected BindingList<ChartGridData> DataBinding;
        protected Work.Dmm Dmm { get; set; }
        /// <summary>
        /// Its Elapsed event only raises haveNewData, and UpdateData uses that flag to thin
        /// readings down to one per interval.
        /// </summary>
        private System.Timers.Timer TimerSample = new System.Timers.Timer();
        /// <summary>
        /// True while the grid's vertical scroll sits at the last row; only then does showGrid
        /// follow new rows.
        /// </summary>
        private bool GridScrollEnd { get; set; } = true;
        private bool haveNewData = false;
        /// <summary>
        /// Static, so the last function and value string are shared by every FormSub instance
        /// rather than kept per window.
        /// </summary>
        private static string preFun = string.Empty;
        private static string preValue = string.Empty;
        /// <summary>
        /// DmmData and DisplayData stay null until the first UpdateData call; the command dialogs
        /// check them before prefilling.
        /// </summary>
        public Work.DmmData DmmData { get; protected set; } = null;
        public Work.Dmm.DisplayData DisplayData { get; protected set; } = null;
        protected List<ChartGridData> ChartGridDatas = new List<ChartGridData>();
        /// <summary>
        /// One recorded reading; its property names are the DataPropertyName bindings of the grid
        /// columns and the default export columns.
        /// </summary>
        public class ChartGridData
        {
            /// <summary>
            /// Index is 1-based, taken from the row count at the moment the row is built.
            /// </summary>
            public int Index { get; set; }
            public string Mode { get; set; }
            public string Fun { get; set; }
            public DateTime DateTime { get; set; }
            public string ValStr { get; set; }
            public double Value { get; set; }
            public string Unit { get; set; }
            /// <summary>
            /// Flags holds every display flag, each followed by one space.
            /// </summary>
            public string Flags { get; set; }
        }
        #endregion

        #region Initialize
        /// <summary>
        /// In designer mode it returns after InitializeComponent, leaving Dmm and DataBinding unset
        /// and the timer stopped. At run time the binding must exist before InitControl, because
        /// InitControl binds it to the grid.
        /// </summary>
        public FormSub(Work.Dmm dmm) : base()
        {
            InitializeComponent();
            if (CheckDesingModel.IsDesingMode) return;
            Dmm = dmm;

            DataBinding = new BindingList<ChartGridData>(ChartGridDatas);

            InitControl();
            InitEvent();
            // The timer interval is the SampleRate option; a value of 0 leaves the timer stopped
            // and every reading is processed.
            ControlSampleTimer(true, Work.Dmm.Options.SampleRate);
        }

        /// <summary>
        /// Builds only the designer layout: there is no Dmm, no binding and no timer, so it serves
        /// the designer alone.
        /// </summary>
        public FormSub() : base()
        {
            this.InitializeComponent();
            if (CheckDesingModel.IsDesingMode)
            { }
        }

        protected virtual void InitControl()
        {
            // All painting is double-buffered and done by the control itself, and the form redraws
            // on resize to limit flicker while readings stream in.
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);

            // The sub-value label is hidden; showInfo still writes the raw numeric value into it.
            this.lcdSub.Visible = false;

            // Columns come only from AddGridHeader, so the grid shows a fixed set of columns and
            // not every ChartGridData property.
            Grid1.AutoGenerateColumns = false;
            Grid1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Grid1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            Grid1.MultiSelect = false;
            Grid1.RowHeadersVisible = false;
            Grid1.AllowUserToAddRows = false;
            Grid1.AllowUserToDeleteRows = false;
            Grid1.AllowUserToOrderColumns = false;
            Grid1.AllowUserToResizeRows = false;
            Grid1.AllowUserToResizeColumns = true;
            System.Type dgvtype = Grid1.GetType();
            // DataGridView.DoubleBuffered is not public, so it is set through reflection to stop
            // flicker as rows are appended.
            System.Reflection.PropertyInfo pi = dgvtype.GetProperty("DoubleBuffered",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            pi.SetValue(Grid1, true, null);
            Grid1.DataSource = DataBinding;
            AddGridHeader();

            CChart1.XIsTime = true;
            CChart1.AllowConvertValue = false;
            CChart1.AllowAgilelyDrawData = false;
            CChart1.ValueDot = 2;
            CChart1.Title = "";
            CChart1.LeftAxis.Title = "Value";
            CChart1.LeftAxis.Margin = 130;
            CChart1.RightAxis.Margin = 30;
            CChart1.BottomAxis.Title = "Date/Time";
            CChart1.BottomAxis.Margin = 80;

            // Compares exact type names, so only plain ToolStripButton items are hidden; labels,
            // separators and drop-down buttons keep showing. After this only the label and
            // separator are left visible in the measure strip.
            foreach (ToolStripItem item in toolStripCmdMeasure.Items)
                item.Visible = (typeof(ToolStripButton).Name != item.GetType().Name);
            foreach (ToolStripItem item in toolStripCmdSource.Items)
                item.Visible = (typeof(ToolStripButton).Name != item.GetType().Name);

            // The Percent and Ramp drop-downs in the source strip are hidden as well; showInfo
            // shows them again once a reading reports Source mode.
            foreach (ToolStripItem item in toolStripCmdSource.Items)
                if (typeof(ToolStripDropDownButton).Name == item.GetType().Name)
                    item.Visible = false;
        }
        /// <summary>
        /// Adds the six bound columns in a fixed order; RefreshGridHeader and the default export
        /// both depend on this order and on each DataPropertyName.
        /// </summary>
        private void AddGridHeader()
        {
            var col = CreateGridHeader("ColNo", XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_NO"), "Index");
            Grid1.Columns.Add(col);

            col = CreateGridHeader("ColFUn", XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Fun"), "Fun");
            Grid1.Columns.Add(col);

            col = CreateGridHeader("ColDateTime", XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_DateTime"), "DateTime");
            // Two-digit year with 24-hour time; the format applies only to the grid display, not
            // to the exported values.
            col.DefaultCellStyle.Format = "yy-MM-dd HH:mm:ss";
            Grid1.Columns.Add(col);

            col = CreateGridHeader("ColValue", XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Value"), "ValStr");
            Grid1.Columns.Add(col);

            col = CreateGridHeader("ColUnit", XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Unit"), "Unit");
            Grid1.Columns.Add(col);

            col = CreateGridHeader("ColFlags", XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Flags"), "Flags");
            Grid1.Columns.Add(col);
        }
        /// <summary>
        /// Re-reads the localized header texts by column position after a language change; the
        /// positions must stay in step with AddGridHeader.
        /// </summary>
        public void RefreshGridHeader()
        {
            Grid1.Columns[0].HeaderText = XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_NO");
            Grid1.Columns[1].HeaderText = XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Fun");
            Grid1.Columns[2].HeaderText = XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_DateTime");
            Grid1.Columns[3].HeaderText = XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Value");
            Grid1.Columns[4].HeaderText = XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Unit");
            Grid1.Columns[5].HeaderText = XP.MultiLanguage.GetString("UT71X.ResourceStrings", "IDS_Flags");
        }
        /// <summary>
        /// The timer handler runs on a thread-pool thread, since no SynchronizingObject is set, and
        /// it touches nothing but haveNewData.
        /// </summary>
        protected virtual void InitEvent()
        {
            Grid1.Scroll += Grid1_Scroll;
            TimerSample.Elapsed += TimerSample_Elapsed;
        }
        #endregion

        /// <summary>
        /// Records whether the user has left the bottom of the grid, so that appending rows does
        /// not pull the view away from what they are reading.
        /// </summary>
        private void Grid1_Scroll(object sender, ScrollEventArgs e)
        {
            if (e.ScrollOrientation == ScrollOrientation.VerticalScroll)
            {
                // NewValue is the first displayed row. For example, with 100 rows and 20 on
                // screen, NewValue 80 counts as the end and NewValue 79 does not.
                if (e.NewValue + Grid1.DisplayedRowCount(false) == Grid1.Rows.Count)
                {
                    GridScrollEnd = true;
                }
                else
                {
                    GridScrollEnd = false;
                }
            }
        }

        /// <summary>
        /// Builds a read-only, centered text column bound to the given ChartGridData property,
        /// sized to its cells and sortable from its header.
        /// </summary>
        protected DataGridViewColumn CreateGridHeader(string name, string text, string dataPropertyName)
        {
            DataGridViewColumn col = new DataGridViewTextBoxColumn();
            col.Name = name;
            col.HeaderText = text;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            col.ReadOnly = true;
            col.Resizable = DataGridViewTriState.True;
            col.SortMode = DataGridViewColumnSortMode.Automatic;
            col.DataPropertyName = dataPropertyName;
            col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            return col;
        }

        #region OperateData
        /// <summary>
        /// Called for each incoming reading, and it must run on the UI thread since it updates
        /// controls. The LCD is refreshed whenever the sampling gate lets a reading through; a row
        /// is recorded only when the point limit and the repeat filter also allow it.
        /// </summary>
        public virtual void UpdateData(Work.DmmData data, Work.Dmm.DisplayData displayData)
        {
            // With a nonzero SampleRate, a reading passes only after a timer tick. For example,
            // readings every 200 ms with SampleRate 1000 record about one reading in five.
            if (Work.Dmm.Options.SampleRate != 0)
                if (!haveNewData) return;
            haveNewData = false;

            this.DmmData = data;
            this.DisplayData = displayData;

            // A change of function empties the grid and chart, so a record never mixes readings
            // from two functions.
            if (preFun != displayData.Fun)
            {
                preFun = displayData.Fun;
                this.ClearDatas();
            }

            this.showInfo(data, displayData);
            // Without Infinite, recording stops once the grid holds SamplePoints rows; the LCD
            // still updates after that.
            if (Work.Dmm.Options.Infinite || this.Grid1.RowCount < Work.Dmm.Options.SamplePoints)
            {
                // With SkipRepeat on, a reading whose value string equals the last recorded one is
                // dropped. The comparison is on text, so a change only in the raw number still
                // counts as a repeat.
                if (!Work.Dmm.Options.SkipRepeat || preValue != displayData.ValStr)
                {
                    preValue = displayData.ValStr;
                    var d = this.TakeChartGridData(data, displayData);
                    this.showGrid(d);
                    this.showChart(d);
                }
            }
        }
        
        /// <summary>
        /// Always stops first, so calling it again restarts the interval from zero. It starts only
        /// when start is true and interval is positive, and it clears the pending flag so the next
        /// reading waits for a full interval.
        /// </summary>
        public void ControlSampleTimer(bool start, int interval)
        {
            TimerSample.Stop();
            if (start && interval > 0)
            {
                haveNewData = false;
                TimerSample.Interval = interval;
                TimerSample.Start();
            }
        }
        private void TimerSample_Elapsed(object sender, ElapsedEventArgs e)
        {
            haveNewData = true;
        }

        /// <summary>
        /// Fills the LCD labels and sets which source-menu items show and are checked. Flags is
        /// indexed directly: every function needs Flags[0] and Flags[1], TC needs Flags up to index
        /// 4, and RTD needs index 4.
        /// </summary>
        protected virtual void showInfo(Work.DmmData data, Work.Dmm.DisplayData displayData)
        {
            lcdMain.Text = displayData.ValStr;
            lcdUnitMain.Text = displayData.Unit;
            lcdSub.Text = Convert.ToString(displayData.Value);

            // Percent appears for any source function. Ramp and Esc appear only for a source
            // function that is neither RES nor any RTD variant.
            btnSourcePercent.Visible = (displayData.Mode == "Source");
            btnSourceRamp.Visible = (displayData.Mode == "Source" &&
                displayData.Fun != "RES" && !displayData.Fun.Contains("RTD"));
            btnSourceEsc.Visible = btnSourceRamp.Visible;
            // Esc can only be clicked while a ramp is running, that is, while RampMode is
            // non-empty.
            btnSourceEsc.Enabled = (data.RampMode != string.Empty);

            itemSourceRampSingle.Checked = data.RampMode.Contains("SINGLE");
            itemSourceRampDouble.Checked = data.RampMode.Contains("DOUBLE");
            itemSourceRampStep.Checked = data.RampMode.Contains("STEP");
            lcdBottom1Left.Text = data.RampMode;

            if (data.RampMode != string.Empty)
            {
                // The first word of RampMode picks a resource image. For example, "SINGLE ..."
                // becomes "single", and "DOUBLE ..." becomes "_double" to match the resource name
                // that starts with an underscore.
                string imageName = data.RampMode.Split(' ')[0].ToLower();
                imageName = imageName.Contains("double") ? string.Format("_{0}", imageName) : imageName;
                Bitmap img = (Bitmap)UT71X.Properties.Resources.ResourceManager.GetObject(imageName);
                btnSourceRamp.Image = img;
            }
            else
            {
                // With no ramp running, the ramp picture is cleared and the Ramp button falls back
                // to the step image.
                picBoxRamp.Image = null;
                btnSourceRamp.Image = UT71X.Properties.Resources.step;
            }

            // Flags[0] picks a localized string with the key "IDS_" followed by that flag.
            lcdTop2.Text = XP.MultiLanguage.GetString("UT71X.ResourceStrings", string.Format("IDS_{0}", displayData.Flags[0]));
            // All secondary labels are cleared first, so labels not used by the current function
            // do not keep text from an earlier one.
            lcdTop1Left.Text = string.Empty;
            lcdTop1Right.Text = string.Empty;
            lcdBottom2Left.Text = string.Empty;
            lcdBottom1Right.Text = string.Empty;
            lcdBottom2Right.Text = string.Empty;
            if (data.Func == "TC")
            {
                lcdTop1Left.Text = displayData.Flags[1];
                lcdTop1Right.Text = displayData.Flags[2];
                lcdBottom2Left.Text = string.Format("{0}", displayData.Flags[3]);
                lcdBottom2Right.Text = displayData.Flags[4];
            }
            else if (data.Func == "RTD" || data.Func == "TRTD" || data.Func == "FRTD")
            {
                lcdTop1Left.Text = displayData.Flags[1];
                lcdTop1Right.Text = displayData.Flags[2];
                lcdBottom2Left.Text = string.Format("{0}", displayData.Flags[4]);
            }
            else
            {
                lcdTop1Left.Text = displayData.Flags[1];
            }
        }

        /// <summary>
        /// The index is computed before the row is added, so the first row after a clear is 1.
        /// Flags are concatenated with a trailing space each; for example, {"X","Y"} becomes "X Y
        /// ".
        /// </summary>
        protected virtual ChartGridData TakeChartGridData(Work.DmmData data, Work.Dmm.DisplayData displayData)
        {
            ChartGridData d = new ChartGridData();
            var index = DataBinding.Count + 1;
            string flags = string.Empty;
            foreach (var item in displayData.Flags)
            {
                flags += string.Format("{0} ", item);
            }

            d.Index = index;
            d.Mode = displayData.Mode;
            d.Fun = displayData.Fun;
            d.DateTime = displayData.Time;
            d.Value = displayData.Value;
            d.ValStr = displayData.ValStr;
            d.Unit = displayData.Unit;
            d.Flags = flags;

            return d;
        }

        /// <summary>
        /// After adding, the current cell moves to the last row only while the view is at the
        /// bottom, and it keeps the current column so horizontal position is not lost.
        /// </summary>
        protected virtual void showGrid(ChartGridData data)
        {
            DataBinding.Add(data);
            if (GridScrollEnd && this.Grid1.RowCount > 0)
            {
                int index = 0;
                var cell = this.Grid1.CurrentCell;
                if (cell != null)
                {
                    index = cell.ColumnIndex;
                }
                Grid1.CurrentCell = Grid1.Rows[Grid1.RowCount - 1].Cells[index];
            }
        }

        protected virtual void showChart(ChartGridData data)
        {
            XP.CChart.ChartData chartData = new XP.CChart.ChartData(data.Value, data.ValStr, data.DateTime, data.Flags, CChart1.Lines[0].ShowDatas.Count + 1);
            this.CChart1.addData(chartData, 0);
        }

        /// <summary>
        /// Clearing the binding also empties ChartGridDatas, so a later export is empty too.
        /// Auto-follow is turned back on because the grid is empty again.
        /// </summary>
        public void ClearDatas()
        {
            this.DataBinding.Clear();
            this.CChart1.Clear();
            GridScrollEnd = true;
        }
        #endregion

        /// <summary>
        /// After a resize the current cell jumps to the last row's first column, bringing the
        /// newest reading into view.
        /// </summary>
        private void Grid1_SizeChanged(object sender, EventArgs e)
        {
            if (Grid1.RowCount == 0) return;
            Grid1.CurrentCell = Grid1.Rows[Grid1.RowCount - 1].Cells[0];
        }

        private void tsBtnSaveImage_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "PNG File(*.png)|*.png";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                if (fileName != string.Empty)
                {
                    CChart1.SaveToPiture(fileName);
                    // Success is reported only if the file exists after the chart is saved;
                    // otherwise nothing is shown.
                    if (File.Exists(fileName)) MessageBox.Show("Save the file successfully.", "Save...", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        private void btnDeleteRecord_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure to delete all data?", "Delete...", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                ClearDatas();
        }

        private void btnExportRecord_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "CSV File|*.csv|XLS File|*.xls";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                if (fileName != string.Empty)
                {
                    // Exports ChartGridDatas with the grid's headers and bound columns, and the
                    // chosen extension sets the separator inside ToExcel.
                    ToExcel(fileName, ChartGridDatas, null, null);
                    MessageBox.Show("Export file was completed.", "Export...", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Writes the rows as a text table: comma-separated for .csv, tab-separated otherwise
        /// (.xls). Null headers take the grid's header texts, null columns its bound properties.
        /// </summary>
        protected void ToExcel(string fileName, List<ChartGridData> datas, List<string> headers, List<string> columns)
        {
            // The default columns come from each column's DataPropertyName, so Mode and Value are
            // not exported unless the caller passes columns.
            var gridColumns = Grid1.Columns.Cast<DataGridViewColumn>();
            if (headers == null) headers = gridColumns.Select(c => c.HeaderText).ToList();
            if (columns == null) columns = gridColumns.Select(c => c.DataPropertyName).ToList();
            string separator = Path.GetExtension(fileName).ToLower() == ".csv" ? "," : "\t";
            // The StreamWriter overwrites any existing file and writes UTF-8 with a byte-order
            // mark.
            using (var writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                writer.WriteLine(string.Join(separator, headers));
                // Each cell is read by property name through reflection and written with its
                // default string form, without quoting.
                foreach (var d in datas)
                    writer.WriteLine(string.Join(separator, columns.Select(c => typeof(ChartGridData).GetProperty(c).GetValue(d, null))));
            }
        }

        #region Command
        protected virtual void btnMeasureMill_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdMeasureMill();
        }
        /// <summary>
        /// The dialog starts at the current value only when the meter is already in mV. The output
        /// goes to 0 first, then the range is chosen (110 or less uses range 0, above that range
        /// 1), and then the value is sent. Each step waits 100 ms. For example, 50 uses range 0 and
        /// 500 uses range 1.
        /// </summary>
        protected virtual void btnSourceMill_Click(object sender, EventArgs e)
        {
            double val = 0.0;
            if (this.DisplayData != null && this.DisplayData.Fun == "mV")
            {
                val = this.DisplayData.Value;
            }
            XNumberDialog dlg = new XNumberDialog(val, 0.0, 1000.0);
            dlg.Text = "Source: Millivolt";
            dlg.numericUpDown1.DecimalPlaces = 4;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                val = dlg.Value;
                this.Dmm.CmdSourceMil(0.0);
                XP.Misc.Misc.Delay(100);
                if(val <= 110.0)
                {
                    Dmm.CmdSourceMillRange(0);
                }
                else
                {
                    Dmm.CmdSourceMillRange(1);
                }
                XP.Misc.Misc.Delay(100);
                this.Dmm.CmdSourceMil(val);
            }
        }

        protected virtual void btnMeasureVolt_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdMeasureVolt();
        }
        /// <summary>
        /// Prefilled from the reading only in V mode; the dialog allows 0 up to TC_Cold_Max with
        /// four decimals.
        /// </summary>
        protected virtual void btnSourceVolt_Click(object sender, EventArgs e)
        {
            double val = 0.0;
            if (this.DisplayData != null && this.DisplayData.Fun == "V")
            {
                val = this.DisplayData.Value;
            }
            XNumberDialog dlg = new XNumberDialog(val, 0.0, TC_Cold_Max);
            dlg.Text = "Source: Volt";
            dlg.numericUpDown1.DecimalPlaces = 4;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                val = dlg.Value;
                this.Dmm.CmdSourceVolt(val);
            }
        }

        protected virtual void btnMeasuremA_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdMeasuremA();
        }
        /// <summary>
        /// The current goes to 0, then after 300 ms to the entered value, followed by another 300
        /// ms wait before the handler returns.
        /// </summary>
        protected virtual void btnSourcemA_Click(object sender, EventArgs e)
        {
            double val = 0.0;
            if (this.DisplayData != null && this.DisplayData.Fun == "mA")
            {
                val = this.DisplayData.Value;
            }
            XNumberDialog dlg = new XNumberDialog(val, 0.0, TC_Cold_Max);
            dlg.Text = "Source: Current";
            dlg.numericUpDown1.DecimalPlaces = 3;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                val = dlg.Value;
                this.Dmm.CmdSourcemA(0.0);
                XP.Misc.Misc.Delay(300);
                this.Dmm.CmdSourcemA(val);
                XP.Misc.Misc.Delay(300);

            }
        }

        protected virtual void btnMeasureRes_Click(object sender, EventArgs e)
        {
            ItemContent item1 = new ItemContent("Wires", new List<string>() { "2", "3", "4" });
            List<ItemContent> items = new List<ItemContent>() { item1 };
            XItemDialog dlg = new XItemDialog(items);
            dlg.Text = "Measure: Resistance";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The wire choices "2", "3" and "4" sit at indexes 0 to 2, so adding 2 gives the
                // wire count; choosing "4" sends 4.
                Dmm.CmdMeasureRes(dlg.ComboBoxes[0].SelectedIndex + 2);
            }
        }
        protected virtual void btnSourceRes_Click(object sender, EventArgs e)
        {
            double val = 0.0;
            if (this.DisplayData != null && this.DisplayData.Fun == "RES")
            {
                val = this.DisplayData.Value;
            }
            // Prefilled only in RES mode, with a range from 0 to 4000.
            XNumberDialog dlg = new XNumberDialog(val, 0.0, 4000.0);
            dlg.Text = "Source: Resistance";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                val = dlg.Value;
                this.Dmm.CmdSourceRes(val);
            }
        }

        protected virtual void btnMeasureFreq_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdMeasureFreq();
        }
        // Default Decimal: 6 for freq, else 2
        protected virtual void btnSourceFreq_Click(object sender, EventArgs e)
        {
            double value = 0;
            if (DisplayData != null && DisplayData.Fun == "Freq")
            {
                value = DisplayData.Value;
            }

            // Prefilled only in Freq mode, from 0 to 20000 with six decimals.
            XNumberDialog dlg = new XNumberDialog(value, 0, 20000);
            dlg.Text = "Source: FREQ";
            dlg.numericUpDown1.DecimalPlaces = 6;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                value = dlg.Value;
                Dmm.CmdSourceFreq(value);
            }
        }
        
        protected virtual void btnMeasureTC_Click(object sender, EventArgs e)
        {
            ItemContent item1 = new ItemContent("Type", new List<string>() { "R", "S", "K", "E", "J", "T", "N", "B", "L", "U" });
            ItemContent item2 = new ItemContent("Unit", new List<string>() { "℃", "℉" });
            List<ItemContent> items = new List<ItemContent>() { item1, item2 };
            XItemDialog dlg = new XItemDialog(items);
            dlg.Height = 160;
            dlg.Text = "Measure: TC";

            // DmmData and DisplayData stay null until the first UpdateData sets both; before it the
            // dialog starts at its first items.
            if (this.DmmData != null)
            {
                // The current thermocouple type and the displayed unit preselect the combo boxes;
                // a text not in a list leaves that box unchanged.
                dlg.ComboBoxes[0].Text = this.DmmData.TC.Type;
                dlg.ComboBoxes[1].Text = this.DisplayData.Unit;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Dmm.CmdMeasureTC(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text);
            }
        }
        protected virtual void btnSourceTC_Click(object sender, EventArgs e)
        {
            ItemContent item1 = new ItemContent("Type", new List<string>() { "R", "S", "K", "E", "J", "T", "N", "B", "L", "U" });
            ItemContent item2 = new ItemContent("Unit", new List<string>() { "℃", "℉" });
            double lowTC, highTC;
            // The cold-junction bounds follow the meter's unit; with no reading yet the null check
            // yields Celsius bounds of -20 to 50.
            lowTC = (this.DmmData?.Unit == "℉" ? XP.Misc.Misc.C2F(TC_Cold_Min) : TC_Cold_Min);
            highTC = (this.DmmData?.Unit == "℉" ? XP.Misc.Misc.C2F(TC_Cold_Max) : TC_Cold_Max);
            NumberContent item3 = new NumberContent("COLD", new NumberContent.DoubleRange(lowTC, highTC));
            NumberContent item4 = new NumberContent("TEMP", new NumberContent.DoubleRange(-9999.99, 9999.99));
            List<ItemContent> items = new List<ItemContent>() { item1, item2 };
            // TEMP is listed before COLD, so NumericUpDowns[0] is the temperature and
            // NumericUpDowns[1] is the cold junction, the order that CmdSourceTC receives.
            List<NumberContent> numItems = new List<NumberContent>() { item4, item3 };
            XItemNumberDialog dlg = new XItemNumberDialog(items, numItems);
            dlg.Height = 230;
            dlg.Text = "Measure: TC";

            // Before the first reading the dialog keeps its own starting values.
            if (this.DmmData != null)
            {
                dlg.ComboBoxes[0].Text = this.DmmData.TC.Type;
                dlg.ComboBoxes[1].Text = this.DmmData.Unit;
                dlg.NumericUpDowns[0].Value = Convert.ToDecimal(this.DisplayData.Value);
                // The last character of the stored cold value is dropped before conversion; for
                // example, "25.0C" becomes 25.0.
                if (this.DmmData.TC.Cold != string.Empty) dlg.NumericUpDowns[1].Value = Convert.ToDecimal(this.DmmData.TC.Cold.Substring(0, this.DmmData.TC.Cold.Length - 1));
            }

            // Switching the unit re-applies the cold-junction limits in that unit, so the box only
            // accepts values within -20 to 50 °C or their Fahrenheit equivalents.
            dlg.ComboBoxes[1].SelectedIndexChanged += new EventHandler((object sender2, EventArgs e2) =>
            {
                var cb = sender2 as ComboBox;
                string val = cb.Text;
                if (val == "℉")
                {
                    dlg.NumericUpDowns[1].Minimum = Convert.ToDecimal(XP.Misc.Misc.C2F(TC_Cold_Min));
                    dlg.NumericUpDowns[1].Maximum = Convert.ToDecimal(XP.Misc.Misc.C2F(TC_Cold_Max));
                }
                else
                {
                    dlg.NumericUpDowns[1].Minimum = Convert.ToDecimal(TC_Cold_Min);
                    dlg.NumericUpDowns[1].Maximum = Convert.ToDecimal(TC_Cold_Max);
                }
            });

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Dmm.CmdSourceTC(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text, Convert.ToDouble(dlg.NumericUpDowns[0].Value), Convert.ToDouble(dlg.NumericUpDowns[1].Value));
            }
        }

        protected virtual void btnMeasureRTD_Click(object sender, EventArgs e)
        {
            ItemContent item1 = new ItemContent("Wire", new List<string>() { "RTD", "TRTD", "FRTD" });
            ItemContent item2 = new ItemContent("Type", new List<string>() { "Pt100", "Pt200", "Pt500", "Pt1000", "Cu10", "Cu50", "Cu100", "Pt100-392", "Pt100-JIS", "Ni120" });
            ItemContent item3 = new ItemContent("Unit", new List<string>() { "℃", "℉" });
            List<ItemContent> items = new List<ItemContent>() { item1, item2, item3 };
            XItemDialog dlg = new XItemDialog(items);
            dlg.Height = 190;
            dlg.Text = "Measure: RTD";

            // Before the first reading the dialog starts at its first items.
            if (this.DmmData != null)
            {
                // The wire box is preset from the displayed function (RTD, TRTD or FRTD), and the
                // type and unit from the current reading.
                dlg.ComboBoxes[0].Text = this.DisplayData.Fun;
                dlg.ComboBoxes[1].Text = DmmData.RTD.Type;
                dlg.ComboBoxes[2].Text = this.DisplayData.Unit;
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Dmm.CmdMeasureRTD(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text, dlg.ComboBoxes[2].Text);
            }
        }
        protected virtual void btnSourceRTD_Click(object sender, EventArgs e)
        {
            ItemContent item1 = new ItemContent("Type", new List<string>() { "Pt100", "Pt200", "Pt500", "Pt1000", "Cu10", "Cu50", "Cu100", "Pt100-392", "Pt100-JIS", "Ni120" });
            ItemContent item2 = new ItemContent("Unit", new List<string>() { "℃", "℉" });
            NumberContent item3 = new NumberContent("TEMP", new NumberContent.DoubleRange(-9999.99, 9999.99));
            List<ItemContent> items = new List<ItemContent>() { item1, item2 };
            List<NumberContent> numItems = new List<NumberContent>() { item3 };
            XItemNumberDialog dlg = new XItemNumberDialog(items, numItems);
            dlg.Height = 200;
            dlg.Text = "Source: RTD";
            // Before the first reading the dialog keeps its own starting values; a reading outside
            // the TEMP range starts at the nearer bound.
            if (this.DmmData != null)
            {
                dlg.ComboBoxes[0].Text = DmmData.RTD.Type;
                dlg.ComboBoxes[1].Text = this.DisplayData.Unit;
                dlg.NumericUpDowns[0].Value = Convert.ToDecimal(XP.Misc.Misc.Bound(-9999.99, this.DisplayData.Value, 9999.99));
            }

            dlg.ComboBoxes[1].SelectedIndexChanged += new EventHandler((object sender2, EventArgs e2) =>
            {
                var cb = sender2 as ComboBox;
                string val = cb.Text;
                if (val == "℉")
                {
                }
                else
                {
                }
            });

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The source command always passes "RTD" as the wire setting; only type, unit and
                // temperature come from the dialog.
                Dmm.CmdSourceRTD("RTD", dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text, Convert.ToDouble(dlg.NumericUpDowns[0].Value));
            }
        }
        
        protected virtual void btnMeasurePulse_Click(object sender, EventArgs e)
        {
        }
        protected virtual void btnSourcePulse_Click(object sender, EventArgs e)
        {
            double val = 0.0;
            if (this.DisplayData != null && this.DisplayData.Fun == "PULS")
            {
                val = this.DisplayData.Value;
            }
            // Prefilled only in PULS mode, from 0 to 10000 with six decimals.
            XNumberDialog dlg = new XNumberDialog(val, 0.0, 10000.0);
            dlg.Text = "Source: PULS";
            dlg.numericUpDown1.DecimalPlaces = 6;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                val = dlg.Value;
                this.Dmm.CmdSourcePulse(val);
            }
        }

        protected virtual void btnMeasureLoop_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdMeasureLoop();
        }

        protected virtual void btnMeasureCont_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdMeasureContinuity();
        }

        protected virtual  void btnMeasureSwitch_Click(object sender, EventArgs e)
        {
        }
        protected virtual void btnSourceSwitch_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Like the mA source, SIM goes to 0, waits 300 ms, sets the entered value and waits
        /// another 300 ms.
        /// </summary>
        protected virtual void btnSourceSIM_Click(object sender, EventArgs e)
        {
            double val = 0.0;
            if (this.DisplayData != null && this.DisplayData.Fun == "SIM")
            {
                val = this.DisplayData.Value;
            }
            XNumberDialog dlg = new XNumberDialog(val, 0.0, TC_Cold_Max);
            dlg.Text = "Source: SIM";
            dlg.numericUpDown1.DecimalPlaces = 3;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                val = dlg.Value;
                this.Dmm.CmdSourceSIM(0.0);
                XP.Misc.Misc.Delay(300);
                this.Dmm.CmdSourceSIM(val);
                XP.Misc.Misc.Delay(300);

            }
        }
        private void btnSourcePercent_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Sends CmdSourcePercentMax; the Up, Down and 0 items below send the matching Inc, Dec and
        /// Min commands.
        /// </summary>
        protected virtual void itemSourcePercent100_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourcePercentMax();
        }
        private void itemSourcePercentUp_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourcePercentInc();
        }
        private void itemSourcePercentDown_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourcePercentDec();
        }
        private void itemSourcePercent0_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourcePercentMin();
        }

        /// <summary>
        /// Starts a single ramp; the next reading shows it through RampMode in showInfo.
        /// </summary>
        private void itemSourceRampSingle_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourceRampSingle();
        }
        private void itemSourceRampDouble_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourceRampDouble();
        }
        private void itemSourceRampStep_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourceRampStep();
        }
        private void toolStripCmdSource_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {

        }

        /// <summary>
        /// Ends the running ramp; showInfo enables this button only while RampMode is non-empty.
        /// </summary>
        private void btnSourceEsc_Click(object sender, EventArgs e)
        {
            this.Dmm.CmdSourceEsc();
        }

        #endregion Command

        /// <summary>
        /// Reports design mode when the LicenseManager is in design-time mode or the current
        /// process is named devenv; the Dmm constructor checks it to skip all run-time setup.
        /// </summary>
        internal class CheckDesingModel
        {
            public static bool IsDesingMode
            {
                get
                {
                    bool val = false;
                    if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) val = true;
                    else if (System.Diagnostics.Process.GetCurrentProcess().ProcessName == "devenv") val = true;
                    return val;
                }
            }
        }
    }
}
