/*
 * Lets the user browse, preview, add, edit and remove templates of one kind and pick one of them.
 * On Load the form seeds default template lists in the application settings, fills a sorted list
 * box from the collection chosen by TypeFilter and selects the entry whose path matches
 * SelectedTemplate, or else the first entry. Each selection change updates the buttons, renders a
 * preview in the embedded browser and records the selection. The preview is either an XSLT
 * template run over a bundled sample or an HTML container with its placeholders filled in. Add and
 * Edit open TemplatePropertiesForm, and when the form closes the listed paths are written back
 * into the same settings collection.
 */
using System.Collections.Specialized;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Xsl;

namespace Squirrel
{
    /// <summary>
    /// The structure specifies template data
    /// </summary>
    public struct TemplateData
    {
        public string TemplateName;
        public string TemplatePath;
        public TemplateDataType TemplateType;

        public TemplateData(string sName, string sPath, TemplateDataType eType)
        {
            TemplateName = sName;
            TemplatePath = sPath;
            TemplateType = eType;
        }

        /// <summary>
        /// Returns a new value on each get, with an empty name and path and the Unknown type; Load
        /// treats such a selection as a files template and, finding no matching path, selects the
        /// first item.
        /// </summary>
        public static TemplateData Empty
        {
            get { return new TemplateData("", "", TemplateDataType.Unknown); }
        }

        /// <summary>
        /// With no display member set, the list box shows and sorts items by this text, so the
        /// sorted list is ordered by template name.
        /// </summary>
        public override string ToString()
        {
            return TemplateName;
        }
    }

    /// <summary>
    /// Dialog for manipulating templates
    /// </summary>
    public partial class TemplateManagerForm : Form
    {
        /// <summary>
        /// Holds the current choice, which callers read through SelectedTemplate after the dialog
        /// closes; a caller may set it beforehand to preselect an entry by its path.
        /// </summary>
        private TemplateData selectedTemplate = TemplateData.Empty;

        /// <summary>
        /// Creates template management dialog
        /// </summary>
        public TemplateManagerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Picks which settings collection is listed and saved: files, menus or HTML containers,
        /// with files for any other value. It is also passed on to TemplatePropertiesForm, so set
        /// it before showing the dialog.
        /// </summary>
        public TemplateDataType TypeFilter;

        private void TemplateManagerForm_Load(object sender, System.EventArgs e)
        {
            // Mono scales the controls after the form's own Resize, past its bottom and right
            // edges; laying them out again puts the buttons back inside the dialog.
            TemplateManagerForm_Resize(sender, e);

            if (selectedTemplate.TemplateType == TemplateDataType.Unknown ||
                selectedTemplate.TemplateType == TemplateDataType.Wrong)
            {
                selectedTemplate.TemplateType = TemplateDataType.FilesTemplate;
            }

            webBrowser1.Navigate("about:blank");

            addTemplates();
            if (listBoxTemplateNames.Items.Count > 0)
            {
                for (int i = 0; i < listBoxTemplateNames.Items.Count; i++)
                {
                    // Paths are compared case-insensitively, so A.XSL matches a.xsl. Setting
                    // SelectedIndex raises SelectedIndexChanged, which renders the preview.
                    if (((TemplateData)listBoxTemplateNames.Items[i]).TemplatePath.ToLower() ==
                        selectedTemplate.TemplatePath.ToLower())
                    {
                        listBoxTemplateNames.SelectedIndex = i;
                        return;
                    }
                }

                // No path matched, for example when SelectedTemplate is Empty, so the first sorted
                // entry is shown.
                listBoxTemplateNames.SelectedIndex = 0;
            }
            else
                loadEmptyPreview();
        }

        private void loadEmptyPreview()
        {
            loadPreviewHtml(@"<html><body bgcolor='#ece9d8'><table width='100%' height='100%' border='0'><tr><td height='100%' align='center' valign='middle'>Click template name in the list for preview.</td></tr></table></body></html>");
        }

