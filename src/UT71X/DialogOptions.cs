using System.Windows.Forms;

namespace UT71X
{
    /// <summary>
    /// Language index order is 0 = Default, 1 = English, 2 = 中文; FormMain.btnOptions_Click maps
    /// the same indexes to language IDs.
    /// </summary>
    public partial class DialogOptions : Form
    {
        public DialogOptions()
        {
            InitializeComponent();
        }
    }
}
