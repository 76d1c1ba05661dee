// Stands in for MSHTML's text range (IHTMLTxtRange, IHTMLTextRangeMetrics) over the stand-in
// browser's text box. The box shows the body's HTML, so a range is a span of that HTML: its text
// and its htmlText are the same. A word is a run of letters and digits, or any other single
// character, with the spaces after it.
using System;
using System.Windows.Forms;

namespace mshtml
{
    class HTMLTxtRange : IHTMLTxtRange, IHTMLTextRangeMetrics
    {
        private readonly HTMLDocumentClass doc;
        internal int Start;
        internal int End;

        internal HTMLTxtRange(HTMLDocumentClass doc, int start, int end)
        {
            this.doc = doc;
            Start = start;
            End = end;
        }

        private TextBox box
        {
            get { return doc.Browser.Box; }
        }

        // Keeps the range inside the text, which may have changed since the range was made.
        private string fit()
        {
            string t = box.Text;
            End = Math.Min(End, t.Length);
            Start = Math.Min(Start, End);
            return t;
        }

        public string text
        {
            get { return fit().Substring(Start, End - Start); }
        }

        public string htmlText
        {
            get { return text; }
        }

        public void pasteHTML(string html)
        {
            select();
            box.SelectedText = html;
            Start = End = box.SelectionStart;
        }

        public void select()
        {
            fit();
            box.Select(Start, End - Start);
        }

        public void collapse(bool toStart)
        {
            fit();
            if (toStart)
                End = Start;
            else
                Start = End;
        }

        public bool expand(string Unit)
        {
            // Only the units word and character are handled. Sentence and textedit, which MSHTML
            // also takes, leave the range as it is and give false.
            string t = fit();
            int s = Start, e = End;
            if (Unit == "word")
            {
                while (s > 0 && isWordChar(t[s - 1]))
                    s--;
                while (e < t.Length && isWordChar(t[e]))
                    e++;
                if (e == s && e < t.Length)
                    e++;
                while (e < t.Length && t[e] == ' ')
                    e++;
            }
            else if (Unit == "character" && e == s && e < t.Length)
            {
                e++;
            }
            bool changed = s != Start || e != End;
            Start = s;
            End = e;
            return changed;
        }

        public int moveStart(string Unit, int Count)
        {
            fit();
            int moved = move(ref Start, Unit, Count);
            End = Math.Max(Start, End);
            return moved;
        }

        public int moveEnd(string Unit, int Count)
        {
            fit();
            int moved = move(ref End, Unit, Count);
            Start = Math.Min(Start, End);
            return moved;
        }

        public IHTMLTxtRange duplicate()
        {
            return new HTMLTxtRange(doc, Start, End);
        }

        public bool inRange(IHTMLTxtRange Range)
        {
            HTMLTxtRange r = (HTMLTxtRange)Range;
            return r.Start >= Start && r.End <= End;
        }

        // how: StartToStart, StartToEnd, EndToStart or EndToEnd.
        public void setEndPoint(string how, IHTMLTxtRange SourceRange)
        {
            HTMLTxtRange r = (HTMLTxtRange)SourceRange;
            int p = how.EndsWith("ToStart", StringComparison.OrdinalIgnoreCase) ? r.Start : r.End;
            if (how.StartsWith("Start", StringComparison.OrdinalIgnoreCase))
            {
                Start = p;
                End = Math.Max(Start, End);
            }
            else
            {
                End = p;
                Start = Math.Min(Start, End);
            }
        }

        // Searches the range, or from a collapsed range to the end of the text, and moves the
        // range onto the first hit. Flags: 2 whole word, 4 match case.
        public bool findText(string search, int Count, int Flags)
        {
            // Count is ignored, so the search always runs forward, while MSHTML searches backward
            // for a negative Count. Flags other than 2 and 4 are ignored.
            string t = fit();
            int limit = End > Start ? End : t.Length;
            StringComparison cmp = (Flags & 4) != 0 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            for (int i = t.IndexOf(search, Start, cmp); search.Length > 0 && i >= 0 && i + search.Length <= limit; i = t.IndexOf(search, i + 1, cmp))
            {
                int after = i + search.Length;
                if ((Flags & 2) != 0 && ((i > 0 && isWordChar(t[i - 1])) || (after < t.Length && isWordChar(t[after]))))
                    continue;
                Start = i;
                End = after;
                return true;
            }
            return false;
        }

        public IHTMLElement parentElement()
        {
            return doc.body;
        }

        // The body is the only element: the range takes its whole text.
        public void moveToElementText(IHTMLElement element)
        {
            Start = 0;
            End = box.TextLength;
        }

        public int boundingLeft
        {
            get { return box.GetPositionFromCharIndex(fitStart()).X; }
        }

        public int boundingTop
        {
            get { return box.GetPositionFromCharIndex(fitStart()).Y; }
        }

        public int boundingWidth
        {
            get
            {
                int left = boundingLeft;
                return Math.Max(0, box.GetPositionFromCharIndex(End).X - left);
            }
        }

        /// <summary>
        /// This is always one line's height, and the width only spans the X positions of the two
        /// ends, whereas MSHTML bounds every line of a range that wraps.
        /// </summary>
        public int boundingHeight
        {
            get { return box.Font.Height; }
        }

        private int fitStart()
        {
            fit();
            return Start;
        }

        // Moves a position by Count units forward (Count > 0) or back; gives how many it moved.
        private int move(ref int pos, string unit, int count)
        {
            string t = box.Text;
            int n = 0;
            while (n < Math.Abs(count))
            {
                int p = count > 0 ? next(t, pos, unit) : previous(t, pos, unit);
                if (p == pos)
                    break;
                pos = p;
                n++;
            }
            return count > 0 ? n : -n;
        }

        /// <summary>
        /// Any unit but character moves by words here, so sentence and textedit, which MSHTML moves
        /// by their own units, step one word at a time.
        /// </summary>
        private static int next(string t, int p, string unit)
        {
            if (p >= t.Length)
                return p;
            if (unit == "character")
                return p + 1;
            if (isWordChar(t[p]))
                while (p < t.Length && isWordChar(t[p]))
                    p++;
            else
                p++;
            while (p < t.Length && t[p] == ' ')
                p++;
            return p;
        }

        private static int previous(string t, int p, string unit)
        {
            if (p <= 0)
                return p;
            if (unit == "character")
                return p - 1;
            while (p > 0 && t[p - 1] == ' ')
                p--;
            if (p > 0 && isWordChar(t[p - 1]))
                while (p > 0 && isWordChar(t[p - 1]))
                    p--;
            else if (p > 0)
                p--;
            return p;
        }

        private static bool isWordChar(char c)
        {
            return char.IsLetterOrDigit(c);
        }
    }
}