        /// <summary>
        /// Anchors Add 8 pixels above the client bottom and Close 12 pixels from the right edge,
        /// then moves the other buttons and resizes the browser by the same offsets. At the
        /// designer size of 425x288, Add stays at 257 and Close at 338, so both deltas are 0. A
        /// client 100 pixels taller puts Add at 357 and moves Edit, Remove, Select and Close down
        /// by 100.
        /// </summary>
        private void TemplateManagerForm_Resize(object sender, System.EventArgs e)
        {
            int oldbuttonAddTop = buttonAdd.Top;

            buttonAdd.Top = this.ClientRectangle.Height - 8 - buttonAdd.Height;

            int verticalDelta = buttonAdd.Top - oldbuttonAddTop;

            int oldbuttonCloseRight = buttonClose.Right;
            buttonClose.Left = this.ClientRectangle.Width - 12 - buttonClose.Width;

            int horizontalDelta = buttonClose.Right - oldbuttonCloseRight;

            buttonEdit.Top += verticalDelta;
            buttonRemove.Top += verticalDelta;
            buttonSelect.Top += verticalDelta;
            buttonClose.Top += verticalDelta;

            webBrowser1.Width += horizontalDelta;
            webBrowser1.Height += verticalDelta;

            // The list is stretched to end 7 pixels above Add's top, then shrunk by whole items
            // until it no longer reaches Add. With the list top at 25, Add at 257 and 13-pixel
            // items, a height of 250 steps to 237 and then 224, so the list ends at 249.
            listBoxTemplateNames.Height = (buttonAdd.Top - 7);

            while (listBoxTemplateNames.Bottom > buttonAdd.Top && listBoxTemplateNames.Height > listBoxTemplateNames.ItemHeight)
                listBoxTemplateNames.Height -= listBoxTemplateNames.ItemHeight;

        }

        /// <summary>
        /// Gets selected template from the dialog
        /// </summary>
        public TemplateData SelectedTemplate
        {
            get
            {
                return selectedTemplate;
            }
            set
            {
                selectedTemplate = value;
            }
        }

        /// <summary>
        /// For a browser control whose major version is below 7, the control loads a blank page,
        /// pumps messages until it is complete, and then writes the HTML into that document. Newer
        /// versions clear the current document and take the HTML through DocumentText.
        /// </summary>
        private void loadPreviewHtml(string sHtml)
        {
            if (webBrowser1.Version.Major < 7)
            {
                webBrowser1.Navigate("about:blank");
                while (webBrowser1.ReadyState != WebBrowserReadyState.Complete)
                {
                    Application.DoEvents();
                }
                webBrowser1.Document.Write(sHtml);
            }
            else
            {
                webBrowser1.Document.Write(string.Empty);

                webBrowser1.DocumentText = sHtml;

            }
        }

        /// <summary>
        /// Every collection that is missing or empty is reseeded, not only the one TypeFilter
        /// selects. The default names are relative and are resolved against DocFolder in
        /// addTemplate.
        /// </summary>
        private void addTemplates()
        {
            if (Properties.Settings.Default.TemplatesInMgrFiles == null || Properties.Settings.Default.TemplatesInMgrFiles.Count == 0)
            {
                Properties.Settings.Default.TemplatesInMgrFiles = new StringCollection();
                Properties.Settings.Default.TemplatesInMgrFiles.Add("_TemplateMSDN.xsl");
                Properties.Settings.Default.TemplatesInMgrFiles.Add("_TemplateMSDN_HTML2Pilots.xsl");
            }

            if (Properties.Settings.Default.TemplatesInMgrMenus == null || Properties.Settings.Default.TemplatesInMgrMenus.Count == 0)
            {
                Properties.Settings.Default.TemplatesInMgrMenus = new StringCollection();
                Properties.Settings.Default.TemplatesInMgrMenus.Add("_TemplateMenu.xsl");
            }

            if (Properties.Settings.Default.TemplatesInMgrHtmls == null || Properties.Settings.Default.TemplatesInMgrHtmls.Count == 0)
            {
                Properties.Settings.Default.TemplatesInMgrHtmls = new StringCollection();
                Properties.Settings.Default.TemplatesInMgrHtmls.Add("_Html2PilotsTemplate.htm");
            }

            foreach (string sTemplatePath in getProperCollection())
                addTemplate(sTemplatePath, null);
        }

        private StringCollection getProperCollection()
        {
            StringCollection sProper = null;
            switch (TypeFilter)
            {
                case TemplateDataType.FilesTemplate: sProper = Properties.Settings.Default.TemplatesInMgrFiles; break;
                case TemplateDataType.MenuTemplate: sProper = Properties.Settings.Default.TemplatesInMgrMenus; break;
                case TemplateDataType.HtmlContainer: sProper = Properties.Settings.Default.TemplatesInMgrHtmls; break;
                default: sProper = Properties.Settings.Default.TemplatesInMgrFiles; break;
            }
            return sProper;
        }

