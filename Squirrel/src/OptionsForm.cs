/*
 * Options dialog that shows the main and code fonts and lets the user change them and the XSL
 * template. Each font is kept as a name, size and colour held in public fields. Both font buttons
 * go through one helper that edits a font's fields by reference and then refreshes the labels. The
 * template button opens a template manager limited to file templates, and keeps its choice only on
 * OK with a non-empty path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NetSpell.SpellChecker.Dictionary;

namespace Squirrel
{
    /// <summary>
    /// Editor options. The caller fills the fields and boxes before ShowDialog and reads them back
    /// after OK; the template is chosen in the templates manager.
    /// </summary>
    public partial class OptionsForm : Form
    {
        public string docDir;
        public string xslTemplatePath;
        public string fntMainName;
        public float fntMainSize;
        public Color fntMainColor;
        public string fntCodeName;
        public float fntCodeSize;
        public Color fntCodeColor;
        public WordDictionary WordDictionaryObj;

        public OptionsForm()
        {
            InitializeComponent();
        }

        private void OptionsForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
            // The labels are filled on load rather than in the constructor, because the caller
            // sets the font fields after the form is constructed.
            showFonts();
        }

        private void showFonts()
        {
            labelMainFont.Text = fntMainName + ", " + fntMainSize + " pt";
            labelMainFont.ForeColor = fntMainColor;
            labelCodeFont.Text = fntCodeName + ", " + fntCodeSize + " pt";
            labelCodeFont.ForeColor = fntCodeColor;
        }

        private void buttonXslt_Click(object sender, EventArgs e)
        {
            TemplateManagerForm tmf = new TemplateManagerForm();
            tmf.TypeFilter = TemplateDataType.FilesTemplate;
            // The current name and path are passed in so the manager opens with them selected.
            tmf.SelectedTemplate = new TemplateData(textBoxXslt.Text, xslTemplatePath, TemplateDataType.FilesTemplate);
            // An empty path from the manager leaves the previous template in place.
            if (tmf.ShowDialog() == DialogResult.OK && tmf.SelectedTemplate.TemplatePath.Length > 0)
            {
                xslTemplatePath = tmf.SelectedTemplate.TemplatePath;
                textBoxXslt.Text = tmf.SelectedTemplate.TemplateName;
            }
            tmf.Dispose();
        }

        private void buttonMainFont_Click(object sender, EventArgs e)
        {
            chooseFont(ref fntMainName, ref fntMainSize, ref fntMainColor);
        }

        private void buttonCodeFont_Click(object sender, EventArgs e)
        {
            chooseFont(ref fntCodeName, ref fntCodeSize, ref fntCodeColor);
        }

        /// <summary>
        /// The parameters are refs to the fntMain or fntCode fields, so a confirmed choice writes
        /// straight into them, while cancelling leaves them unchanged.
        /// </summary>
        private void chooseFont(ref string name, ref float size, ref Color color)
        {
            fontDialog.Font = new Font(name, size);
            fontDialog.Color = color;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                name = fontDialog.Font.Name;
                // SizeInPoints keeps the stored size in points, which matches the " pt" shown in
                // the label.
                size = fontDialog.Font.SizeInPoints;
                color = fontDialog.Color;
                showFonts();
            }
        }
    }
}
