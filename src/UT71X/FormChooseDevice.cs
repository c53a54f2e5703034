using System.Windows.Forms;

namespace UT71X
{
    /// <summary>
    /// The caller fills cbbDevices and reads its SelectedIndex after OK.
    /// </summary>
    public partial class FormChooseDevice : Form
    {
        public FormChooseDevice()
        {
            InitializeComponent();
        }
    }
}
