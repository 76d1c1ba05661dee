/*
 * A TextBox and a ComboBox that show a hint in gray italic while empty, plus small data structs.
 * Each control keeps the user's value in m_InternalText apart from the displayed Text, and
 * InternalText reads "" while the hint shows. OnEnter removes the hint so typing starts empty.
 * OnLeave runs ProcessText, which shows the hint with its color and italic font when nothing was
 * typed, or stores the typed text with the normal color and font. Setting Hint subscribes
 * TextChanged so later edits flow into InternalText. MyComboBox builds on ComboBoxRememberLast,
 * whose LostFocus reads InternalText through IHintText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

#region Squirrel
namespace Squirrel {
    #region MyTextBox
    public class MyTextBox : TextBox, IHintText {

        /// <summary>
        /// Null unless given to the constructor or through Hint. InitLayout writes it to Text
        /// without applying hint color or font.
        /// </summary>
        private string m_Hint = null;
        /// <summary>
        /// The user's value. Null, "" or text equal to the hint all mean there is no value.
        /// </summary>
        private string m_InternalText;
        /// <summary>
        /// Font current when the constructor ran. It is restored for real text and is the base of
        /// the italic hint font.
        /// </summary>
        private Font m_Font;
        private Font m_HintFont;
        private Color m_TextColor = Color.Black;
        private Color m_HintColor = Color.Gray;

        public MyTextBox()
            : base() {
            init();
        }

        public MyTextBox(string sHint)
            : base() {
            m_Hint = sHint;
            init();
        }

        private void init() {
            m_Font = Font;
        }

        protected override void InitLayout() {
            base.InitLayout();
            Text = m_Hint;
        }

        public string Hint {
            get {
                return m_Hint;
            }
            set {
                m_Hint = value;
                this.TextChanged += new EventHandler(MyTextBox_TextChanged);
                if (string.IsNullOrEmpty(m_InternalText)) {
                    Text = m_Hint;
                }
            }
        }
        private void MyTextBox_TextChanged(object sender, EventArgs e) {
            // Passes every text change through the InternalText setter, which restyles when the
            // text is non-empty.
            InternalText = Text;
        }

        public Color HintColor {
            get {
                return m_HintColor;
            }
            set {
                m_HintColor = value;
            }
        }

        public Color TextColor {
            get {
                return m_TextColor;
            }
            set {
                m_TextColor = value;
            }
        }

        public string InternalText {
            get {
                // Text equal to the hint counts as empty, so typing exactly the hint text reads
                // back as "".
                if (string.IsNullOrEmpty(m_InternalText) || m_InternalText == m_Hint) {
                    return "";
                }
                return m_InternalText;
            }
            set {
                m_InternalText = value;
                // A non-empty value is shown with text styling. An empty value clears only when a
                // real value, not the hint, is displayed, and Clear then brings the hint back.
                if (!string.IsNullOrEmpty(m_InternalText)) {
                    Text = m_InternalText;
                    ProcessText();
                }
                else if (!string.IsNullOrEmpty(Text) && Text != m_Hint) {
                    Clear();
                }
            }
        }

        protected override void OnEnter(EventArgs e) {
            ForeColor = m_TextColor;
            // Removes the hint so the user types into an empty box, or shows the stored value
            // again.
            if (string.IsNullOrEmpty(m_InternalText)) {
                Text = "";
            }
            else {
                Text = m_InternalText;
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e) {
            ProcessText();
            base.OnLeave(e);
        }

        public override string Text {
            get {
                return base.Text;
            }
            set {
                base.Text = value;
            }
        }

        public override System.Drawing.Color ForeColor {
            get {
                return base.ForeColor;
            }
            set {
                base.ForeColor = value;
            }
        }

        private void ProcessText() {
            // Must run after Text holds its final value, because its branch is chosen from Text
            // alone.
            if (string.IsNullOrEmpty(this.Text)) {
                Text = m_Hint;
                ForeColor = m_HintColor;
                m_InternalText = "";
                // Built once from m_Font, the font captured at construction, so repeated calls
                // neither stack styles nor make a new font each time.
                if (m_HintFont == null)
                    m_HintFont = new Font(m_Font, System.Drawing.FontStyle.Italic);
                this.Font = m_HintFont;
            }
            else {
                ForeColor = m_TextColor;
                m_InternalText = Text;
                this.Font = m_Font;
            }
        }

        public void Clear() {
            // Empties the text through the base, then ProcessText shows the hint again.
            base.Clear();
            ProcessText();
        }
    }
    #endregion

    #region MyComboBox
    public class MyComboBox : ComboBoxRememberLast, IHintText {

        private string m_Hint = null;
        private string m_InternalText;
        private Font m_Font;
        private Font m_HintFont;
        private Color m_TextColor = Color.Black;
        private Color m_HintColor = Color.Gray;

        public MyComboBox()
            : base() {
            init();
        }

        public MyComboBox(string sHint)
            : base() {
            m_Hint = sHint;
            init();
        }

        private void init() {
            m_Font = Font;
            // Unlike TextChanged, this handler is attached for every instance, not only once a
            // Hint is set.
            SelectedIndexChanged += new EventHandler(MyComboBox_SelectedIndexChanged);
        }

        protected override void InitLayout() {
            base.InitLayout();
            Text = m_Hint;
        }

        public string Hint {
            get {
                return m_Hint;
            }
            set {
                m_Hint = value;
                this.TextChanged += new EventHandler(MyComboBox_TextChanged);
                if (string.IsNullOrEmpty(m_InternalText)) {
                    Text = m_Hint;
                }
            }
        }

        private void MyComboBox_SelectedIndexChanged(object sender, EventArgs e) {
            // Picking an item can leave its text selected or the caret at 0. Both cases move the
            // caret to the end, e.g. picking "abc" gives SelectionStart 3, SelectionLength 0.
            if (SelectionLength > 0 || SelectionStart == 0) {
                SelectionStart = Text.Length;
                SelectionLength = 0;
            }
        }

        private void MyComboBox_TextChanged(object sender, EventArgs e) {
            InternalText = Text;
            // Also collapses any selection after each change, leaving the caret at the end.
            if (SelectionLength > 0) {
                SelectionStart = Text.Length;
                SelectionLength = 0;
            }
        }

        public Color HintColor {
            get {
                return m_HintColor;
            }
            set {
                m_HintColor = value;
            }
        }

        public Color TextColor {
            get {
                return m_TextColor;
            }
            set {
                m_TextColor = value;
            }
        }

        public string InternalText {
            get {
                if (string.IsNullOrEmpty(m_InternalText) || m_InternalText == m_Hint) {
                    return "";
                }
                return m_InternalText;
            }
            set {
                m_InternalText = value;
                if (!string.IsNullOrEmpty(m_InternalText)) {
                    Text = m_InternalText;
                    ProcessText();
                }
                else if (!string.IsNullOrEmpty(Text) && Text != m_Hint) {
                    Clear();
                }
            }
        }

        protected override void OnEnter(EventArgs e) {
            ForeColor = m_TextColor;
            if (string.IsNullOrEmpty(m_InternalText)) {
                Text = "";
            }
            else {
                Text = m_InternalText;
            }
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e) {
            // Collapses the selection before ProcessText decides between the hint and the value.
            SelectionStart = Text.Length;
            SelectionLength = 0;
            ProcessText();
            base.OnLeave(e);
        }

        public override string Text {
            get {
                return base.Text;
            }
            set {
                base.Text = value;
            }
        }

        public override System.Drawing.Color ForeColor {
            get {
                return base.ForeColor;
            }
            set {
                base.ForeColor = value;
            }
        }

        private void ProcessText() {
            if (string.IsNullOrEmpty(this.Text)) {
                Text = m_Hint;
                ForeColor = m_HintColor;
                m_InternalText = "";
                if (m_HintFont == null)
                    m_HintFont = new Font(m_Font, System.Drawing.FontStyle.Italic);
                this.Font = m_HintFont;
            }
            else {
                ForeColor = m_TextColor;
                m_InternalText = Text;
                this.Font = m_Font;
            }
            ////reset selection
            if (m_InternalText != Text && Text != m_Hint) {
                // Runs only when Text and the stored value disagree while no hint is shown. It
                // writes the value back and puts the caret at its end.
                Text = m_InternalText;
                SelectionStart = m_InternalText.Length;
                SelectionLength = 0;
            }
        }

        public void Clear() {
            // The selected item is dropped before Text is emptied, then ProcessText shows the
            // hint.
            SelectedIndex = -1;
            Text = "";
            ProcessText();
        }

        protected override void OnDropDown(EventArgs e) {
            // Restores the regular font so the list does not open in the italic hint font.
            Font = m_Font;
            base.OnDropDown(e);
        }
    }
    #endregion

    /// <summary>
    /// Each constructor in these structs turns null arguments into "". Instances made without a
    /// constructor, such as default values, still hold null fields.
    /// </summary>
    public struct Parameter {
        public string ParamName;
        public string ParamType;
        public string ParamLink;
        public string ParamDescr;
        public Parameter(string aName, string aType, string aLink, string aDescr) {
            ParamName = aName != null ? aName : "";
            ParamType = aType != null ? aType : "";
            ParamLink = aLink != null ? aLink : "";
            ParamDescr = aDescr != null ? aDescr : "";
        }
    }
    public struct Base {
        public string BaseType;
        public string BaseLink;
        public Base(string aType, string aLink) {
            BaseType = aType != null ? aType : "";
            BaseLink = aLink != null ? aLink : "";
        }
    }

    public struct Sample {
        public string SampleLang;
        public string SampleTitle;
        public string SampleCode;
        public Sample(string aLang, string aTitle, string aCode) {
            SampleLang = aLang != null ? aLang : "";
            SampleTitle = aTitle != null ? aTitle : "";
            SampleCode = aCode != null ? aCode : "";
        }
    }
    public struct ExceptionItem {
        public string ExceptionType;
        public string ExceptionCond;
        public string ExceptionFile;
        public ExceptionItem(string aType, string aCond, string aFile) {
            ExceptionType = aType != null ? aType : "";
            ExceptionCond = aCond != null ? aCond : "";
            ExceptionFile = aFile != null ? aFile : "";
        }
    }
    public struct Seealso {
        public string SeealsoName;
        public string SeealsoFile;
        public Seealso(string aName, string aFile) {
            SeealsoName = aName != null ? aName : "";
            SeealsoFile = aFile != null ? aFile : "";
        }
    }
}
#endregion
