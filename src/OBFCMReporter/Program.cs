/*
 * Logs startup and the executing assembly's full name, sets visual styles and the text rendering
 * default, then runs the main form.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace OBFCMReporter {
    internal static class Program
    {
        /// <summary>
        /// The entry point of the program.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Log.Instance.Info("Starting OBF-CM-Reporter Application from entry point Main");

            Log.Instance.Info("Running Version: " + Assembly.GetExecutingAssembly()?.ToString());
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Run blocks on the message loop until Form1 closes, so Main returns only then.
            Application.Run(new Form1());
        }
    }
}
