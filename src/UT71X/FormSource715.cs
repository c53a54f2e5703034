using System;
using System.Windows.Forms;

using Work;
using XP.Misc;

namespace UT71X
{
    public partial class FormSource715 : FormSource
    {
        public FormSource715(Dmm dmm)
            : base(dmm)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Same as the 715 measure screen's set, plus the frequency source button.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();

            btnMeasureMill.Visible = true;
            btnMeasureVolt.Visible = true;
            btnMeasuremA.Visible = true;
            btnMeasureLoop.Visible = true;
            btnMeasureFreq.Visible = true;
            btnMeasureCont.Visible = true;

            btnSourceMill.Visible = true;
            btnSourceVolt.Visible = true;
            btnSourcemA.Visible = true;
            btnSourceSIM.Visible = true;
            btnSourceFreq.Visible = true;
            btnSourcePulse.Visible = true;
        }

        // Default Decimal: 6 for freq, else 2
        protected override void btnSourceFreq_Click(object sender, EventArgs e)
        {
            // Prefills the current reading only when the display is in Freq; otherwise the dialog
            // starts at 0.
            double value = 0;
            if (DisplayData != null && DisplayData.Fun == "Freq")
            {
                value = DisplayData.Value;
            }

            // Accepted range is 0 to 20000.
            XNumberDialog dlg = new XNumberDialog(value, 0, 20000);
            dlg.Text = "Source: FREQ";
            dlg.numericUpDown1.DecimalPlaces = 6;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                value = dlg.Value;
                Dmm.CmdSourceFreq(value);
            }
        }
    }
}
