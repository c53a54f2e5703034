/*
 * UT715 measure screen; after the base InitControl it makes the named measure and source buttons
 * visible, one fewer source button than FormSource715.
 */
using System.Windows.Forms;

using Work;
using XP.Misc;

namespace UT71X
{
    public partial class FormMeasure715 : FormMeasure
    {
        public FormMeasure715(Dmm dmm) : base(dmm)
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
            btnSourcePulse.Visible = true;
        }
    }
}
