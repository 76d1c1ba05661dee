/*
 * Edits the name and path of one template and reports the result once OK is accepted. Before
 * ShowDialog the caller fills TemplateName and TemplatePath and sets TypeFilter and listCurrent;
 * afterwards it reads TemplateName, TemplatePath and TemplateType, all of which come from Result.
 * Load and every text change call enableOK, which passes the path to setInfo to classify the file,
 * show a coloured verdict and decide whether OK is allowed. OK validates the fields, may write the
 * name into the file itself, fills Result and closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Squirrel
{
    /// <summary>
    /// 	Application window for editing properties of a single template.
    /// </summary>
    public partial class TemplatePropertiesForm : Form
    {
        /// <summary>
        /// The getters read this field rather than the text boxes, so after Cancel the caller gets
        /// back the values it passed in.
        /// </summary>
        private TemplateData Result = TemplateData.Empty;
        public TemplateDataType TypeFilter;
        public ListBox listCurrent; // to check if the template which first be added is already in list 

        public TemplatePropertiesForm()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Only a file whose full path starts with DocFolder plus a backslash is accepted; any
        /// other file gets a warning and leaves the path unchanged. The name is filled from the
        /// file only while the name box is empty, and setInfo then re-evaluates OK for whatever
        /// path is in the box.
        /// </summary>
        private void buttonSelPath_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            string templatesFolder = Properties.Settings.Default.DocFolder + "\\";
            ofd.InitialDirectory = templatesFolder;
            ofd.CheckFileExists = true;
            ofd.Filter = "Template files|*.xslt;*.xsl;*.htm;*.html|XSLT files|*.xslt;*.xsl|HTML files|*.htm;*.html";
            ofd.Multiselect = false;
            DialogResult dr = ofd.ShowDialog();
            if (dr == DialogResult.OK)
            {
                string fileName = ofd.FileName;
                if (fileName.StartsWith(templatesFolder))
                {
                    textBoxPath.Text = fileName;
                    if (textBoxName.Text.Length == 0)
                        textBoxName.Text = Utils.GetTemplateNameFromFile(fileName);
                }
                else
                {
                    MessageBox.Show("Please select a file from project's folder.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            setInfo(textBoxPath.Text);
            ofd.Dispose();
            buttonOk.Focus();
        }

        /// <summary>
        /// Gets type of template
        /// </summary>
        public TemplateDataType TemplateType
        {
            get { return Result.TemplateType; }
        }

        /// <summary>
        /// Gets or sets name of the template
        /// </summary>
        public string TemplateName
        {
            get { return Result.TemplateName; }
            // Setting the text box raises TextChanged, so an assignment made before ShowDialog
            // already runs enableOK.
            set { Result.TemplateName = value; textBoxName.Text = value; }
        }

        /// <summary>
        /// Gets or sets path to the template
        /// </summary>
        public string TemplatePath
        {
            get { return Result.TemplatePath; }
            set { Result.TemplatePath = value; textBoxPath.Text = value; }
        }

        /// <summary>
        /// Checks run in order: empty name, empty path, missing file, then duplicate. Each failure
        /// focuses the box concerned and keeps the dialog open. OK has no DialogResult of its own,
        /// so the result is set here explicitly.
        /// </summary>
        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            if (textBoxName.Text.Length == 0)
            {
                MessageBox.Show("Name is empty.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxName.Focus();
                return;
            }
            if (textBoxPath.Text.Length == 0)
            {
                MessageBox.Show("Path is empty.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxPath.Focus();
                return;
            }
            if (!File.Exists(textBoxPath.Text))
            {
                MessageBox.Show("File \"" + textBoxPath.Text + "\" does not exists.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                textBoxPath.Focus();
                return;
            }
            // Both properties still being empty marks an Add from TemplateManagerForm. Only new
            // entries are checked for duplicates, by an exact, case-sensitive comparison with each
            // listed path.
            if (this.TemplateName == "" && this.TemplatePath == "" && this.listCurrent != null)
            {
                for (int i = 0; i < listCurrent.Items.Count; i++)
                {
                    TemplateData td = (TemplateData)listCurrent.Items[i];
                    if (td.TemplatePath == textBoxPath.Text)
                    {
                        MessageBox.Show("File \"" + textBoxPath.Text + "\" is already in templates.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        textBoxPath.Focus();
                        return;
                    }
                }
            }
            TemplateDataType templateType = XmlUtils.GetTemplateType(textBoxPath.Text);
            
            // A changed name is written into the template file itself through
            // Utils.SetTemplateNameInFile before the result is stored.
            if (textBoxName.Text != Utils.GetTemplateNameFromFile(textBoxPath.Text))
                Utils.SetTemplateNameInFile(textBoxPath.Text, textBoxName.Text);

            Result.TemplateName = textBoxName.Text;
            Result.TemplatePath = textBoxPath.Text;
            Result.TemplateType = templateType;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void TemplatePropertiesForm_Load(object sender, System.EventArgs e)
        {
            labelInfo.Text = "";
            enableOK();
            setInfo(this.TemplatePath);
        }

        private void enableOK()
        {            
            // Both text boxes raise this handler. Typing in either one recomputes OK from text
            // length, and setInfo's type check still has the last word.
            buttonOk.Enabled = (textBoxName.Text.Length > 0) && (textBoxPath.Text.Length > 0);
            if (buttonOk.Enabled)
                setInfo(textBoxPath.Text);
        }

        private void setInfo(string templatePath)
        {
            // With no path, the label and the OK state stay as they were.
            if (string.IsNullOrEmpty(templatePath)) return;
            TemplateDataType templateType = XmlUtils.GetTemplateType(templatePath);
            switch (templateType)
            {
                case TemplateDataType.Wrong:
                    labelInfo.Text = "Template is not valid.";
                    labelInfo.ForeColor = Color.Red;
                    break;
                case TemplateDataType.FilesTemplate:
                    labelInfo.Text = "This is a valid template for Files.";
                    labelInfo.ForeColor = Color.Green;
                    buttonOk.Enabled = true;
                    break;
                case TemplateDataType.MenuTemplate:
                    labelInfo.Text = "This is a valid template for Menus.";
                    labelInfo.ForeColor = Color.Green;
                    buttonOk.Enabled = true;
                    break;
                case TemplateDataType.Unknown:
                    labelInfo.Text = "Template is valid. Can't determine its type.";
                    labelInfo.ForeColor = Color.YellowGreen;
                    buttonOk.Enabled = true; 
                    break;
                case TemplateDataType.HtmlContainer:
                    labelInfo.Text = "This is a valid template for HTML Container.";
                    labelInfo.ForeColor = Color.Green;
                    buttonOk.Enabled = true; 
                    break;
            }
            // This assignment overrides the per-case settings: OK is allowed only for the filter's
            // own type or for Unknown. With TypeFilter set to MenuTemplate, a files template shows
            // its green message yet OK stays disabled, and a Wrong file is always refused.
            this.buttonOk.Enabled = ( (this.TypeFilter == templateType) || (templateType == TemplateDataType.Unknown) );
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            enableOK();
        }
    }
}