        /// <summary>
        /// A relative path is joined to DocFolder with a backslash, so _TemplateMenu.xsl under
        /// D:\Proj becomes D:\Proj\_TemplateMenu.xsl. A path whose file does not exist is skipped
        /// without a message, and a null or empty name is read from the file.
        /// </summary>
        private void addTemplate(string templatePath, string templateName)
        {
            if (!Path.IsPathRooted(templatePath))
                templatePath = Properties.Settings.Default.DocFolder + "\\" + templatePath;
            if (!string.IsNullOrEmpty(templatePath) && File.Exists(templatePath))
            {
                if (string.IsNullOrEmpty(templateName))
                {
                    templateName = Utils.GetTemplateNameFromFile(templatePath);
                }

                TemplateDataType templateType = XmlUtils.GetTemplateType(templatePath);

                TemplateData template = new TemplateData(
                    templateName,
                    templatePath,
                    templateType);
                listBoxTemplateNames.Items.Add(template);
            }
        }

        /// <summary>
        /// Runs on every close, whether through Select, Close or the window's close box, so list
        /// changes are kept either way. Removing DocFolder plus a backslash from each path stores
        /// paths under DocFolder in relative form, the reverse of addTemplate.
        /// </summary>
        private void TemplateManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            StringCollection sProper = getProperCollection();
            if (sProper != null)
                sProper.Clear();
            else
                sProper = new StringCollection();
            foreach (object item in listBoxTemplateNames.Items)
            {
                TemplateData td = (TemplateData)item;
                sProper.Add(td.TemplatePath.Replace(Properties.Settings.Default.DocFolder + "\\", ""));
            }
        }

        /// <summary>
        /// An empty name and path tell TemplatePropertiesForm this is a new template, which turns
        /// on its duplicate check against the list passed in. Because the list is sorted, Add
        /// returns the item's sorted position, and selecting that position triggers the preview.
        /// </summary>
        private void buttonAdd_Click(object sender, System.EventArgs e)
        {
            TemplateData td = TemplateData.Empty;
            TemplatePropertiesForm tpf = new TemplatePropertiesForm();
            tpf.TypeFilter = this.TypeFilter;
            tpf.listCurrent = this.listBoxTemplateNames;
            tpf.TemplateName = "";            
            tpf.TemplatePath = "";
            if (tpf.ShowDialog() == DialogResult.OK)
            {
                td.TemplateName = tpf.TemplateName;
                td.TemplatePath = tpf.TemplatePath;
                td.TemplateType = tpf.TemplateType;

                int index = this.listBoxTemplateNames.Items.Add(td);
                selectedTemplate = td;
                listBoxTemplateNames.SelectedIndex = index;
            }
            tpf.Dispose();
            listBoxTemplateNames.Focus();
        }

        private void buttonEdit_Click(object sender, System.EventArgs e)
        {
            // Edit is enabled only while an item is selected. Unboxing gives a copy of the item,
            // which replaces the listed one after it is removed and added again, so the sorted
            // list places it by its possibly new name.
            TemplateData td = (TemplateData)listBoxTemplateNames.SelectedItem;
            TemplatePropertiesForm tpf = new TemplatePropertiesForm();
            tpf.TypeFilter = this.TypeFilter;
            tpf.listCurrent = this.listBoxTemplateNames;
            tpf.TemplateName = td.TemplateName;
            tpf.TemplatePath = td.TemplatePath;
            if (tpf.ShowDialog() == DialogResult.OK)
            {
                td.TemplateName = tpf.TemplateName;
                td.TemplatePath = tpf.TemplatePath;
                td.TemplateType = tpf.TemplateType;

                listBoxTemplateNames.Items.RemoveAt(listBoxTemplateNames.SelectedIndex);

                int index = this.listBoxTemplateNames.Items.Add(td);
                selectedTemplate = td;
                listBoxTemplateNames.SelectedIndex = index;
            }
            tpf.Dispose();
            listBoxTemplateNames.Focus();
        }

        private void buttonRemove_Click(object sender, System.EventArgs e)
        {
            // After a removal the same index is reselected, or the one before it when the last
            // item was removed. With three items, removing index 2 leaves two items and selects
            // index 1; removing the only item leaves nothing selected.
            int curIdx = listBoxTemplateNames.SelectedIndex;
            if (curIdx != -1)
            {
                listBoxTemplateNames.Items.RemoveAt(curIdx);
                if (curIdx >= listBoxTemplateNames.Items.Count)
                    curIdx--;
                if (curIdx >= 0)
                    listBoxTemplateNames.SelectedIndex = curIdx;
            }
            listBoxTemplateNames.Focus();
        }

