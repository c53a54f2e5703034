/*
 * UT725 measure screen: its toolbars show every plain button, and the two TC buttons open dialogs
 * whose starting values come from the last reading. On OK each dialog's choices go to the meter as
 * a measure or source command; with no reading yet the dialogs start empty and the cold-junction
 * range is in ℃.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Work;
using XP.Misc;

namespace UT71X
{
    public partial class FormMeasure725 : FormMeasure
    {
        public FormMeasure725(Dmm dmm) : base(dmm)
        {
            InitializeComponent();
        }

        protected override void InitControl()
        {
            base.InitControl();

            // Show only the buttons of the toolbars
            foreach (ToolStripItem item in toolStripCmdMeasure.Items)
                item.Visible = item.GetType().Name == typeof(ToolStripButton).Name;
            // Matching is by exact type name, so separators and any other item type, even a
            // ToolStripButton subclass, are hidden.
            foreach (ToolStripItem item in toolStripCmdSource.Items)
                item.Visible = item.GetType().Name == typeof(ToolStripButton).Name;
        }

        /// <summary>
        /// The chosen type and unit are sent to the meter only on OK; the dialog is disposed either
        /// way.
        /// </summary>
        protected override void btnMeasureTC_Click(object sender, EventArgs e)
        {
            ItemContent cntType = new ItemContent("Type", new List<string>() { "R", "S", "K", "E", "J", "T", "N", "B", "L", "U", "XK", "BP" });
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
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Dmm.CmdMeasureTC(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text);
            }
            // A dialog shown with ShowDialog is not disposed when it closes, so it is disposed
            // here.
            dlg.Dispose();
        }
        protected override void btnSourceTC_Click(object sender, EventArgs e)
        {
            ItemContent cntType = new ItemContent("Type", new List<string>() { "R", "S", "K", "E", "J", "T", "N", "B", "L", "U", "XK", "BP" });
            ItemContent cntUnit = new ItemContent("Unit", new List<string>() { "℃", "℉" });

            // The cold range follows the last reading's unit; with no reading, DmmData?.Unit is
            // null and the ℃ bounds are used.
            double min = 0;
            double max = 0;
            if (DmmData?.Unit == "℉")
            {
                min = Misc.C2F(TC_Cold_Min);
                max = Misc.C2F(TC_Cold_Max);
            }
            else
            {
                min = TC_Cold_Min;
                max = TC_Cold_Max;
            }
            NumberContent cntCold = new NumberContent("COLD", new NumberContent.DoubleRange(min, max));
            NumberContent cntTemperature = new NumberContent("TEMP", new NumberContent.DoubleRange(-9999.99, 9999.99));

            // Temperature is listed first, so it is NumericUpDowns[0] and COLD is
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
                // An empty cold value leaves the box unchanged; otherwise its last character is
                // dropped before parsing, so "23.5C" gives 23.5.
                if (DmmData.TC.Cold != string.Empty)
                    dlg.NumericUpDowns[1].Value = Convert.ToDecimal(DmmData.TC.Cold.Substring(0, DmmData.TC.Cold.Length - 1));
            }

            // Switching the unit resets the COLD bounds, and NumericUpDown pulls its current value
            // into the new range.
            dlg.ComboBoxes[1].SelectedIndexChanged += (sender2, e2) =>
            {
                ComboBox cb = sender2 as ComboBox;
                string s = cb.Text;
                if (s == "℉")
                {
                    dlg.NumericUpDowns[1].Minimum = Convert.ToDecimal(Misc.C2F(TC_Cold_Min));
                    dlg.NumericUpDowns[1].Maximum = Convert.ToDecimal(Misc.C2F(TC_Cold_Max));
                }
                else
                {
                    dlg.NumericUpDowns[1].Minimum = Convert.ToDecimal(TC_Cold_Min);
                    dlg.NumericUpDowns[1].Maximum = Convert.ToDecimal(TC_Cold_Max);
                }
            };

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Temperature is passed before the cold value.
                Dmm.CmdSourceTC(dlg.ComboBoxes[0].Text, dlg.ComboBoxes[1].Text, Convert.ToDouble(dlg.NumericUpDowns[0].Value), Convert.ToDouble(dlg.NumericUpDowns[1].Value));
            }
            dlg.Dispose();
        }
    }
}
