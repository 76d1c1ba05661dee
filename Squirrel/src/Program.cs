using System;
using System.Threading;
using System.Windows.Forms;
using SplashScreenControl;

namespace Squirrel
{
    static class Program
    {
        /// <summary>
        /// The splash screen stays up until MainForm is first shown (see MainForm.OnShown).
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // As on .NET Framework: an error in a command shows its dialog, where Abort ends the program.
            Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort)
                    Environment.Exit(0);
            };
            SplashScreen.BeginDisplay();
            Application.Run(new MainForm());
        }
    }
}
