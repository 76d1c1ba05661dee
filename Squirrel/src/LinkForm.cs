using System;
using System.Windows.Forms;
using System.IO;

namespace Squirrel
{
    public partial class LinkForm : Form
    {
        string m_BaseDir;
        MyCropPasteWnd cropPasteWatcher1;
        MyCropPasteWnd cropPasteWatcher2;

        public LinkForm()
        {
            InitializeComponent();
            dlg.Multiselect = false;
            dlg.Title = "Select file";
            dlg.Filter = "All files (*.*)|*.*";
            dlg.RestoreDirectory = true;//remember last dir opened
        }

        //full path sPath
        public string BaseDir
        {
            set 
            { 
                m_BaseDir = value;
            }
        }

        public bool IsCustomLink
        {
            get { return radioButtonCust.Checked; }
        }

        public string LinkUrl
        {
            get
            {
                // Document mode: a selected list entry wins over text typed into the combo.
                if (radioButtonDoc.Checked)
                {
                    if (comboBoxLinks.SelectedItem != null)
                    {
                        TextPair p = (TextPair)comboBoxLinks.SelectedItem;
                        return Utils.GetAbsPath(m_BaseDir + "\\q.q", p.Path);//m_BaseDir is file path
                    }
                    else
                        return comboBoxLinks.Text;
                }
                else
                {
                    string sExt = textBoxCustomLink.Text ?? "";
                    return (sExt.Trim().ToLower() == "http://" ? "" : sExt);
                }
            }
            set
            {
                // Custom mode is the default; the branch below may switch to document mode.
                radioButtonCust.Checked = true;
                textBoxCustomLink.Focus();
                if (string.IsNullOrEmpty(value))
                    textBoxCustomLink.Text = "http://";
                else
                {
                    int iInd = getPathIndexInCombobox(value);
                    // Both conditions must hold; e.g. "a/b.htm" selects the entry whose Path is
                    // "a\b.htm" only if that file exists under m_BaseDir, otherwise it becomes
                    // custom text.
                    if (File.Exists(m_BaseDir + "\\" + value) && iInd != -1)
                    {
                        comboBoxLinks.SelectedIndex = iInd;
                        radioButtonDoc.Checked = true;
                        comboBoxLinks.Focus();
                    }
                    else
                        textBoxCustomLink.Text = value;
                }
            }
        }

        /// <summary>
        /// Same mode rules as LinkUrl, but yields the entry's Name rather than its resolved path.
        /// </summary>
        public string DefaultLinkText
        {
            get 
            {
                if (radioButtonDoc.Checked)
                {
                    if (comboBoxLinks.SelectedItem != null)
                    {
                        TextPair p = (TextPair)comboBoxLinks.SelectedItem;
                        return p.Name;
                    }
                    else
                        return comboBoxLinks.Text;
                }
                else
                {
                    string sExt = textBoxCustomLink.Text ?? "";
                    return (sExt.Trim().ToLower() == "http://" ? "" : sExt);
                }
            }
        }

        /// <summary>
        /// Only the argument has slashes normalized; stored entry paths are compared as they are,
        /// ignoring case, and -1 means not listed.
        /// </summary>
        private int getPathIndexInCombobox(string sPath)
        {
            sPath = sPath.Replace('/', '\\');
            int iCount = comboBoxLinks.Items.Count;
            for (int i = 0; i < iCount; i++)
            {
                if (((TextPair)comboBoxLinks.Items[i]).Path.ToLower() == sPath.ToLower())
                    return i;
            }
            return -1;
        }

        private void LinkForm_Load(object sender, EventArgs e)
        {
            cropPasteWatcher1 = new MyCropPasteWnd(comboBoxLinks);
            cropPasteWatcher2 = new MyCropPasteWnd(textBoxCustomLink);
            CenterToParent();
            enableOK();
            // The placeholder is filled only if the LinkUrl setter has not already put text there.
            if (String.IsNullOrEmpty(textBoxCustomLink.Text))
                textBoxCustomLink.Text = "http://";
        }

        /// <summary>
        /// OK needs a topic (document link) or a custom link beyond the bare "http://".
        /// </summary>
        private void enableOK()
        {
            buttonOk.Enabled = (LinkUrl.Trim().Length > 0);
        }

        /// <summary>
        /// Shared by both radio buttons, so it runs on each change of either.
        /// </summary>
        private void radio_CheckedChanged(object sender, EventArgs e)
        {
            comboBoxLinks.Enabled = radioButtonDoc.Checked;
            // The file button is enabled together with the custom text box.
            textBoxCustomLink.Enabled = buttonSelFile.Enabled = radioButtonCust.Checked;
            enableOK();
        }

        /// <summary>
        /// Also wired to the combo box's TextChanged, so OK follows edits in either control.
        /// </summary>
        private void textBoxCustomLink_TextChanged(object sender, EventArgs e)
        {
            enableOK();
        }

        OpenFileDialog dlg = new OpenFileDialog();

        private void buttonSelFile_Click(object sender, EventArgs e)
        {
            dlg.InitialDirectory = Properties.Settings.Default.DocFolder;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Drops a leading DocFolder part, whatever its letter case, and a leading
                // backslash, so "C:\Docs\a\b.htm" with DocFolder "C:\Docs" becomes "a\b.htm".
                string docFolder = Properties.Settings.Default.DocFolder;
                textBoxCustomLink.Text = dlg.FileName;
                if (docFolder.Length > 0 && dlg.FileName.StartsWith(docFolder, StringComparison.OrdinalIgnoreCase))
                    textBoxCustomLink.Text = dlg.FileName.Substring(docFolder.Length);
                if (textBoxCustomLink.Text.StartsWith("\\"))
                    textBoxCustomLink.Text = textBoxCustomLink.Text.Substring(1);
            }
            dlg.Dispose();
        }

    }
}
