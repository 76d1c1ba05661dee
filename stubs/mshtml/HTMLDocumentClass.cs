// Stands in for MSHTML's document object (mshtml.HTMLDocumentClass) behind the stand-in browser:
// design mode, the body, the selection, the style sheets, render styles, markup and display
// pointers, and highlight segments. The body is the only element; pointers are character
// positions in its HTML; highlight segments are only recorded, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace mshtml
{
    public class HTMLDocumentClass : IHTMLDocument2, IHTMLDocument4, IDisplayServices, IMarkupServices, IMarkupContainer, IHighlightRenderingServices
    {
        internal readonly Squirrel.WebBrowser Browser;
        private readonly List<IHighlightSegment> segments = new List<IHighlightSegment>();

        internal HTMLDocumentClass(Squirrel.WebBrowser browser)
        {
            Browser = browser;
        }

        public IHTMLElement body
        {
            get { return new HTMLBodyClass(this); }
        }

        // "on" makes the text box editable; it stays so for the pages loaded later.
        public string designMode
        {
            set { Browser.Box.ReadOnly = !string.Equals(value, "on", StringComparison.OrdinalIgnoreCase); }
        }

        public IHTMLSelectionObject selection
        {
            get { return new HTMLSelectionObject(this); }
        }

        public IHTMLStyleSheetsCollection styleSheets
        {
            get { return new HTMLStyleSheetsCollection(this); }
        }

        public bool queryCommandSupported(string cmdID)
        {
            return Browser.Document.CommandSupported(cmdID);
        }

        public bool queryCommandEnabled(string cmdID)
        {
            return Browser.Document.CommandEnabled(cmdID);
        }

        public bool queryCommandState(string cmdID)
        {
            return Browser.Document.CommandState(cmdID);
        }

        public IHTMLRenderStyle createRenderStyle(string v)
        {
            return new HTMLRenderStyle();
        }

        public void CreateDisplayPointer(out IDisplayPointer ppDispPointer)
        {
            ppDispPointer = new Pointer(this);
        }

        public void CreateMarkupPointer(out IMarkupPointer ppPointer)
        {
            ppPointer = new Pointer(this);
        }

        public void MovePointersToRange(IHTMLTxtRange pIRange, IMarkupPointer pPointerStart, IMarkupPointer pPointerFinish)
        {
            HTMLTxtRange range = (HTMLTxtRange)pIRange;
            ((Pointer)pPointerStart).Position = range.Start;
            ((Pointer)pPointerFinish).Position = range.End;
        }

        public void AddSegment(IDisplayPointer pDispPointerStart, IDisplayPointer pDispPointerEnd, IHTMLRenderStyle pIRenderStyle, out IHighlightSegment ppISegment)
        {
            // The render style argument is ignored here, whereas MSHTML paints the segment's text
            // with that style.
            ppISegment = new HighlightSegment(((Pointer)pDispPointerStart).Position, ((Pointer)pDispPointerEnd).Position);
            segments.Add(ppISegment);
        }

        public void RemoveSegment(IHighlightSegment pISegment)
        {
            segments.Remove(pISegment);
        }
    }

    public class HTMLBodyClass : IHTMLElement, IHTMLBodyElement
    {
        private readonly HTMLDocumentClass doc;

        internal HTMLBodyClass(HTMLDocumentClass doc)
        {
            this.doc = doc;
        }

        public object document
        {
            get { return doc; }
        }

        public string tagName
        {
            get { return "BODY"; }
        }

        public IHTMLElement parentElement
        {
            // Null in this stub, unlike MSHTML, where the body's parent is the HTML element.
            get { return null; }
        }

        public string innerHTML
        {
            get { return doc.Browser.Document.Body.InnerHtml; }
            set { doc.Browser.Document.Body.InnerHtml = value; }
        }

        public string innerText
        {
            // Tags are stripped by pattern and entities decoded, so a br gives no line break here,
            // while MSHTML's innerText turns it into one.
            get { return WebUtility.HtmlDecode(Regex.Replace(innerHTML, "<[^>]*>", "")); }
        }

        // As in MSHTML, the body cannot be replaced.
        public string outerHTML
        {
            // The body's own attributes are left out of this markup, while MSHTML's outerHTML
            // includes them.
            get { return "<BODY>" + innerHTML + "</BODY>"; }
            set { throw new NotSupportedException(); }
        }

        public object getAttribute(string strAttributeName, int lFlags)
        {
            // lFlags is ignored here and in setAttribute, so names always match without regard to
            // case, unlike MSHTML, where flag 1 asks for a case-sensitive match.
            return doc.Browser.Document.Body.GetAttribute(strAttributeName);
        }

        public void setAttribute(string strAttributeName, object AttributeValue, int lFlags)
        {
            doc.Browser.Document.Body.SetAttribute(strAttributeName, Convert.ToString(AttributeValue));
        }

        public IHTMLTxtRange createTextRange()
        {
            return new HTMLTxtRange(doc, 0, doc.Browser.Box.TextLength);
        }
    }

    class HTMLSelectionObject : IHTMLSelectionObject
    {
        private readonly HTMLDocumentClass doc;

        internal HTMLSelectionObject(HTMLDocumentClass doc)
        {
            this.doc = doc;
        }

        // The selection is always text: a range over the text box's selection.
        public object createRange()
        {
            TextBox box = doc.Browser.Box;
            return new HTMLTxtRange(doc, box.SelectionStart, box.SelectionStart + box.SelectionLength);
        }
    }

    // The page's style elements, in order.
    class HTMLStyleSheetsCollection : IHTMLStyleSheetsCollection
    {
        private readonly HTMLDocumentClass doc;

        internal HTMLStyleSheetsCollection(HTMLDocumentClass doc)
        {
            this.doc = doc;
        }

        internal static MatchCollection Find(string page)
        {
            return Regex.Matches(page, @"<style\b[^>]*>(.*?)</style>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        public int length
        {
            // Only style elements are counted, while MSHTML's collection also holds style sheets
            // linked with link elements.
            get { return Find(doc.Browser.DocumentText).Count; }
        }

        public object item(ref object pvarIndex)
        {
            int index = Convert.ToInt32(pvarIndex);
            if (index < 0 || index >= Find(doc.Browser.DocumentText).Count)
                throw new ArgumentException("No style sheet " + index);
            return new HTMLStyleSheet(doc, index);
        }
    }

    class HTMLStyleSheet : IHTMLStyleSheet
    {
        private readonly HTMLDocumentClass doc;
        private readonly int index;

        internal HTMLStyleSheet(HTMLDocumentClass doc, int index)
        {
            this.doc = doc;
            this.index = index;
        }

        public string cssText
        {
            set
            {
                string page = doc.Browser.DocumentText;
                Group css = HTMLStyleSheetsCollection.Find(page)[index].Groups[1];
                doc.Browser.DocumentText = page.Substring(0, css.Index) + value + page.Substring(css.Index + css.Length);
            }
        }
    }

    class HTMLRenderStyle : IHTMLRenderStyle
    {
        public string defaultTextSelection { get; set; }
        public string textBackgroundColor { get; set; }
        public string textColor { get; set; }
        public string textDecoration { get; set; }
        public string textDecorationColor { get; set; }
        public string textUnderlineStyle { get; set; }
    }

    // A markup or display pointer: a character position in the body's HTML.
    class Pointer : IMarkupPointer, IDisplayPointer
    {
        private readonly HTMLDocumentClass doc;
        internal int Position;

        internal Pointer(HTMLDocumentClass doc)
        {
            this.doc = doc;
        }

        // The body is the only element.
        public void MoveAdjacentToElement(IHTMLElement pElement, _ELEMENT_ADJACENCY eAdj)
        {
            Position = eAdj == _ELEMENT_ADJACENCY.ELEMENT_ADJ_AfterBegin ? 0 : doc.Browser.Box.TextLength;
        }

        public void MoveToMarkupPointer(IMarkupPointer pPointer, IDisplayPointer pDispLineContext)
        {
            Position = ((Pointer)pPointer).Position;
        }
    }

    class HighlightSegment : IHighlightSegment
    {
        internal readonly int Start;
        internal readonly int End;

        internal HighlightSegment(int start, int end)
        {
            Start = start;
            End = end;
        }
    }
}
