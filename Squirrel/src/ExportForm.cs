/*
 * A dialog that gathers export settings in its controls and, on Export, runs the converter once
 * for each checked output kind. Each property reads or writes one control, so values set before
 * ShowDialog appear in the form and edits stay readable after it closes. Export first checks the
 * output paths, then clears the log, runs the CHM export and then the HTML export, and opens each
 * result only if its run exited with 0. The ".." buttons fill the path boxes from a template
 * picker, a save dialog or a folder browser.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Squirrel
{
    /// <summary>
    /// Export to CHM and/or HTML. The caller fills the properties and reads them back after the
    /// dialog closes; Export runs doc2chm (ExecutablePath) once for each checked kind and shows
    /// what it printed.
    /// </summary>
    public partial class ExportForm : Form
    {
        /// <summary>
        /// Holds the requested start page, which DefaultDoc returns while the combo box has no
        /// selection, for example before setDefaultDocs has been called or when the list is empty.
        /// </summary>
        TextPair m_defaultDoc = TextPair.Empty;

        public ExportForm()
        {
            InitializeComponent();
        }

        private void ExportForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
            // The designer wires CheckedChanged, but no event fires if both boxes keep their
            // initial state, so the Export button is synced here once.
            checkBox_CheckedChanged(null, null);
        }

        public string DocFolderPath { get; set; }

        public string ExecutablePath { get; set; }

        public string DocTitle
        {
            get { return textBoxTitle.Text; }
            set { textBoxTitle.Text = value; }
        }

        public string OutChmPath
        {
            get { return textBoxOutChm.Text; }
            set { textBoxOutChm.Text = value; }
        }

        public string OutHtmlPath
        {
            get { return textBoxOutHtml.Text; }
            set { textBoxOutHtml.Text = value; }
        }

        public string XslFilePathChm
        {
            get { return textBoxXslChm.Text; }
            set { textBoxXslChm.Text = value; }
        }

        public string XslFilePathHtml
        {
            get { return textBoxXslHtml.Text; }
            set { textBoxXslHtml.Text = value; }
        }

        public string XslMenuPath
        {
            get { return textBoxXslMenu.Text; }
            set { textBoxXslMenu.Text = value; }
        }

        public string HtmlContainerPath
        {
            get { return textBoxHtmlContainer.Text; }
            set { textBoxHtmlContainer.Text = value; }
        }

        public bool ChmChecked
        {
            get { return checkBoxChm.Checked; }
            set { checkBoxChm.Checked = value; }
        }

        public bool HtmlChecked
        {
            get { return checkBoxHtml.Checked; }
            set { checkBoxHtml.Checked = value; }
        }

        public bool OpenChmChecked
        {
            get { return checkBoxOpenChm.Checked; }
            set { checkBoxOpenChm.Checked = value; }
        }

        public bool OpenHtmlChecked
        {
            get { return checkBoxOpenHtml.Checked; }
            set { checkBoxOpenHtml.Checked = value; }
        }

        public bool BuildFullMenuChecked
        {
            get { return checkBoxBuildFullMenu.Checked; }
            set { checkBoxBuildFullMenu.Checked = value; }
        }

        /// <summary>
        /// The start page; a value set before setDefaultDocs is selected once the list is filled.
        /// </summary>
        public TextPair DefaultDoc
        {
            get
            {
                if (comboBoxDefaultDoc.SelectedItem != null)
                    return (TextPair)comboBoxDefaultDoc.SelectedItem;
                return m_defaultDoc;
            }
            set
            {
                m_defaultDoc = value;
                // IndexOf matches items with Equals; when no match exists, the selection stays as
                // it is and only m_defaultDoc keeps the value.
                int i = comboBoxDefaultDoc.Items.IndexOf(value);
                if (i != -1)
                    comboBoxDefaultDoc.SelectedIndex = i;
            }
        }

        public void setDefaultDocs(TextPair[] docs)
        {
            comboBoxDefaultDoc.Items.Clear();
            foreach (TextPair p in docs)
                comboBoxDefaultDoc.Items.Add(p);
            // A start page that is not in the new list falls back to the first item; an empty list
            // leaves i at -1, which clears the selection, so DefaultDoc returns m_defaultDoc.
            int i = comboBoxDefaultDoc.Items.IndexOf(m_defaultDoc);
            if (i == -1 && comboBoxDefaultDoc.Items.Count > 0)
                i = 0;
            comboBoxDefaultDoc.SelectedIndex = i;
        }

        /// <summary>
        /// doc2chm's command line: "-c docPath docTitle xsl defaultDoc outChm codePage" or
        /// "-h docPath docTitle xsl defaultDoc outHtmlDir htmlTemplate menuXsl", the HTML one with
        /// "-cm" when each page gets only its part of the menu.
        /// </summary>
        internal string MakeArguments(bool bChm)
        {
            // Every path is wrapped in double quotes so spaces survive; for CHM this gives, for
            // example, -c "C:\doc" "Guide" "chm.xsl" "intro.xml" "C:\out\guide.chm" 1252.
            string args = (bChm ? "-c" : "-h") + " \"" + DocFolderPath + "\" \"" + DocTitle + "\" \""
                + (bChm ? XslFilePathChm : XslFilePathHtml) + "\" \"" + DefaultDoc.Path + "\" ";
            if (bChm)
                return args + "\"" + OutChmPath + "\" 1252";
            args += "\"" + OutHtmlPath + "\" \"" + HtmlContainerPath + "\" \"" + XslMenuPath + "\"";
            // -cm is added only when the full-menu box is unchecked.
            if (!BuildFullMenuChecked)
                args += " -cm";
            return args;
        }

        private int runConverter(string args)
        {
            // Output is redirected without a shell or console window so it can be captured into
            // the log box.
            ProcessStartInfo psi = new ProcessStartInfo(ExecutablePath, args);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.CreateNoWindow = true;
            Process p = Process.Start(psi);
            // The whole of standard output is read before WaitForExit, so the converter cannot
            // block on a full pipe while this thread waits for it to exit.
            string s = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            // Each "\r\n" is first collapsed to "\n" and then every "\n" becomes "\r\n", so bare
            // line feeds from the tool also break lines in the multiline TextBox. The text is
            // appended, so the CHM and HTML runs share one log.
            textBoxOutput.Text += s.Replace("\r\n", "\n").Replace("\n", "\r\n");
            return p.ExitCode;
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            Export();
        }

        internal void Export()
        {
            // Whitespace counts as empty, and only the paths of checked kinds are tested; if
            // either of them is empty, nothing runs.
            if ((ChmChecked && OutChmPath.Trim().Length == 0) || (HtmlChecked && OutHtmlPath.Trim().Length == 0))
            {
                MessageBox.Show("The output path is empty.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            Cursor = Cursors.WaitCursor;
            textBoxOutput.Text = "";
            // Short-circuit order matters: the converter runs only when its kind is checked, and
            // the file is opened only after an exit code of 0. A failed CHM run does not stop the
            // HTML run.
            if (ChmChecked && runConverter(MakeArguments(true)) == 0 && OpenChmChecked)
                Process.Start(OutChmPath);
            // doc2chm writes each topic as an .html file at its place under the output folder.
            if (HtmlChecked && runConverter(MakeArguments(false)) == 0 && OpenHtmlChecked)
                Process.Start(Path.ChangeExtension(OutHtmlPath + "\\" + DefaultDoc.Path, ".html"));
            Cursor = Cursors.Default;
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Exporting needs at least one kind selected.
            buttonExport.Enabled = ChmChecked || HtmlChecked;
        }

        private void selectTemplate(TextBox box, TemplateDataType type)
        {
            TemplateManagerForm tmf = new TemplateManagerForm();
            tmf.TypeFilter = type;
            // The picker starts on the box's current file, with a name taken from that path; the
            // box changes only on OK with a non-empty template path.
            tmf.SelectedTemplate = new TemplateData(Utils.GetTemplateNameFromFile(box.Text), box.Text, type);
            if (tmf.ShowDialog() == DialogResult.OK && tmf.SelectedTemplate.TemplatePath.Length > 0)
                box.Text = tmf.SelectedTemplate.TemplatePath;
            tmf.Dispose();
        }

        private void buttonXslChm_Click(object sender, EventArgs e)
        {
            selectTemplate(textBoxXslChm, TemplateDataType.FilesTemplate);
        }

        private void buttonXslHtml_Click(object sender, EventArgs e)
        {
            selectTemplate(textBoxXslHtml, TemplateDataType.FilesTemplate);
        }

        private void buttonXslMenu_Click(object sender, EventArgs e)
        {
            selectTemplate(textBoxXslMenu, TemplateDataType.MenuTemplate);
        }

        private void buttonHtmlContainer_Click(object sender, EventArgs e)
        {
            selectTemplate(textBoxHtmlContainer, TemplateDataType.HtmlContainer);
        }

        private void buttonOutChm_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "CHM files (*.chm)|*.chm";
            // The save dialog starts at the current path; on cancel the box keeps its old text.
            dlg.FileName = OutChmPath;
            if (dlg.ShowDialog() == DialogResult.OK)
                OutChmPath = dlg.FileName;
            dlg.Dispose();
        }

        private void buttonOutHtml_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            // The folder browser starts at the current output folder and replaces it only on OK.
            dlg.SelectedPath = OutHtmlPath;
            if (dlg.ShowDialog() == DialogResult.OK)
                OutHtmlPath = dlg.SelectedPath;
            dlg.Dispose();
        }
    }
}
