using System;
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
            SplashScreen.BeginDisplay();
            Application.Run(new MainForm());
        }
    }
}
