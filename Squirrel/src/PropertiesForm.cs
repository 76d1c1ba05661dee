using System;
using System.IO;
using System.Windows.Forms;

namespace Squirrel
{
    /// <summary>
    /// A tree node's title and file. The file is given relative to docFolder; the caller checks
    /// and uses what is typed here.
    /// </summary>
    public partial class PropertiesForm : Form
    {
        public string docFolder;
        public string oldFile;

        public PropertiesForm(Form owner, bool bEditMode)
        {
            InitializeComponent();
            Owner = owner;
            dlg.CheckFileExists = false;
            dlg.Title = "Select file";
            dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
        }

        private void PropertiesForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
            textBoxTitle_TextChanged(null, EventArgs.Empty);
        }

        private void textBoxTitle_TextChanged(object sender, EventArgs e)
        {
            buttonOk.Enabled = (textBoxTitle.Text.Length > 0);
        }

        OpenFileDialog dlg = new OpenFileDialog();

        private void buttonSelFile_Click(object sender, EventArgs e)
        {
            string folder = docFolder.Replace('/', '\\');
            dlg.InitialDirectory = Path.GetDirectoryName(folder + "\\" + textBoxFile.Text);
            dlg.FileName = Path.GetFileName(textBoxFile.Text);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Only a file inside the documentation folder can be a node's file; "C:\Docs\a\b.xml"
                // with docFolder "C:\Docs" becomes "a\b.xml".
                string file = dlg.FileName.Replace('/', '\\');
                if (file.StartsWith(folder + "\\"))
                    textBoxFile.Text = file.Substring(folder.Length + 1);
                else
                    MessageBox.Show("The file must be inside the documentation folder \"" + docFolder + "\".", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
