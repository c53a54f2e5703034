/*
 * A form variant built on FormSource that shows only plain buttons on its two command toolbars. It
 * replaces the thermocouple measure and source handlers with dialogs for type and unit, plus
 * temperature and cold-junction values when sourcing. Both dialogs preselect from the base class's
 * DmmData and DisplayData when a reading exists. They pass the confirmed choices to the Dmm
 * command methods.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using XP.Misc;

using Work;


namespace UT71X
{
    public class FormSource725 : FormSource
    {
        /// <summary>
        /// The device object goes to the base form before the designer setup runs.
        /// </summary>
        public FormSource725(Dmm dmm)
            : base(dmm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// The base setup runs first, so its toolbar items exist before they are filtered here.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();

            // The type names are compared, so only items whose runtime type is exactly
            // ToolStripButton stay visible; separators, drop-downs and subclasses are hidden.
            foreach (ToolStripItem item in this.toolStripCmdMeasure.Items)
                item.Visible = (typeof(ToolStripButton).Name == item.GetType().Name);
            foreach (ToolStripItem item in this.toolStripCmdSource.Items)
                item.Visible = (typeof(ToolStripButton).Name == item.GetType().Name);
        }

        protected override void btnMeasureTC_Click(object sender, EventArgs e)
        {
            ItemContent cntType = new ItemContent("Type", new List<string>() {
                "R",
                "S",
                "K",
                "E",
                "J",
                "T",
                "N",
                "B",
                "L",
                "U",
                "XK",
                "BP"
            });

            ItemContent cntUnit = new ItemContent("Unit", new List<string>() { "℃", "℉" });

            XItemDialog dlg = new XItemDialog(new List<ItemContent>() { cntType, cntUnit });
            dlg.Height = 160;
            dlg.Text = "Measure: TC";
            // The last reading, once one has arrived, gives the preselected type and unit.
            if (DmmData != null)
            {
                dlg.ComboBoxes[0].Text = DmmData.TC.Type;
                dlg.ComboBoxes[1].Text = DisplayData.Unit;
            }
            // Nothing is sent when the dialog is cancelled.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The type and unit go to the device as the combo boxes' text, so a typed value
                // passes unchecked by the list.
                Dmm.CmdMeasureTC(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text);
            }
        }

        protected override void btnSourceTC_Click(object sender, EventArgs e)
        {
            ItemContent cntType = new ItemContent("Type", new List<string>() {
                "R",
                "S",
                "K",
                "E",
                "J",
                "T",
                "N",
                "B",
                "L",
                "U",
                "XK",
                "BP"
            });

            ItemContent cntUnit = new ItemContent("Unit", new List<string>() { "℃", "℉" });

            double min = 0;
            double max = 0;
            // The COLD limits follow the last reading's unit: ℉ converts both Celsius limits with
            // C2F, and any other unit, or no reading at all (null is not "℉"), keeps them in
            // Celsius.
            min = DmmData?.Unit == "℉" ? Misc.C2F(TC_Cold_Min) : TC_Cold_Min;
            max = DmmData?.Unit == "℉" ? Misc.C2F(TC_Cold_Max) : TC_Cold_Max;

            NumberContent cntCold = new NumberContent("COLD", new NumberContent.DoubleRange(min, max));
            NumberContent cntTemperature = new NumberContent("TEMP", new NumberContent.DoubleRange(-9999.99, 9999.99));

            // The list order fixes the indexes: TEMP is NumericUpDowns[0] and COLD is
            // NumericUpDowns[1].
            XItemNumberDialog dlg = new XItemNumberDialog(new List<ItemContent>() { cntType, cntUnit }, new List<NumberContent>() { cntTemperature, cntCold });
            dlg.Height = 230;
            dlg.Text = "Measure: TC";
            // The last reading, once one has arrived, gives the starting values; one outside the
            // TEMP range starts at the nearer bound.
            if (DmmData != null)
            {
                dlg.ComboBoxes[0].Text = DmmData.TC.Type;
                dlg.ComboBoxes[1].Text = DmmData.Unit;
                dlg.NumericUpDowns[0].Value = Convert.ToDecimal(Misc.Bound(-9999.99, DisplayData.Value, 9999.99));
                // The last character of the stored cold text is dropped before parsing; an empty
                // string is skipped because Substring(0, -1) would throw.
                if (DmmData.TC.Cold != string.Empty)
                    dlg.NumericUpDowns[1].Value = Convert.ToDecimal(DmmData.TC.Cold.Substring(0, DmmData.TC.Cold.Length - 1));
            }

            // The handler is attached after the preset values, so only later unit changes reach
            // it; it swaps the COLD limits but leaves the entered number unconverted.
            dlg.ComboBoxes[1].SelectedIndexChanged += delegate(object sender2, EventArgs e2)
            {
                ComboBox cmb = (ComboBox)sender2;
                switch (cmb.Text)
                {
                    case "℉":
                        dlg.NumericUpDowns[1].Minimum = Convert.ToDecimal(Misc.C2F(TC_Cold_Min));
                        dlg.NumericUpDowns[1].Maximum = Convert.ToDecimal(Misc.C2F(TC_Cold_Max));
                        break;
                    default:
                        dlg.NumericUpDowns[1].Minimum = Convert.ToDecimal(TC_Cold_Min);
                        dlg.NumericUpDowns[1].Maximum = Convert.ToDecimal(TC_Cold_Max);
                        break;
                }
            };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // The arguments are type, unit, TEMP and COLD in that order, with both numbers
                // turned from decimal to double.
                Dmm.CmdSourceTC(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text, Convert.ToDouble(dlg.NumericUpDowns[0].Value), Convert.ToDouble(dlg.NumericUpDowns[1].Value));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The container made in InitializeComponent is released only on an explicit dispose,
            // not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The container created here is the one Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "FormSource725";
        }
    }
}
