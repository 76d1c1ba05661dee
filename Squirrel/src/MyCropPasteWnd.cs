/*
 * Watches paste messages on a TextBox, or on the inner edit of a ComboBox. When the clipboard text
 * has leading or trailing whitespace, it pastes the trimmed text instead. The constructor attaches
 * this NativeWindow to the right handle with AssignHandle, using GetComboBoxInfo to reach a combo
 * box's edit. WndProc handles only that trimmed case itself and returns without calling the base;
 * every other message goes to base.WndProc.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

#region Squirrel
namespace Squirrel {
    public class MyCropPasteWnd : NativeWindow {

        #region PInvoke for ComboBox

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct ComboBoxInfo {
            public int cbSize;
            public RECT rcItem;
            public RECT rcButton;
            public int stateButton;
            public IntPtr hwndCombo;
            public IntPtr hwndEdit;
            public IntPtr hwndList;

        }

        [DllImport("user32")]
        private static extern bool GetComboBoxInfo(IntPtr hwndCombo, ref ComboBoxInfo info);

        #endregion

        /// <summary>
        /// Win32 message sent to an edit control to paste clipboard contents.
        /// </summary>
        private const int WM_PASTE = 0x302;

        /// <summary>
        /// Managed control used to apply the trimmed paste. For combo boxes it comes from the
        /// edit's handle through Control.FromChildHandle.
        /// </summary>
        private Control control;

        public MyCropPasteWnd(Control control) {
            if (control is ComboBox) {
                //We need to get handle of inner edit to process clear paste
                ComboBoxInfo cbInfo = new ComboBoxInfo();
                // GetComboBoxInfo requires cbSize to be set to the structure's size before the
                // call.
                cbInfo.cbSize = Marshal.SizeOf(cbInfo);
                // Without user32 (Mono) the combo box's own handle takes the edit's place.
                try { GetComboBoxInfo(control.Handle, ref cbInfo); }
                catch (EntryPointNotFoundException) { cbInfo.hwndEdit = control.Handle; }
                this.control = Control.FromChildHandle(cbInfo.hwndEdit); //wrapper only used for Edit and List
                // From here on, messages sent to the edit handle pass through this WndProc.
                AssignHandle(cbInfo.hwndEdit);
            }
            else {
                this.control = control;
                AssignHandle(control.Handle);
            }
        }

        protected override void WndProc(ref Message m) {
            if (m.Msg == WM_PASTE) {
                IDataObject iData = Clipboard.GetDataObject();
                if (iData.GetDataPresent(DataFormats.Text)) {
                    string clipboard = iData.GetData(DataFormats.Text).ToString();
                    // Example: " abc\n" is pasted as "abc". Text with no surrounding whitespace
                    // takes the normal paste path below.
                    if (clipboard != clipboard.Trim()) {   ////crop args only
                        clipboard = clipboard.Trim();
                        if (control is TextBox) {
                            TextBox tb = control as TextBox;
                            tb.Paste(clipboard);
                            return;
                        }
                        if (control is ComboBox) {
                            ComboBox cb = control as ComboBox;
                            string newStr = "";
                            // Builds the text as the part before the selection, then the
                            // clipboard, then the part after the selection, and puts the caret
                            // after the pasted part. Example: Text "hello", SelectionStart 2,
                            // SelectionLength 1, clipboard "XY" gives "heXYlo" with the caret at
                            // 4.
                            if (cb.Text.Length > 0) {
                                if (cb.SelectionStart > 0) {
                                    newStr = cb.Text.Substring(0, cb.SelectionStart);
                                }
                                newStr += clipboard;
                                int l = newStr.Length;
                                newStr += cb.Text.Substring(cb.SelectionStart + cb.SelectionLength);
                                cb.Text = newStr;
                                cb.SelectionStart = l;
                                cb.SelectionLength = 0;
                            }
                            else {
                                // With an empty box the text becomes the clipboard and the caret
                                // goes to its end.
                                newStr = clipboard;
                                cb.Text = newStr;
                                cb.SelectionStart = cb.Text.Length;
                                cb.SelectionLength = 0;
                            }
                            return;
                        }
                    }
                }
            }
            base.WndProc(ref m);
        }
    }
}
#endregion
