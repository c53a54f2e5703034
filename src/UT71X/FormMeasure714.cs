/*
 * UT714 measure screen; after the base InitControl runs it makes visible the named measure and
 * source buttons, the same set FormSource714 shows.
 */
using System.Windows.Forms;

using Work;
using XP.Misc;

namespace UT71X
{
    public partial class FormMeasure714 : FormMeasure
    {
        public FormMeasure714(Dmm dmm)
            : base(dmm)
        {
            InitializeComponent();
        }

        protected override void InitControl()
        {
            // Runs first, so the visibility set below overrides whatever the base sets.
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
