using System;
using System.Windows.Forms;

namespace DranoNoUI
{
    /// <summary>
    /// Starts the workbench.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Opens the main window with the licence the program has (no key: DranoNoLicense with no
        /// ExtendedLicense) and the splash picture. args[0], when it names a file, is opened.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            Application.ThreadException += MainForm.OnThreadException;
            Application.Run(new MainForm(args, new DranoNoLicense(), Resource1.Splash));
        }
    }
}
