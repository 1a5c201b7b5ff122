using System;
using System.Reflection;
using System.Windows.Forms;

using QuaroRix.Utilities;

namespace QuaroRix.Forms
{
    /// <summary>
    /// Small dialog that asks the user for one line of text. The caller sets str_Text (and the
    /// caption through Text) before ShowDialog; the text box starts with that value, and OK writes
    /// the edited text back into str_Text and returns DialogResult.OK. Cancel leaves str_Text as
    /// it was.
    /// </summary>
    public partial class InputBox : Form
    {
        /// <summary>
        /// The text shown when the dialog opens, and the text entered once OK is clicked.
        /// </summary>
        public string str_Text = "";

        public InputBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the current str_Text with all of it selected, so typing replaces it.
        /// </summary>
        private void InputBox_Load(object sender, EventArgs e)
        {
            try
            {
                tbx_Input.Text = str_Text;
                tbx_Input.SelectAll();
                tbx_Input.Focus();
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                str_Text = tbx_Input.Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
