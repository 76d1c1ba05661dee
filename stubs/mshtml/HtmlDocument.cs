// Stands in for System.Windows.Forms.HtmlDocument, HtmlElement, HtmlElementEventArgs and
// HtmlElementEventHandler for the editor's code (namespace Squirrel). The document is the stand-in
// browser's page and its body is the text box: the box's mouse and key events are raised as the
// document's and the body's events, and editing commands change the box's text around its
// selection.
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Squirrel
{
    public delegate void HtmlElementEventHandler(object sender, HtmlElementEventArgs e);

    /// <summary>
    /// Only the key code and ReturnValue are carried, while the Windows Forms class also gives
    /// mouse position, buttons and modifier keys.
    /// </summary>
    public class HtmlElementEventArgs : EventArgs
    {
        public HtmlElementEventArgs(int keyPressedCode)
        {
            KeyPressedCode = keyPressedCode;
            ReturnValue = true;
        }

        public int KeyPressedCode { get; private set; }

        public bool ReturnValue { get; set; }
    }

    public class HtmlDocument
    {
        private readonly WebBrowser browser;
        private readonly TextBox box;
        private readonly object domDocument;
        private readonly HtmlElement body;

        public event HtmlElementEventHandler ContextMenuShowing;
        public event HtmlElementEventHandler MouseDown;
        public event HtmlElementEventHandler MouseUp;

        internal HtmlDocument(WebBrowser browser, object domDocument)
        {
            this.browser = browser;
            this.box = browser.Box;
            this.domDocument = domDocument;
            body = new HtmlElement(browser, "body", 0);
            box.MouseDown += delegate { raise(MouseDown); };
            box.MouseUp += delegate(object sender, MouseEventArgs e)
            {
                raise(MouseUp);
                // Handlers' ReturnValue is not read for these mouse events, unlike Windows Forms,
                // where false from a ContextMenuShowing handler stops the browser's own context
                // menu.
                if (e.Button == MouseButtons.Right)
                    raise(ContextMenuShowing);
            };
            box.KeyDown += delegate(object sender, KeyEventArgs e) { e.SuppressKeyPress = !body.OnKeyDown((int)e.KeyCode); };
        }

        public HtmlElement Body
        {
            get { return body; }
        }

        // The MSHTML side of this document (mshtml.HTMLDocumentClass).
        public object DomDocument
        {
            get { return domDocument; }
        }

        public void Write(string text)
        {
            browser.Write(text);
        }

        /// <summary>
        /// Returns an array built from a tag pattern over the page text, where Windows Forms
        /// returns an HtmlElementCollection.
        /// </summary>
        public HtmlElement[] GetElementsByTagName(string tagName)
        {
            int count = HtmlElement.FindTags(browser.DocumentText, tagName).Count;
            HtmlElement[] res = new HtmlElement[count];
            for (int i = 0; i < count; i++)
                res[i] = new HtmlElement(browser, tagName, i);
            return res;
        }

        public void ExecCommand(string command, bool showUI, object value)
        {
            // Only the commands named here and in tags do anything, and others such as Paste are
            // silently ignored. showUI is ignored, where MSHTML shows its link dialog for
            // CreateLink. Bold, Italic and the like always wrap the selection again instead of
            // toggling the format off as MSHTML does.
            switch (command)
            {
                case "Cut": box.Cut(); break;
                case "Copy": box.Copy(); break;
                case "Undo": browser.Undo(); break;
                case "Redo": browser.Redo(); break;
                case "Outdent": unwrap("<blockquote>", "</blockquote>"); break;
                default:
                    string[] t = tags(command, value);
                    if (t == null)
                        break;
                    // A block changes its kind: the h6 or p around the selection is taken off first.
                    if (command == "FormatBlock" && !unwrap("<h6>", "</h6>"))
                        unwrap("<p>", "</p>");
                    wrap(t[0], t[1]);
                    break;
            }
        }

        internal bool CommandSupported(string command)
        {
            return tags(command, "Normal") != null || Array.IndexOf(new string[] { "Cut", "Copy", "Undo", "Redo", "Outdent" }, command) >= 0;
        }

        internal bool CommandEnabled(string command)
        {
            if (!CommandSupported(command))
                return false;
            if (command == "Copy")
                return box.SelectionLength > 0;
            if (box.ReadOnly)
                return false;
            if (command == "Cut")
                return box.SelectionLength > 0;
            if (command == "Undo")
                return browser.CanUndo;
            if (command == "Redo")
                return browser.CanRedo;
            return true;
        }

        // On when the selection sits inside the command's tags.
        internal bool CommandState(string command)
        {
            string[] t = tags(command, "Normal");
            return t != null && enclosing(t[0], t[1]) != null;
        }

        private static string[] tags(string command, object value)
        {
            switch (command)
            {
                case "Bold": return new string[] { "<b>", "</b>" };
                case "Italic": return new string[] { "<i>", "</i>" };
                case "Underline": return new string[] { "<u>", "</u>" };
                case "InsertOrderedList": return new string[] { "<ol><li>", "</li></ol>" };
                case "InsertUnorderedList": return new string[] { "<ul><li>", "</li></ul>" };
                case "Indent": return new string[] { "<blockquote>", "</blockquote>" };
                case "JustifyLeft": return new string[] { "<div align=\"left\">", "</div>" };
                case "JustifyCenter": return new string[] { "<div align=\"center\">", "</div>" };
                case "JustifyRight": return new string[] { "<div align=\"right\">", "</div>" };
                case "CreateLink": return new string[] { "<a href=\"" + value + "\">", "</a>" };
                case "FormatBlock":
                    // "Normal" is a paragraph, "Heading 6" is h6.
                    string v = Convert.ToString(value);
                    string tag = v == "Normal" ? "p" : "h" + v.Substring(v.Length - 1);
                    return new string[] { "<" + tag + ">", "</" + tag + ">" };
            }
            return null;
        }

        private void wrap(string open, string close)
        {
            int start = box.SelectionStart;
            string sel = box.SelectedText;
            box.SelectedText = open + sel + close;
            box.Select(start + open.Length, sel.Length);
        }

        // Takes the tags off the selection, or off the pair around it.
        private bool unwrap(string open, string close)
        {
            int start = box.SelectionStart;
            string sel = box.SelectedText;
            if (sel.Length >= open.Length + close.Length && sel.StartsWith(open, StringComparison.OrdinalIgnoreCase)
                && sel.EndsWith(close, StringComparison.OrdinalIgnoreCase))
            {
                string inner = sel.Substring(open.Length, sel.Length - open.Length - close.Length);
                box.SelectedText = inner;
                box.Select(start, inner.Length);
                return true;
            }
            int[] at = enclosing(open, close);
            if (at == null)
                return false;
            box.Select(at[1], close.Length);
            box.SelectedText = "";
            box.Select(at[0], open.Length);
            box.SelectedText = "";
            box.Select(start - open.Length, sel.Length);
            return true;
        }

        // Where the tags around the selection are: the nearest open tag before it with no close
        // tag between, and the nearest close tag after it with no open tag between.
        private int[] enclosing(string open, string close)
        {
            string text = box.Text;
            int start = box.SelectionStart;
            int end = start + box.SelectionLength;
            int o = start == 0 ? -1 : text.LastIndexOf(open, start - 1, StringComparison.OrdinalIgnoreCase);
            int c = start == 0 ? -1 : text.LastIndexOf(close, start - 1, StringComparison.OrdinalIgnoreCase);
            int c2 = text.IndexOf(close, end, StringComparison.OrdinalIgnoreCase);
            int o2 = text.IndexOf(open, end, StringComparison.OrdinalIgnoreCase);
            if (o < 0 || o < c || c2 < 0 || (o2 >= 0 && o2 < c2))
                return null;
            return new int[] { o, c2 };
        }

        private void raise(HtmlElementEventHandler handler)
        {
            if (handler != null)
                handler(this, new HtmlElementEventArgs(0));
        }
    }

    // An element of the page, found by its tag name and its place among the tags of that name.
    public class HtmlElement
    {
        private readonly WebBrowser browser;
        private readonly string tagName;
        private readonly int index;

        public event HtmlElementEventHandler KeyDown;

        internal HtmlElement(WebBrowser browser, string tagName, int index)
        {
            this.browser = browser;
            this.tagName = tagName;
            this.index = index;
        }

        // Only the body's HTML is held apart from the page, in the text box.
        public string InnerHtml
        {
            get
            {
                // Any other element throws, where the Windows Forms element gives its inner HTML.
                if (!isBody)
                    throw new NotSupportedException();
                return browser.Box.Text;
            }
            set
            {
                if (!isBody)
                    throw new NotSupportedException();
                browser.Box.Text = value;
            }
        }

        public void SetAttribute(string attributeName, string value)
        {
            string page = browser.DocumentText;
            Match tag = find(page);
            if (tag == null)
                return;
            string newAttr = " " + attributeName + "=\"" + value + "\"";
            Match attr = attrRegex(attributeName).Match(tag.Value);
            string newTag = attr.Success
                ? tag.Value.Substring(0, attr.Index) + newAttr + tag.Value.Substring(attr.Index + attr.Length)
                : tag.Value.Insert(1 + tagName.Length, newAttr);
            browser.DocumentText = page.Substring(0, tag.Index) + newTag + page.Substring(tag.Index + tag.Length);
        }

        // The attribute's value, or null when the tag does not have it.
        internal string GetAttribute(string attributeName)
        {
            // Windows Forms gives an empty string for a missing attribute, while this gives null.
            Match tag = find(browser.DocumentText);
            Match attr = tag == null ? Match.Empty : attrRegex(attributeName).Match(tag.Value);
            return attr.Success ? attr.Groups[1].Value.Trim('"', '\'') : null;
        }

        // Raises KeyDown; false when a handler cancelled the key.
        internal bool OnKeyDown(int keyCode)
        {
            HtmlElementEventArgs e = new HtmlElementEventArgs(keyCode);
            if (KeyDown != null)
                KeyDown(this, e);
            return e.ReturnValue;
        }

        internal static MatchCollection FindTags(string page, string tagName)
        {
            return Regex.Matches(page, "<" + Regex.Escape(tagName) + @"\b[^>]*>", RegexOptions.IgnoreCase);
        }

        private bool isBody
        {
            get { return string.Equals(tagName, "body", StringComparison.OrdinalIgnoreCase); }
        }

        private Match find(string page)
        {
            MatchCollection tags = FindTags(page, tagName);
            return index < tags.Count ? tags[index] : null;
        }

        private static Regex attrRegex(string attributeName)
        {
            return new Regex(@"\s" + Regex.Escape(attributeName) + @"\s*=\s*(""[^""]*""|'[^']*'|[^\s>]*)", RegexOptions.IgnoreCase);
        }
    }
}
