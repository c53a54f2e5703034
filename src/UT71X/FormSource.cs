/*
 * Base source screen: it shows the common display through FormSub and, for resistance readings,
 * puts only the HOLD flag in the top-left LCD field.
 */
using System;
using System.Windows.Forms;

using Work;

namespace UT71X
{
    public partial class FormSource: FormSub
    {
        public FormSource(Dmm dmm)
            : base(dmm)
        {
            InitializeComponent();
        }

        public FormSource()
        {
            InitializeComponent();
        }

        protected override void showInfo(DmmData data, Dmm.DisplayData displayData)
        {
            base.showInfo(data, displayData);

            if (data.Func == "RES")
            {
                lcdTop1Left.Text = displayData.Flags[1]; // HOLD
            }
        }
    }
}
