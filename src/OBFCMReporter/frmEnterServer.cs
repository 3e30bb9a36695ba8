using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace OBFCMReporter
{
    public partial class frmEnterServer : Form
    {
        /// <summary>
        /// Gets the Strings as entered from the user.
        /// </summary>
        public List<string> strlist;

        /// <summary>
        /// Form that allows entering encrypted data, which is decrypted into strlist line by line.
        /// </summary>
        public frmEnterServer()
        {
            strlist = new List<string>();


            InitializeComponent();
        }

        /// <summary>
        /// Event is raised when the button is clicked.
        /// Will try to decrypt the input and add it into strlist.
        /// </summary>
        /// <param name="sender">object: the raising object.</param>
        /// <param name="e">EventArgs: the event arguments of the raising event.</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failure here, whether in decryption or a null result, is caught below and
                // reported as Cancel. The dialog never throws to its caller.
                string data = Form1.Decrypt(txtInput.Text, Form1.GetLosenord());
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries keeps "\r\n" endings and
                // blank lines from adding empty strings. For example, "a\r\n\r\nb" yields ["a",
                // "b"].
                strlist.AddRange(data.Split(new char [] {'\n', '\r'}, StringSplitOptions.RemoveEmptyEntries));
                DialogResult = DialogResult.OK;

            }
            catch (Exception)
            {
                // strlist keeps whatever it held before. On failure, nothing is added.
                DialogResult = DialogResult.Cancel;
            }
            Close();
        }
    }
}
