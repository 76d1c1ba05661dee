// Stands in for the SplashScreenControl library's SplashScreen: a small borderless window the start
// shows with BeginDisplay() before Application.Run, on the same thread, which the main window
// closes with EndDisplay(); Instance.Visible tells whether it is still up.
using System.Drawing;
using System.Windows.Forms;

namespace SplashScreenControl {
    public class SplashScreen : Form {
        private static SplashScreen instance;

        public static SplashScreen Instance {
            get {
                if (instance == null) {
                    instance = new SplashScreen();
                }
                return instance;
            }
        }

        private SplashScreen() {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Size = new Size(320, 120);
            BackColor = Color.White;
            Label label = new Label();
            label.Dock = DockStyle.Fill;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.Text = "Loading...";
            Controls.Add(label);
        }

        public static void BeginDisplay() {
            Instance.Show();
            // The main window is built next on this same thread, so the splash is painted now.
            Application.DoEvents();
            Instance.Refresh();
        }

        public static void EndDisplay() {
            if (instance != null) {
                instance.Close();
                instance = null;
            }
        }
    }
}
