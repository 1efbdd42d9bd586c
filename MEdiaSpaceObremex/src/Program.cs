using System;
using System.Windows.Forms;

namespace MEdiaSpaceObremex
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before the first window is created, so before the form is constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CombinedForm());
        }
    }
}
