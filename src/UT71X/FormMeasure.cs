/*
 * Base measure screen: it shows the common display through FormSub and, for resistance readings,
 * also puts the HOLD and REL flags in the two top LCD fields.
 */
using System;
using System.Windows.Forms;

using Work;

namespace UT71X
{
    public partial class FormMeasure : FormSub
    {
        public FormMeasure(Dmm dmm) : base(dmm)
        {
            InitializeComponent();
        }

        public FormMeasure()
        {
            InitializeComponent();
        }

        protected override void showInfo(DmmData data, Dmm.DisplayData displayData)
        {
            base.showInfo(data, displayData);

            if (data.Func == "RES")
            {
                lcdTop1Left.Text = displayData.Flags[1]; // HOLD
                lcdTop1Right.Text = displayData.Flags[2]; // REL
            }
        }
    }
}
