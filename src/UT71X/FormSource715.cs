/*
 * UT715 source screen; after the base InitControl runs it makes the named measure and source
 * buttons visible, including btnSourceFreq, which FormMeasure715 leaves as the base sets it.
 */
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

        protected override void InitControl()
        {
            // Runs first, so the visibility set below takes effect last.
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
    }
}
