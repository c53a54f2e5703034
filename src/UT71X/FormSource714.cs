/*
 * UT714 source screen; after the base InitControl runs it makes visible the named measure and
 * source buttons, the same set FormMeasure714 shows.
 */
using System.Windows.Forms;

using Work;

namespace UT71X
{
    public partial class FormSource714 : FormSource
    {
        public FormSource714(Dmm dmm)
            : base(dmm)
        {
            InitializeComponent();
        }

        protected override void InitControl()
        {
            // Runs first, so the visibility set below overrides the base.
            base.InitControl();

            btnMeasureMill.Visible = true;
            btnMeasureVolt.Visible = true;
            btnMeasureRes.Visible = true;
            btnMeasureTC.Visible = true;
            btnMeasureRTD.Visible = true;
            btnMeasureCont.Visible = true;

            btnSourceMill.Visible = true;
            btnSourceVolt.Visible = true;
            btnSourceRes.Visible = true;
            btnSourceTC.Visible = true;
            btnSourceRTD.Visible = true;
        }
    }
}