        private void buttonSelect_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Buttons are enabled before the preview runs, because a failing XSLT load during the
        /// preview turns Select off again.
        /// </summary>
        private void listBoxTemplateNames_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            enableButtons();
            showPreview();
            if (listBoxTemplateNames.SelectedIndex != -1)
                selectedTemplate = (TemplateData)listBoxTemplateNames.SelectedItem;
            else
                selectedTemplate = TemplateData.Empty;
        }

        private void showPreview()
        {
            if (listBoxTemplateNames.SelectedIndex == -1)
            {
                loadEmptyPreview();
                return;
            }
            TemplateData td = (TemplateData)listBoxTemplateNames.SelectedItem;

            // Only these three types get a preview; Unknown and Wrong leave the browser showing
            // its previous content.
            if (td.TemplateType == TemplateDataType.FilesTemplate ||
                td.TemplateType == TemplateDataType.MenuTemplate)
            {
                loadXmlTemplatePreview(td);
            }
            else if (td.TemplateType == TemplateDataType.HtmlContainer)
            {
                loadHtmlContainerPreview(td);
            }
        }

        /// <summary>
        /// The placeholder comments are replaced with visible text. A base tag is inserted right
        /// after the opening html tag so that relative links and images resolve against the
        /// template's own folder, and the HTML then passes through RegExUtils.GetPreviewHtmlString.
        /// </summary>
        private void loadHtmlContainerPreview(TemplateData td)
        {
            if (!File.Exists(td.TemplatePath))
            {
                loadEmptyPreview();
                return;
            }
            string html = "";
            using (StreamReader sr = new StreamReader(td.TemplatePath))
            {
                html = sr.ReadToEnd();
                sr.Close();
            }

            html = html.Replace("<!-- file -->", "Here is file going...");
            html = html.Replace("<!-- menu -->", "Here is menu going...");           
            string baseFolder = Path.GetDirectoryName(td.TemplatePath) + "\\";
            
            Match match = Regex.Match(html, "<html([^>]+)*>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (match.Success)
            {
                int index = html.IndexOf(match.Value);
                int length = match.Value.Length;
                html =
                    html.Substring(0, index + length) +
                    "<base href=\"" + baseFolder + "\">" +
                    html.Substring(index + length);
            }
            html = RegExUtils.GetPreviewHtmlString(html, null);
            loadPreviewHtml(html);
            return;

        }

        /// <summary>
        /// The template is compiled and run over a bundled sample: the files sample for
        /// FilesTemplate and the menu sample for any other type. A load failure shows the exception
        /// text, plus the inner exception's text when there is one, and disables Select; a
        /// successful render enables Select.
        /// </summary>
        private void loadXmlTemplatePreview(TemplateData td)
        {
            XslCompiledTransform xslTrans = new XslCompiledTransform();

            string sError;
            try
            {
                xslTrans.Load(td.TemplatePath);
            }
            catch (System.Exception exc)
            {
                sError = "Can't load XSLT. Exception occurred:\n" + exc.Message;
                if (exc.InnerException != null)
                {
                    sError = sError + "\n" + exc.InnerException.Message;
                }
                loadPreviewHtml(@"<html><body bgcolor='#ece9d8'><table width='100%' height='100%' border='0'><tr><td height='100%' align='center' valign='middle'>" + sError + "</td></tr></table></body></html>");
                buttonSelect.Enabled = false;
                return;
            }

            XmlReader xr = null;

            if (td.TemplateType == TemplateDataType.FilesTemplate)
                xr = XmlReader.Create(new StringReader(Properties.Resources.TestXmlDoc));
            else
                xr = XmlReader.Create(new StringReader(Properties.Resources.TestXmlMenu));

            StringWriter sw = new StringWriter();
            xslTrans.Transform(xr, null, sw);

            string html = sw.ToString();

            string folder = Path.GetDirectoryName(td.TemplatePath) + "\\";            

            // Only a bare <html> tag, in any letter case, gets the base tag; an html tag that
            // carries attributes gets none.
            html = Regex.Replace(html, "<html>", "<html ><base href=\"" + folder + "\">", RegexOptions.IgnoreCase);
            html = RegExUtils.GetPreviewHtmlString(html, null);
            loadPreviewHtml(html);
            buttonSelect.Enabled = true;
            return;
        }

        private void enableButtons()
        {
            buttonEdit.Enabled = buttonRemove.Enabled = buttonSelect.Enabled =
                listBoxTemplateNames.SelectedIndex != -1;
        }

        /// <summary>
        /// Select has DialogResult OK, so clicking it through PerformClick closes the dialog with
        /// OK and the current SelectedTemplate.
        /// </summary>
        private void listBoxTemplateNames_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listBoxTemplateNames.SelectedItem != null)
            {
                buttonSelect.PerformClick();
            }
        }

        private void listBoxTemplateNames_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                buttonRemove.PerformClick();
        }
    }
}
