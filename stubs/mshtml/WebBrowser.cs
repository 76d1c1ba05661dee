// Stands in for System.Windows.Forms.WebBrowser (the Internet Explorer control). It is in
// namespace Squirrel, so the editor's code binds to it instead of the Windows Forms type.
// Nothing is rendered: the page is held as HTML text and the body's HTML is shown in an
// editable multi-line text box. Loading is immediate, so the browser is never busy.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Squirrel
{
    public class WebBrowser : Control
    {
        internal readonly TextBox Box = new TextBox();
        private readonly HtmlDocument document;
        private readonly mshtml.HTMLDocumentClass domDocument;
        // The page around the body's HTML: up to the end of the body tag, and from </body> on.
        private string head = "";
        private string tail = "";
        // A Write after a finished load starts a new page; further writes add to it.
        private bool writing;
        // Undo and Redo keep the box's earlier texts: Mono's own text box undo loses line breaks.
        private readonly Stack<string> undo = new Stack<string>();
        private readonly Stack<string> redo = new Stack<string>();
        private string lastText = "";
        private bool restoring;

        public WebBrowser()
        {
            Box.Multiline = true;
            Box.AcceptsReturn = true;
            Box.ScrollBars = ScrollBars.Vertical;
            Box.HideSelection = false;
            // No menu of the text box's own: the editor shows its menu on ContextMenuShowing.
            Box.ContextMenu = new ContextMenu();
            // Editable once the document's designMode is "on".
            Box.ReadOnly = true;
            Controls.Add(Box);
            domDocument = new mshtml.HTMLDocumentClass(this);
            document = new HtmlDocument(this, domDocument);
            Box.GotFocus += delegate { OnGotFocus(EventArgs.Empty); };
            Box.PreviewKeyDown += delegate(object sender, PreviewKeyDownEventArgs e) { OnPreviewKeyDown(e); };
            Box.TextChanged += new EventHandler(Box_TextChanged);
        }

        public HtmlDocument Document
        {
            get { return document; }
        }

        public WebBrowserReadyState ReadyState
        {
            get { return WebBrowserReadyState.Complete; }
        }

        public bool IsBusy
        {
            get { return false; }
        }

        // The version of this stand-in (its assembly version).
        public Version Version
        {
            get { return typeof(WebBrowser).Assembly.GetName().Version; }
        }

        public bool ScriptErrorsSuppressed { get; set; }

        public bool AllowNavigation { get; set; }

        public object ObjectForScripting { get; set; }

        public string DocumentText
        {
            get { return head + Box.Text + tail; }
            set { load(value); }
        }

        // about:blank gives an empty page; anything else is a file path.
        public void Navigate(string urlString)
        {
            load(urlString == "about:blank" ? "" : File.ReadAllText(urlString));
        }

        public override bool Focused
        {
            get { return Box.Focused; }
        }

        // The text box fills the control (set here: Mono does not dock it inside a plain Control).
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Box.Bounds = ClientRectangle;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            if (Box.Focused)
                base.OnGotFocus(e);
            else
                Box.Focus();
        }

        internal void Write(string text)
        {
            string page = writing ? DocumentText + text : text;
            load(page);
            writing = true;
        }

        internal void Undo()
        {
            if (undo.Count > 0)
            {
                redo.Push(Box.Text);
                restore(undo.Pop());
            }
        }

        internal void Redo()
        {
            if (redo.Count > 0)
            {
                undo.Push(Box.Text);
                restore(redo.Pop());
            }
        }

        internal bool CanUndo
        {
            get { return undo.Count > 0; }
        }

        internal bool CanRedo
        {
            get { return redo.Count > 0; }
        }

        // The text box is left as it is (selection and undo kept) when the body has not changed.
        private void load(string html)
        {
            writing = false;
            string inner = html;
            head = "";
            tail = "";
            Match m = Regex.Match(html, @"<body\b[^>]*>", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                head = html.Substring(0, m.Index + m.Length);
                inner = html.Substring(head.Length);
                int end = inner.LastIndexOf("</body>", StringComparison.OrdinalIgnoreCase);
                if (end >= 0)
                {
                    tail = inner.Substring(end);
                    inner = inner.Substring(0, end);
                }
            }
            if (Box.Text != inner)
            {
                restoring = true;
                Box.Text = inner;
                restoring = false;
                lastText = inner;
                undo.Clear();
                redo.Clear();
            }
        }

        private void restore(string text)
        {
            restoring = true;
            Box.Text = text;
            restoring = false;
            lastText = text;
        }

        private void Box_TextChanged(object sender, EventArgs e)
        {
            if (restoring)
                return;
            undo.Push(lastText);
            redo.Clear();
            lastText = Box.Text;
        }
    }
}
