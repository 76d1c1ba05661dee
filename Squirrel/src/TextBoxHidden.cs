/*
 * Hands out one shared TextBox, making a new one on first use or after the previous one was
 * disposed.
 */
using System.Windows.Forms;

namespace Squirrel {
    public class TextBoxHidden {
        private static TextBox m_control = null;

        public static TextBox GetControl() {
            if (m_control == null || m_control != null && m_control.IsDisposed) {
                m_control = new TextBox();
            }
            return m_control;
        }

        public TextBoxHidden() {
        }
    }
}
