/*
 * Runs spell checking for the active HTML editor and marks misspelled words with wavy red
 * underlines drawn as MSHTML highlight segments, not as changes to the markup. A check strips tags
 * from the body HTML and feeds the plain text to a NetSpell Spelling object. That object's events
 * underline each misspelled word and then resume checking at the next word. Key presses that end a
 * word start a check at once and another one two seconds later. The context menu offers
 * suggestions, Ignore and Add to dictionary for underlined words, and each of these runs a fresh
 * full check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Web;
using System.Windows.Forms;
using mshtml;
using NetSpell.SpellChecker;
using NetSpell.SpellChecker.Dictionary;
using Squirrel.Properties;

namespace Squirrel {
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public partial class MainForm : Form {
        /// <summary>
        /// Its Text holds the stripped text of the last check, which checkSpelling compares against
        /// to skip unchanged content.
        /// </summary>
        private Spelling SpellingObj;
        private WordDictionary WordDictionaryObj;
        private Timer spellCheckTimer;
        /// <summary>
        /// True from a word-ending key press until the next timer tick, so that further dividers
        /// typed in that window do not start extra checks.
        /// </summary>
        private Boolean waitingSpellTimer;
        /// <summary>
        /// Set on each Underline call from the document being marked, and later used by UnUnderline
        /// to remove every stored segment.
        /// </summary>
        private IHighlightRenderingServices ihrService;

        private void initSpelling() {
            // Only the dictionary object is created here; checkDictionary loads its file lazily on
            // the first check.
            WordDictionaryObj = getNewDictionary();
            initSpellingObj();
            // The timer is not started here; axDHTMLEdit_KeyDown starts it after an immediate
            // check, and each tick stops it again.
            spellCheckTimer = new Timer();
            spellCheckTimer.Interval = 2000;
            spellCheckTimer.Tick += new System.EventHandler(this.spellCheckTimer_Tick);
        }

        private void initSpellingObj() {
            SpellingObj = new Spelling();
            SpellingObj.Dictionary = WordDictionaryObj;

            SpellingObj.MisspelledWord += new Spelling.MisspelledWordEventHandler(this.SpellingObj_MisspelledWord);
            SpellingObj.DoubledWord += new Spelling.DoubledWordEventHandler(this.SpellingObj_DoubledWord);

            // With no dialog, results arrive only through the two events wired above, and those
            // handlers drive the check forward word by word.
            SpellingObj.ShowDialog = false;
            SpellingObj.MaxSuggestions = 20;
            SpellingObj.IgnoreWordsWithDigits = true;
            SpellingObj.IgnoreAllCapsWords = false;
            SpellingObj.IgnoreHtml = true;
        }

        private void spellCheckTimer_Tick(object sender, EventArgs e) {
            // Clearing the flag before the second check lets the next word divider start a new
            // immediate check.
            waitingSpellTimer = false;
            spellCheckTimer.Stop();
            checkSpelling();
        }

        private void axDHTMLEdit_KeyDown(object sender, HtmlElementEventArgs e) {
            if (Properties.Settings.Default.UseSpellCheck) {
                // The pressed key code is read as a character, so space (32) matches the
                // whitespace class and counts as a divider, while 'A' (65) matches the letter
                // class and does not.
                Char caractere = Convert.ToChar(e.KeyPressedCode);
                string strCaractere = Convert.ToString(caractere);
                bool isLetter = Regex.IsMatch(strCaractere, @"[\p{Ll}\p{Lu}\p{Lt}\p{Lo}]", RegexOptions.Compiled);
                bool isDigit = Regex.IsMatch(strCaractere, @"[\p{Nd}]", RegexOptions.Compiled);
                // \p{Lm} is not in the letter class above, so modifier letters count as dividers
                // here.
                bool isPunctuation = Regex.IsMatch(strCaractere, @"[\p{Lm}\p{Pc}\p{Pd}\p{Ps}\p{Pe}\p{Pi}\p{Pf}\p{Po}]", RegexOptions.Compiled);
                bool isWhitespace = Regex.IsMatch(strCaractere, @"[ \p{Zs}\p{Zl}\t]", RegexOptions.Compiled);
                bool isWordDivider = (!isLetter && !isDigit) || isPunctuation || isWhitespace;
                if (isWordDivider && !waitingSpellTimer) {
                    waitingSpellTimer = true;
                    checkSpelling();
                    spellCheckTimer.Start();
                }
            }
        }

        private void SpellingObj_DoubledWord(object sender, SpellingEventArgs e) {
            // Doubled words are not marked; checking simply continues at the following word.
            SpellingObj.SpellCheck(e.WordIndex + 1);
        }

        private void SpellingObj_MisspelledWord(object sender, SpellingEventArgs e) {
            // Each distinct word is underlined once, since Underline already marks all of its
            // occurrences. Checking resumes at the next word index, after a repeated word too.
            if (!misspelledWords.Contains(e.Word)) {
                Underline(e);
                misspelledWords.Add(e.Word);
            }
            SpellingObj.SpellCheck(e.WordIndex + 1);
        }

        private void Underline(SpellingEventArgs e) {
            string Texto = e.Word;
            WebBrowser browser = getActiveDHTM();
            IHTMLDocument4 doc4 = (IHTMLDocument4)browser.Document.DomDocument;
            IDisplayServices idisp = (IDisplayServices)doc4;
            IMarkupServices imark = (IMarkupServices)doc4;
            IMarkupContainer cont = (IMarkupContainer)doc4;
            IHTMLRenderStyle rs;
            IHTMLElement body = ((IHTMLDocument2)browser.Document.DomDocument).body;
            IHTMLSelectionObject ctrl = ((IHTMLDocument2)browser.Document.DomDocument).selection;
            IHTMLTxtRange docRange;
            IHTMLTxtRange findRange;
            IMarkupPointer start;
            IMarkupPointer stop;
            // docRange starts as the body's full text, and findRange keeps a copy of it so that
            // its end can mark where each later search window stops.
            docRange = (IHTMLTxtRange)ctrl.createRange();
            docRange.moveToElementText(body);
            findRange = docRange.duplicate();
            docRange.collapse(true);
            // Every occurrence of the word in the body gets its own segment, and the loop ends
            // when the remaining text holds no further match.
            while (docRange.findText(Texto, Texto.Length, 2)) {
                imark.CreateMarkupPointer(out start);
                imark.CreateMarkupPointer(out stop);

                start.MoveAdjacentToElement(body, _ELEMENT_ADJACENCY.ELEMENT_ADJ_AfterBegin);
                stop.MoveAdjacentToElement(body, _ELEMENT_ADJACENCY.ELEMENT_ADJ_BeforeEnd);
                // The markup pointers are placed inside the body and then moved onto the found
                // range; the display pointers below are made from them because AddSegment takes
                // display pointers.
                imark.MovePointersToRange(docRange, start, stop);

                IDisplayPointer s;
                idisp.CreateDisplayPointer(out s);
                s.MoveToMarkupPointer(start, null);
                IDisplayPointer e1;
                idisp.CreateDisplayPointer(out e1);
                e1.MoveToMarkupPointer(stop, null);

                // The segment's render style also sets text and background colours, so the colour
                // chosen depends only on the match's direct parent element: h6 gets #EEEEFF with
                // the FntCodeColor setting, a link gets blue, and anything else gets black on
                // white.
                rs = doc4.createRenderStyle(null);
                rs.defaultTextSelection = "false";
                rs.textBackgroundColor = "White";
                rs.textColor = "Black";
                rs.textDecoration = "underline";
                rs.textDecorationColor = "red";
                rs.textUnderlineStyle = "wave";
                if (docRange.parentElement() != null && docRange.parentElement().tagName.ToLower() == "h6") {
                    rs.textBackgroundColor = "#EEEEFF";
                    rs.textColor = Properties.Settings.Default.FntCodeColor;
                } else if (docRange.parentElement() != null && docRange.parentElement().tagName.ToLower() == "a") {
                    rs.textColor = "Blue";
                }

                ihrService = (IHighlightRenderingServices)doc4;
                IHighlightSegment segment;
                ihrService.AddSegment(s, e1, rs, out segment);
                segments.Add(segment);

                // Collapsing to the end of the match and stretching the end back to the body's end
                // makes the next findText search only the text after this match.
                docRange.collapse(false);
                docRange.setEndPoint("EndToEnd", findRange);
            }
        }

        private void UnUnderline() {
            IHighlightSegment segment;
            foreach (var item2 in segments) {
                segment = item2 as IHighlightSegment;
                ihrService.RemoveSegment(segment);
            }
            // Clearing misspelledWords as well lets MisspelledWord underline those words again on
            // the next check.
            segments.Clear();
            misspelledWords.Clear();

            clearSpellingObj();
        }

        private void clearSpellingObj() {
            SpellingObj.Dispose();
            // A null Text never equals the stripped text in checkSpelling, so the next call always
            // runs a full check, even when the content is unchanged.
            SpellingObj.Text = null;
        }

        private void checkSpelling() {
            // If the dictionary file is missing, the UseSpellCheck setting is turned off, so key
            // presses stop triggering checks until it is turned back on.
            if (!checkDictionary()) {
                Properties.Settings.Default.UseSpellCheck = false;
                return;
            }

            string strValue = getActiveDHTM().Document.Body.InnerHtml;
            if (string.IsNullOrEmpty(strValue)) {
                return;
            }

            // Every tag, together with the run of '>' that closes it, is replaced by one space.
            // The space keeps words on either side of a tag apart, so "a<b>c" checks as two words
            // and not "ac". Decoding entities afterwards means "&amp;" is checked as "&".
            strValue = Regex.Replace(strValue, @"(<+[^>]+)(>)+", " ", RegexOptions.Compiled);
            strValue = HttpUtility.HtmlDecode(strValue);

            // Unchanged text keeps the existing underlines and skips the check.
            if (SpellingObj.Text == strValue) {
                return;
            }

            // Old segments are removed before the new check so that MisspelledWord rebuilds them
            // from scratch.
            UnUnderline();
            SpellingObj.Text = strValue;
            SpellingObj.SpellCheck();
        }

        private bool checkDictionary() {
            if (WordDictionaryObj == null) {
                WordDictionaryObj = getNewDictionary();
            }
            if (!WordDictionaryObj.Initialized) {
                string userPath = Utils.GetDictionariesFolder();
                // The file name comes from the UserSpellDictionary setting plus ".dic"; for
                // example, "en-US" gives en-US.dic inside the dictionaries folder.
                string PathAndFile = Path.Combine(userPath, Properties.Settings.Default.UserSpellDictionary + ".dic");
                if (File.Exists(PathAndFile)) {
                    WordDictionaryObj.DictionaryFile = PathAndFile;
                    Cursor old = this.Cursor;
                    this.Cursor = Cursors.WaitCursor;
                    // The wait cursor is shown only while the dictionary file loads.
                    WordDictionaryObj.Initialize();
                    this.Cursor = old;
                    this.UseWaitCursor = false;
                    return true;
                }
                return false;
            }
            return true;
        }

        private WordDictionary getNewDictionary() {
            return new WordDictionary();
        }

        [Flags()]
        private enum DHTMLCommandState {
            DECMDF_NOTSUPPORTED = 0x1,
            DECMDF_DISABLED = 0x2,
            DECMDF_ENABLED = 0x4,
            DECMDF_LATCHED = 0x8,
            DECMDF_NINCHED = 0x10
        }

        private void dhtmlContextMenu_Opening(object sender, CancelEventArgs e) {
            // Returning here leaves the menu without a Spelling entry.
            if (inputInChildList()) {
                return;
            }

            IHTMLDocument2 doc = (IHTMLDocument2)getActiveDHTM().Document.DomDocument;
            IHTMLSelectionObject selectionObject = doc.selection;
            IHTMLTxtRange txtrange = null;
            try {
                // If the selection cannot produce a text range, the method returns and the menu
                // opens without spelling items.
                txtrange = (IHTMLTxtRange)selectionObject.createRange();
            }
            catch (Exception) {
                return;
            }
            txtrange.expand("word");
            trimTextRange(txtrange);
            // When the word under the caret is not marked, the steps below try to widen it across
            // one joining underscore. For example, if the word units read "foo", "_", "bar", a
            // click on any of the three parts ends up checking "foo_bar".
            if (!checkWord(txtrange, ref e)) {
                txtrange.moveEnd("word", 1);
                trimTextRange(txtrange);
                // The caret was on the part before the underscore, so one more word is added to
                // take in the part after it.
                if (txtrange.text != null && txtrange.text.EndsWith("_")) {
                    txtrange.moveEnd("word", 1);
                    trimTextRange(txtrange);
                    checkWord(txtrange, ref e);
                    return;
                }
                txtrange.moveEnd("word", -1);
                txtrange.moveStart("word", -1);
                trimTextRange(txtrange);
                // The caret was on the part after the underscore, so one more word is taken in
                // before the start.
                if (txtrange.text != null && txtrange.text.StartsWith("_")) {
                    txtrange.moveStart("word", -1);
                    checkWord(txtrange, ref e);
                    return;
                }
                txtrange.moveStart("word", 1);
                // The caret was on the underscore itself, so the range is widened by one word on
                // each side.
                if (txtrange.text != null && txtrange.text == "_") {
                    txtrange.moveStart("word", -1);
                    txtrange.moveEnd("word", 1);
                    trimTextRange(txtrange);
                    checkWord(txtrange, ref e);
                }
            }
        }

        private void trimTextRange(IHTMLTxtRange txtRange) {
            if (!string.IsNullOrEmpty(txtRange.text)) {
                // The loop removes trailing spaces one character at a time, so that the range text
                // matches misspelledWords entries.
                while (!string.IsNullOrEmpty(txtRange.text) && txtRange.text[txtRange.text.Length - 1] == ' ') {
                    txtRange.moveEnd("character", -1);
                }
            }

        }

        private bool checkWord(IHTMLTxtRange txtRange, ref CancelEventArgs e) {
            if (inMisspelledWords(txtRange.text)) {
                // Selecting the range lets a suggestion replace exactly this word when it is
                // clicked.
                txtRange.select();
                showSuggestions(txtRange);
                return true;
            }
            return false;
        }

        private void showSuggestions(IHTMLTxtRange txtRange) {
            string word = txtRange.text;
            ToolStripMenuItem orphographyItem = new ToolStripMenuItem();
            orphographyItem.Text = "Spelling";
            orphographyItem.Tag = "ORPHOGRAPHY";
            // The header, Add and Ignore items are tagged with the word itself, while each
            // suggestion item is tagged with the text range it replaces.
            addCommonSuggestMenuItems(orphographyItem.DropDown.Items, word);
            SpellingObj.Suggest(word);
            ArrayList suggestions = SpellingObj.Suggestions;
            if (suggestions.Count > 0) {
                for (int i = 0; i < suggestions.Count; i++) {
                    string sugg = suggestions[i].ToString();
                    ToolStripMenuItem subitem = new ToolStripMenuItem(sugg);
                    subitem.Tag = txtRange;
                    subitem.Click += new EventHandler(suggestionItem_Click);
                    orphographyItem.DropDown.Items.Add(subitem);
                }
            } else {
                ToolStripMenuItem subitem = new ToolStripMenuItem("(no suggestions)");
                subitem.Enabled = false;
                orphographyItem.DropDown.Items.Add(subitem);
            }

            IHTMLTextRangeMetrics txtRangeMetrics = (IHTMLTextRangeMetrics)txtRange;
            Point location = new Point(txtRangeMetrics.boundingLeft + (txtRangeMetrics.boundingWidth / 2), txtRangeMetrics.boundingTop + (txtRangeMetrics.boundingHeight / 2));
            // The item goes in at index 0, which is where dhtmlContextMenu_Closed looks for it by
            // its ORPHOGRAPHY tag.
            getActiveDHTM().ContextMenuStrip.Items.Insert(0, orphographyItem);
        }

        private void ContextMenuShowing_Handler(object sender, HtmlElementEventArgs e) {
            getActiveDHTM().ContextMenuStrip.Show(Cursor.Position);
            // Setting ReturnValue to false cancels the browser's own handling of the event, so
            // only this strip is shown.
            e.ReturnValue = false;
        }

        private void dhtmlContextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e) {
            // Only the first item is checked and removed, because showSuggestions inserts the
            // Spelling item at index 0.
            ToolStripItem item = getActiveDHTM().ContextMenuStrip.Items[0];
            if (item.Tag != null && item.Tag.ToString() == "ORPHOGRAPHY") {
                getActiveDHTM().ContextMenuStrip.Items.RemoveAt(0);
            }
        }

        private void addCommonSuggestMenuItems(ToolStripItemCollection menuItems, string word) {
            string caption = word;
            // Long words are cut to 15 characters in the caption; for example, a 20-letter word
            // shows as its first 15 letters followed by "...".
            if (caption.Length > 15) {
                caption = word.Substring(0, 15) + "...";
            }
            ToolStripMenuItem labelItem = new ToolStripMenuItem(caption);
            labelItem.Enabled = false;
            labelItem.Font = new Font(labelItem.Font, FontStyle.Bold);
            menuItems.Add(labelItem);

            menuItems.Add(new ToolStripSeparator());

            labelItem = new ToolStripMenuItem("&Add to dictionary");
            labelItem.Click += new EventHandler(suggestionAdd_Click);
            labelItem.Tag = word;
            menuItems.Add(labelItem);

            labelItem = new ToolStripMenuItem("&Ignore");
            labelItem.Click += new EventHandler(suggestionIgnore_Click);
            labelItem.Tag = word;
            menuItems.Add(labelItem);

            menuItems.Add(new ToolStripSeparator());

        }

        private void suggestionIgnore_Click(object sender, System.EventArgs e) {
            ToolStripMenuItem sugg = sender as ToolStripMenuItem;
            if (sugg != null) {
                string strWord = sugg.Tag as string;
                if (!string.IsNullOrEmpty(strWord)) {
                    SpellingObj.IgnoreList.Add(strWord);
                    // Removing the underlines first clears SpellingObj.Text, which forces
                    // checkSpelling to recheck the same content with the new ignore entry.
                    UnUnderline();
                    checkSpelling();
                }
            }
        }

        private void suggestionAdd_Click(object sender, System.EventArgs e) {
            ToolStripMenuItem sugg = sender as ToolStripMenuItem;
            if (sugg != null) {
                string strWord = sugg.Tag as string;
                if (!string.IsNullOrEmpty(strWord)) {
                    // The word goes into the shared WordDictionary, and the recheck that follows
                    // removes its underlines.
                    SpellingObj.Dictionary.Add(strWord);
                    UnUnderline();
                    checkSpelling();
                }
            }
        }

        private void suggestionItem_Click(object sender, System.EventArgs e) {
            ToolStripMenuItem sugg = sender as ToolStripMenuItem;
            if (sugg != null) {
                IHTMLTxtRange txtRange = sugg.Tag as IHTMLTxtRange;
                if (txtRange != null) {
                    string strWord = sugg.Text;
                    // The first letter of the suggestion follows the case of the replaced word;
                    // for example, replacing "Teh" with the suggestion "the" gives "The".
                    if (Char.IsUpper(txtRange.text[0])) {
                        strWord = Char.ToUpper(strWord[0]) + strWord.Substring(1);
                    }
                    txtRange.pasteHTML(strWord);
                    // The pasted word changes the body text, so this check does not hit the
                    // unchanged-text shortcut.
                    checkSpelling();
                }
            }
        }

        /// <summary>
        /// Null or empty range text returns false, so an empty selection never opens suggestions.
        /// </summary>
        private bool inMisspelledWords(string word) {
            if (!string.IsNullOrEmpty(word)) {
                return misspelledWords.Contains(word);
            }
            return false;
        }

    }
}
