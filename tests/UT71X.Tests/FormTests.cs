/*
 * Drives FormMain, the FormSub screens and their dialogs on the test thread, with the Meter helper
 * on the link where a connection is needed. Forms are shown and their tool-strip items clicked by
 * name, and WaitFor pumps the message loop while it polls for a result. Dmm.Options,
 * FormMain.Model, the UI culture and MultiLanguage.DefaultLanguage are static, so each test that
 * changes them puts them back in finally for the others. Several tests feed a screen readings
 * directly through UpdateData, with SampleRate set to 0.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Work;
using Xunit;

namespace UT71X.Tests {
    /// <summary>
    /// The program's windows as a user meets them: start, connect, options, records, export and
    /// the chart image.
    /// </summary>
    public class FormTests {
        /// <summary>
        /// Looks up the named item in each ToolStrip on the form and returns the first one found;
        /// First throws InvalidOperationException when no strip has it.
        /// </summary>
        static ToolStripItem Item(Form form, string name) {
            return form.Controls.OfType<ToolStrip>().Select(s => s.Items[name]).First(i => i != null);
        }

        /// <summary>
        /// Application.DoEvents lets queued UI work run between probes; the result is null when
        /// probe still finds nothing after ms milliseconds, 15 s by default.
        /// </summary>
        static T WaitFor<T>(Func<T> probe, int ms = 15000) where T : class {
            var watch = Stopwatch.StartNew();
            T found = null;
            while(found == null && watch.ElapsedMilliseconds < ms) {
                Application.DoEvents();
                found = probe();
                Thread.Sleep(20);
            }
            return found;
        }

        [Fact]
        public void StartShowsTheModelAndConnectFollowsTheMeterLink() {
            try {
                // With the helper not started, the title still shows the model and its version,
                // but Connect stays disabled.
                using(new Meter("UT725", start: false)) {
                    FormMain.Model = "UT725";
                    using(var form = new FormMain()) {
                        Assert.Equal("UT725 v1.00", form.Text);
                        Assert.False(Item(form, "btnConnect").Enabled);
                    }
                }
                using(new Meter("UT714")) {
                    FormMain.Model = "UT714";
                    // A first start has no options.xml yet.
                    File.Delete("options.xml");
                    using(var form = new FormMain())
                        Assert.True(Item(form, "btnConnect").Enabled);
                }
            } finally {
                // FormMain.Model is static, so it goes back to UT714, the model the other tests
                // build FormMain for without setting it.
                FormMain.Model = "UT714";
            }
        }

        [Fact]
        public void ConnectShowsTheMeasureScreenAndDisconnectClosesThePort() {
            using(var meter = new Meter("UT714")) {
                var form = new FormMain();
                form.Show();
                try {
                    // Connect turns disabled as soon as the click returns, while the screen shows
                    // the value only once the first reading reaches it.
                    Item(form, "btnConnect").PerformClick();
                    Assert.False(Item(form, "btnConnect").Enabled);
                    meter.Input("12.345");
                    // The screen looked up is the FormSub inside panel1 whose main LCD shows the
                    // fed reading; for UT714 it must be FormMeasure714 with mV as the unit.
                    var screen = WaitFor(() => form.Controls["panel1"].Controls.OfType<FormSub>().FirstOrDefault(s => s.lcdMain.Text == "12.345"));
                    Assert.IsType<FormMeasure714>(screen);
                    Assert.Equal("mV", screen.lcdUnitMain.Text);
                    Item(form, "btnDisconnect").PerformClick();
                    Assert.True(Item(form, "btnConnect").Enabled);
                    Assert.False(Item(form, "btnDisconnect").Enabled);
                } finally {
                    form.Close();
                }
            }
        }

        [Fact]
        public void OptionsAreSavedOnExitAndComeBackWithTheLanguageAtTheNextStart() {
            var culture = Thread.CurrentThread.CurrentUICulture;
            try {
                using(var meter = new Meter("UT714", start: false)) {
                    var form = new FormMain();
                    form.Show();
                    Dmm.Options.SampleRate = 250;
                    Dmm.Options.SamplePoints = 50;
                    Dmm.Options.Infinite = false;
                    Dmm.Options.SkipRepeat = false;
                    Dmm.Options.Language = "zh-CN";
                    // Closing the form writes the options; replacing Dmm.Options afterwards means
                    // the next FormMain can only get the values back from what was saved.
                    form.Close();
                    Dmm.Options = new DmmOptions();

                    using(var again = new FormMain()) {
                        Assert.Equal(250, Dmm.Options.SampleRate);
                        Assert.Equal(50, Dmm.Options.SamplePoints);
                        Assert.False(Dmm.Options.Infinite);
                        Assert.False(Dmm.Options.SkipRepeat);
                        Assert.Equal("zh-CN", Dmm.Options.Language);
                        // The first main menu item reads 文件 once zh-CN is loaded at start.
                        Assert.Equal("文件", again.MainMenuStrip.Items[0].Text);
                    }
                }
            } finally {
                Thread.CurrentThread.CurrentUICulture = culture;
                XP.MultiLanguage.DefaultLanguage = "Default";
                Dmm.Options = new DmmOptions();
            }
        }

        [Fact]
        public void ANewLanguageReachesMenusWithSeparatorsAndDropDownItems() {
            var culture = Thread.CurrentThread.CurrentUICulture;
            try {
                using(new Meter("UT714", start: false))
                using(var form = new FormMain())
                using(var screen = new FormSub(new UT714())) {
                    // Loading the language must reach items nested under drop-downs, both on the
                    // main menu and on a screen's source tool strip.
                    XP.MultiLanguage.SetDefaultLanguage("zh-CN");
                    XP.MultiLanguage.LoadLanguage(form, typeof(FormMain));
                    XP.MultiLanguage.LoadLanguage(screen, typeof(FormSub));
                    Assert.Equal("关闭", ((ToolStripMenuItem)form.MainMenuStrip.Items[0]).DropDownItems["closeToolStripMenuItem"].Text);
                    Assert.Equal("单斜坡", ((ToolStripDropDownItem)screen.toolStripCmdSource.Items["btnSourceRamp"]).DropDownItems["itemSourceRampSingle"].Text);
                }
            } finally {
                Thread.CurrentThread.CurrentUICulture = culture;
                XP.MultiLanguage.DefaultLanguage = "Default";
            }
        }

        /// <summary>
        /// Clicks the button and cancels the dialog it opens; returns the dialog's first number, or
        /// null when it has none.
        /// </summary>
        static decimal? ClickAndCancel(ToolStripButton button) {
            // PerformClick below blocks while the dialog runs modally; this WinForms timer still
            // ticks inside the modal loop, so it can find the visible dialog, read its first
            // number and set DialogResult to Cancel, which closes the dialog and lets PerformClick
            // return.
            XItemDialog shown = null;
            decimal? first = null;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) => {
                shown = Application.OpenForms.OfType<XItemDialog>().FirstOrDefault(f => f.Visible);
                if(shown == null) return;
                timer.Stop();
                first = (shown as XItemNumberDialog)?.NumericUpDowns[0].Value;
                shown.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            try {
                button.PerformClick();
            } finally {
                timer.Dispose();
            }
            // If the click opened no dialog, PerformClick returns with shown still null and the
            // assertion message names the button.
            Assert.True(shown != null, button.Name + " opened no dialog");
            return first;
        }

        [Fact]
        public void TcAndRtdDialogsOpenBeforeTheFirstReadingAndAfterOneBeyondTheirRange() {
            Dmm.Options = new DmmOptions { SampleRate = 0 };
            var dmm = DmmTests.Create("UT725");
            try {
                foreach(var screen in new FormSub[] { new FormMeasure714(dmm), new FormMeasure725(dmm), new FormSource725(dmm) }) {
                    using(screen) {
                        screen.Show();
                        // Each screen gets its four TC and RTD buttons clicked before any reading;
                        // the FormMeasure714 screen stops there.
                        foreach(var button in new[] { screen.btnMeasureTC, screen.btnSourceTC, screen.btnMeasureRTD, screen.btnSourceRTD })
                            ClickAndCancel(button);
                        if(screen is FormMeasure714) continue;
                        var data = new DmmData();
                        data.Reset();
                        data.Mode = "Measure";
                        data.Func = "Freq";
                        // A Measure Freq reading of 15000 Hz lies beyond what the TC and RTD
                        // source dialogs accept, and they then open showing 9999.99 as their first
                        // number.
                        var display = new Dmm.DisplayData { Mode = "Measure", Fun = "Freq", ValStr = "15000.00", Unit = "Hz", Value = 15000, Time = DateTime.Now };
                        display.Flags.AddRange(new[] { "Measure", "Freq" });
                        screen.UpdateData(data, display);
                        Assert.Equal(9999.99m, ClickAndCancel(screen.btnSourceTC));
                        Assert.Equal(9999.99m, ClickAndCancel(screen.btnSourceRTD));
                    }
                }
            } finally {
                Dmm.Options = new DmmOptions();
            }
        }

        /// <summary>
        /// A Measure screen fed readings directly, as FormMain does on each update.
        /// </summary>
        class Screen : FormMeasure714 {
            /// <summary>
            /// The constructor shows the form at once, so every test that builds a Screen gets a
            /// visible measure screen.
            /// </summary>
            public Screen() : base(new UT714()) {
                Show();
            }

            public void Read(string valStr) {
                var data = new DmmData();
                data.Reset();
                data.Mode = "Measure";
                data.Func = "mV";
                var display = new Dmm.DisplayData { Mode = "Measure", Fun = "mV", ValStr = valStr, Unit = "mV", Time = DateTime.Now };
                // The invariant culture keeps '.' as the decimal point whatever the machine's
                // culture, so "1.101" parses as 1.101.
                display.Value = double.Parse(valStr, System.Globalization.CultureInfo.InvariantCulture);
                display.Flags.AddRange(new[] { "Measure", "mV" });
                UpdateData(data, display);
            }

            public void Export(string fileName) {
                // Exports the screen's recorded grid data to the named file; the export test
                // checks that the extension picks comma-separated or tab-separated output.
                ToExcel(fileName, ChartGridDatas, null, null);
            }
        }

        [Fact]
        public void RecordLogsUpToTheSamplePointsSkippingRepeatsAndDeleteClearsGridAndChart() {
            // Trace: 1.101 is logged, the second 1.101 is skipped as a repeat, 2.202 and 3.303
            // fill the three points, and 4.404 is shown on the LCD but not recorded, since
            // Infinite is false.
            Dmm.Options = new DmmOptions { SampleRate = 0, SamplePoints = 3, Infinite = false, SkipRepeat = true };
            try {
                using(var screen = new Screen()) {
                    foreach(var v in new[] { "1.101", "1.101", "2.202", "3.303", "4.404" })
                        screen.Read(v);
                    // Cells[3] is the Value column, fourth in the header order No., Function,
                    // Date/Time, Value.
                    Assert.Equal(new[] { "1.101", "2.202", "3.303" }, screen.Grid1.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[3].Value));
                    Assert.Equal(3, screen.CChart1.Lines[0].ShowDatas.Count);
                    Assert.Equal("4.404", screen.lcdMain.Text);
                    // ClearDatas empties both the grid rows and the chart line.
                    screen.ClearDatas();
                    Assert.Equal(0, screen.Grid1.RowCount);
                    Assert.Empty(screen.CChart1.Lines[0].ShowDatas);
                }
            } finally {
                Dmm.Options = new DmmOptions();
            }
        }

        [Fact]
        public void ExportWritesTheGridHeadersAndRowsAsCsvOrTabbedXls() {
            Dmm.Options = new DmmOptions { SampleRate = 0 };
            // A fresh folder under the temp path, removed with its files in finally.
            var dir = Path.Combine(Path.GetTempPath(), "ut71x-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try {
                using(var screen = new Screen()) {
                    screen.Read("5.505");
                    screen.Read("6.606");
                    screen.Export(Path.Combine(dir, "rec.csv"));
                    screen.Export(Path.Combine(dir, "rec.xls"));
                }
                var csv = File.ReadAllLines(Path.Combine(dir, "rec.csv"));
                Assert.Equal("No.,Function,Date/Time,Value,Unit,Flags", csv[0]);
                // One header line and one row per reading; the Date/Time field is not compared
                // because it holds the time of the reading.
                Assert.Equal(3, csv.Length);
                Assert.StartsWith("2,mV,", csv[2]);
                // The flags field is written with a trailing space, so the row ends in "Measure mV
                // ".
                Assert.EndsWith(",6.606,mV,Measure mV ", csv[2]);
                var xls = File.ReadAllLines(Path.Combine(dir, "rec.xls"));
                Assert.Equal("No.\tFunction\tDate/Time\tValue\tUnit\tFlags", xls[0]);
                // The XLS form is tab-separated text, with six fields per row like its header.
                Assert.Equal(6, xls[1].Split('\t').Length);
            } finally {
                Dmm.Options = new DmmOptions();
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void ChartIsSavedAsAPngImage() {
            Dmm.Options = new DmmOptions { SampleRate = 0 };
            var file = Path.Combine(Path.GetTempPath(), "ut71x-" + Guid.NewGuid().ToString("N") + ".png");
            try {
                using(var screen = new Screen()) {
                    screen.Read("7.707");
                    screen.Read("8.808");
                    // SaveToPiture writes the chart to the file; the format is checked through the
                    // image's RawFormat GUID, and its size must exceed 100 pixels each way.
                    screen.CChart1.SaveToPiture(file);
                }
                using(var image = Image.FromFile(file)) {
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Png.Guid, image.RawFormat.Guid);
                    Assert.True(image.Width > 100 && image.Height > 100);
                }
            } finally {
                Dmm.Options = new DmmOptions();
                File.Delete(file);
            }
        }
    }
}
