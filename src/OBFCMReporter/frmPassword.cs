using System;
using System.Windows.Forms;

namespace OBFCMReporter
{
    public partial class frmPassword : Form
    {
        /// <summary>
        /// Dialog to enter the password for config editing.
        /// </summary>
        public frmPassword()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event after the button is pressed. Sets DialogResult to OK if the password is correct.
        /// </summary>
        /// <param name="sender">object: The sender of the event.</param>
        /// <param name="e">EventArgs: The Event arguments of the event.</param>
        private void btnPassword_Click(object sender, EventArgs e)
        {
            if (txtPassword.Text == "CONFIG_PASSWORD_PLACEHOLDER")
                DialogResult = DialogResult.OK;
            // The dialog always closes. DialogResult stays at its default unless the entered text
            // matched, so the caller sees OK only for a match.
            Close();
        }
    }
}
