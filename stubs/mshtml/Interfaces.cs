// Stands in for the MSHTML interop assembly (namespace mshtml, Internet Explorer's HTML editing
// interfaces): only the interfaces, members and enum values the editor's code names.
// HTMLDocumentClass.cs and HTMLTxtRange.cs implement them over the stand-in browser's text box.
using System;

namespace mshtml
{
    public interface IHTMLElement
    {
        object document { get; }
        string tagName { get; }
        IHTMLElement parentElement { get; }
        string innerHTML { get; set; }
        string innerText { get; }
        string outerHTML { get; set; }
        object getAttribute(string strAttributeName, int lFlags);
        void setAttribute(string strAttributeName, object AttributeValue, int lFlags);
    }

    public interface IHTMLBodyElement
    {
        IHTMLTxtRange createTextRange();
    }

    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
        /// <summary>
        /// Setter only, while MSHTML's designMode can also be read.
        /// </summary>
        string designMode { set; }
        IHTMLSelectionObject selection { get; }
        IHTMLStyleSheetsCollection styleSheets { get; }
        bool queryCommandSupported(string cmdID);
        bool queryCommandEnabled(string cmdID);
        bool queryCommandState(string cmdID);
    }

    public interface IHTMLDocument4
    {
        IHTMLRenderStyle createRenderStyle(string v);
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    public interface IHTMLTxtRange
    {
        string text { get; }
        string htmlText { get; }
        void pasteHTML(string html);
        void select();
        void collapse(bool Start);
        bool expand(string Unit);
        int moveStart(string Unit, int Count);
        int moveEnd(string Unit, int Count);
        IHTMLTxtRange duplicate();
        bool inRange(IHTMLTxtRange Range);
        void setEndPoint(string how, IHTMLTxtRange SourceRange);
        bool findText(string String, int Count, int Flags);
        IHTMLElement parentElement();
        void moveToElementText(IHTMLElement element);
    }

    public interface IHTMLTextRangeMetrics
    {
        int boundingLeft { get; }
        int boundingTop { get; }
        int boundingWidth { get; }
        int boundingHeight { get; }
    }

    // A selected object (an image, a table). The stand-in's selection is always text.
    public interface IHTMLControlRange
    {
        int length { get; }
        IHTMLElement item(int index);
    }

    public interface IHTMLStyleSheetsCollection
    {
        int length { get; }
        object item(ref object pvarIndex);
    }

    public interface IHTMLStyleSheet
    {
        string cssText { set; }
    }

    public interface IHTMLElementCollection
    {
        int length { get; }
        object item(object name, object index);
    }

    public interface IHTMLTable
    {
        IHTMLElementCollection rows { get; }
        object insertRow(int index);
    }

    public interface IHTMLTableRow
    {
        IHTMLElementCollection cells { get; }
    }

    // MSHTML's table element classes. The stand-in shows the body as text and finds no elements
    // inside it, so no table, row or cell is ever found and these are only declared.
    public interface HTMLTableClass : IHTMLElement, IHTMLTable
    {
        /// <summary>
        /// These are declared as interfaces here, while MSHTML's interop assembly defines them as
        /// classes.
        /// </summary>
        object previousSibling { get; }
        void deleteRow(int index);
    }

    public interface HTMLTableRowClass : IHTMLElement, IHTMLTableRow
    {
        int rowIndex { get; }
        IHTMLElement offsetParent { get; }
        object insertCell(int index);
        void deleteCell(int index);
    }

    public interface HTMLTableCellClass : IHTMLElement
    {
        int cellIndex { get; }
        IHTMLElement offsetParent { get; }
    }

    public interface IHTMLRenderStyle
    {
        string defaultTextSelection { get; set; }
        string textBackgroundColor { get; set; }
        string textColor { get; set; }
        string textDecoration { get; set; }
        string textDecorationColor { get; set; }
        string textUnderlineStyle { get; set; }
    }

    public enum _ELEMENT_ADJACENCY
    {
        /// <summary>
        /// MSHTML also defines ELEMENT_ADJ_BeforeBegin as 0 and ELEMENT_ADJ_AfterEnd as 3, and only
        /// these two are declared.
        /// </summary>
        ELEMENT_ADJ_AfterBegin = 1,
        ELEMENT_ADJ_BeforeEnd = 2
    }

    public interface IMarkupServices
    {
        void CreateMarkupPointer(out IMarkupPointer ppPointer);
        void MovePointersToRange(IHTMLTxtRange pIRange, IMarkupPointer pPointerStart, IMarkupPointer pPointerFinish);
    }

    /// <summary>
    /// This is empty here, while MSHTML's IMarkupContainer has OwningDoc.
    /// </summary>
    public interface IMarkupContainer
    {
    }

    public interface IMarkupPointer
    {
        void MoveAdjacentToElement(IHTMLElement pElement, _ELEMENT_ADJACENCY eAdj);
    }

    public interface IDisplayServices
    {
        void CreateDisplayPointer(out IDisplayPointer ppDispPointer);
    }

    public interface IDisplayPointer
    {
        void MoveToMarkupPointer(IMarkupPointer pPointer, IDisplayPointer pDispLineContext);
    }

    public interface IHighlightRenderingServices
    {
        void AddSegment(IDisplayPointer pDispPointerStart, IDisplayPointer pDispPointerEnd, IHTMLRenderStyle pIRenderStyle, out IHighlightSegment ppISegment);
        void RemoveSegment(IHighlightSegment pISegment);
    }

    public interface IHighlightSegment
    {
    }
}
