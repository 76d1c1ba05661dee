/*
 * Inspects key-down and key-up messages before they are dispatched, sends Tab, the paste chords
 * Ctrl+V and Shift+Insert, and F5 to the assigned handler delegates, and otherwise lets messages
 * through. It tracks Shift and Control itself from the key messages it sees, so paste and
 * Shift+Tab are only recognised after this filter has seen the modifier go down. The owner sets
 * IsDhtmlFocused and IsChildlistMode to turn on most of the handling. When both are set, every key
 * other than navigation, Apps and Escape is swallowed.
 */
using System;
using System.Windows.Forms;

namespace Squirrel
{
    class MyMsgFilter : IMessageFilter
    {
        public const int VK_TAB = 0x09;
        public const int VK_SHIFT = 0x10;
        public const int VK_CONTROL = 0x11;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x0101;
        public const int WM_PASTE = 0x0302;

        public const int VK_END = 0x23;
        public const int VK_HOME = 0x24;
        public const int VK_LEFT = 0x25;
        public const int VK_UP = 0x26;
        public const int VK_RIGHT = 0x27;
        public const int VK_DOWN = 0x28;
        public const int VK_APPS = 0x5d;
        public const int VK_ESCAPE = 0x1B;
        public const int VK_INSERT = 0x2D;
        public const int VK_F5 = 0x74;

        /// <summary>
        /// The value each handler returns becomes the filter's result, so a handler that returns
        /// true consumes the key.
        /// </summary>
        public OnTabPressed tabPressedHandler;
        public OnPasteText pasteTextHandler;
        public OnF5 f5Handler;
        public KeysHandler keysHandler;

        /// <summary>
        /// Set by the owner; the general key, Tab and paste handlers run only while this is true.
        /// </summary>
        public bool IsDhtmlFocused = false;
        public IntPtr DhtmlControlHandle = IntPtr.Zero;
        public bool IsChildlistMode = false;

        /// <summary>
        /// Set on the modifier's key-down and cleared on its key-up.
        /// </summary>
        private bool m_isShiftPressed = false;
        private bool m_isControlPressed = false;

        #region IMessageFilter Members

        // Returns true to filter the message and stop it from being dispatched; 
        // returns false to allow the message to continue to the next filter or control.
        public bool PreFilterMessage(ref Message m)
        {
            int keyCode = (int)m.WParam;
            // The key is blocked unless its code is in 0x23..0x28 (End, Home, the arrows), Apps or
            // Escape; for example 'A' (0x41) is swallowed in child-list mode with DHTML focus,
            // while Left (0x25) passes.
            bool isBlockedKey = IsDhtmlFocused && IsChildlistMode &&
                (keyCode < VK_END || keyCode > VK_DOWN) && keyCode != VK_APPS && keyCode != VK_ESCAPE;
            
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                    // keysHandler gets the first chance at every key while DHTML is focused; when
                    // it returns true, the later branches, modifier tracking included, are
                    // skipped.
                    if (IsDhtmlFocused && keysHandler != null && keysHandler(keyCode))
                    {
                        return true;
                    }
                    else if (keyCode == VK_TAB)
                    {
                        // With no focus or no handler, Tab falls through and is dispatched
                        // normally.
                        if (IsDhtmlFocused && tabPressedHandler != null)
                        {
                            return tabPressedHandler(m_isShiftPressed);
                        }
                    }
                    else if ((keyCode == 'V' && m_isControlPressed)
                        || (keyCode == VK_INSERT && m_isShiftPressed))
                    {
                        // Reached for 'V' (0x56) with Control down or Insert with Shift down; the
                        // key code tells the handler which chord fired.
                        if (IsDhtmlFocused && pasteTextHandler != null)
                        {
                            return pasteTextHandler(keyCode);
                        }
                    }
                    else if (keyCode == VK_F5)
                    {
                        // Unlike the other handlers, F5 does not require DHTML focus.
                        if(f5Handler != null)
                        {
                            return f5Handler();
                        }
                    }
                    else if (keyCode == VK_SHIFT)
                    {
                        m_isShiftPressed = true;                        
                    }
                    else if (keyCode == VK_CONTROL)
                    {
                        m_isControlPressed = true;
                    }
                    else if (isBlockedKey)
                    {
                        // Shift and Control key-downs are caught by the earlier branches, so they
                        // are never blocked here.
                        return true;
                    }
                    break;
                case WM_KEYUP:
                    if (IsDhtmlFocused && keysHandler != null && keysHandler(keyCode))
                    {
                        return true;
                    }
                    else if (keyCode == VK_SHIFT)
                    {
                        m_isShiftPressed = false;
                    }
                    else if (keyCode == VK_CONTROL)
                    {
                        m_isControlPressed = false;
                    }
                    else if (isBlockedKey)
                    {
                        return true;
                    }
                    break;
            }
            // Other message types and keys that no branch consumes continue to dispatch.
            return false;
        }

        #endregion
    }
}
