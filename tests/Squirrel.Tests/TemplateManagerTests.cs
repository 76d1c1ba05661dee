/*
 * Tests the template manager window on a temporary folder that becomes the documentation folder
 * for each test. The constructor creates the folder and points DocFolder at it, and Dispose
 * deletes it with everything written inside. Each test writes template files, lists their names in
 * the Settings collection for the type under test, and opens the form with that type as filter. It
 * then checks the list, the preview and what Settings and the files hold after the form closes.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Squirrel;
using Squirrel.Properties;
using Xunit;
using static EditorHarness;

public class TemplateManagerTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "squirrel-tm-" + Guid.NewGuid().ToString("N"));

    public TemplateManagerTests()
    {
        Directory.CreateDirectory(dir);
        Settings.Default.DocFolder = dir;
    }

    public void Dispose() { Directory.Delete(dir, true); }

    static string[] names(ListBox list) { return list.Items.Cast<object>().Select(i => i.ToString()).ToArray(); }

    TemplateManagerForm open(TemplateDataType filter)
    {
        TemplateManagerForm f = new TemplateManagerForm();
        f.TypeFilter = filter;
        f.Show();
        return f;
    }

    /// <summary>
    /// {0} takes an optional name comment and {1} a heading word. The preview shows that word
    /// followed by the title, so "Topic" yields "Topic Title".
    /// </summary>
    const string Xsl = "<?xml version=\"1.0\"?>\n<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">\n{0}"
        + "<xsl:template match=\"/xml/file\"><html><body><h1>{1} <xsl:value-of select=\"title\"/></h1></body></html></xsl:template>\n</xsl:stylesheet>\n";

    [Fact]
    public void ManagerListsPreviewsAddsAndRemovesTheFolderTemplates()
    {
        // files.xsl names itself "Topics" through its comment, while extra.xsl carries no name.
        File.WriteAllText(dir + "/files.xsl", string.Format(Xsl, "<!-- name:Topics -->\n", "Topic"));
        File.WriteAllText(dir + "/extra.xsl", string.Format(Xsl, "", "Extra"));
        // gone.xsl has no file, and only Topics appears in the list.
        Settings.Default.TemplatesInMgrFiles = new StringCollection { "files.xsl", "gone.xsl" };
        using (TemplateManagerForm f = open(TemplateDataType.FilesTemplate))
        {
            ListBox list = Get<ListBox>(f, "listBoxTemplateNames");
            Squirrel.WebBrowser preview = Get<Squirrel.WebBrowser>(f, "webBrowser1");
            Assert.True(f.ClientRectangle.Contains(Get<Button>(f, "buttonClose").Bounds));
            Assert.Equal(new[] { "Topics" }, names(list));
            Assert.Contains("<h1>Topic Title</h1>", preview.DocumentText);

            // A file that is no template keeps OK off, the name typed after it too.
            File.WriteAllText(dir + "/wrong.xsl", "<x />");
            bool okForWrong = true;
            // The OK button's state is read after both fields are filled, and the dialog is then
            // cancelled.
            Answer(p =>
            {
                Get<TextBox>(p, "textBoxPath").Text = dir + "\\wrong.xsl";
                Get<TextBox>(p, "textBoxName").Text = "Wrong";
                okForWrong = Get<Button>(p, "buttonOk").Enabled;
                return DialogResult.Cancel;
            });
            Get<Button>(f, "buttonAdd").PerformClick();
            Assert.False(okForWrong);

            // Add goes through the properties dialog, filled in and accepted.
            Answer(p =>
            {
                Get<TextBox>(p, "textBoxName").Text = "Extra";
                Get<TextBox>(p, "textBoxPath").Text = dir + "\\extra.xsl";
                // Clicking OK sets the dialog's result, which is returned so that it closes as
                // accepted.
                Get<Button>(p, "buttonOk").PerformClick();
                return p.DialogResult;
            });
            Get<Button>(f, "buttonAdd").PerformClick();
            Assert.Equal(new[] { "Extra", "Topics" }, names(list));
            // The added template becomes the selection, and the preview shows it.
            Assert.Equal("Extra", f.SelectedTemplate.TemplateName);
            Assert.Contains("<h1>Extra Title</h1>", preview.DocumentText);

            // Index 1 is Topics, so Remove takes files.xsl off the list.
            list.SelectedIndex = 1;
            Get<Button>(f, "buttonRemove").PerformClick();
            Assert.Equal(new[] { "Extra" }, names(list));
            f.Close();
        }
        // The saved list holds only extra.xsl: the removed template is dropped, and so is
        // gone.xsl, which had no file.
        Assert.Equal(new[] { "extra.xsl" }, Settings.Default.TemplatesInMgrFiles.Cast<string>());
        // extra.xsl was written without a name comment, so the name typed in the dialog is now
        // read from the file itself.
        Assert.Equal("Extra", Utils.GetTemplateNameFromFile(dir + "/extra.xsl"));
    }

    [Fact]
    public void ContainerPreviewMarksWhereMenuAndFileGo()
    {
        // A container page with head, menu and file markers around a separator.
        File.WriteAllText(dir + "/page.htm", "<html lang=\"en\"><head><!-- head --></head><body><!-- menu -->|<!-- file --></body></html>");
        Settings.Default.TemplatesInMgrHtmls = new StringCollection { "page.htm" };
        using (TemplateManagerForm f = open(TemplateDataType.HtmlContainer))
        {
            string html = Get<Squirrel.WebBrowser>(f, "webBrowser1").DocumentText;
            // A base element pointing at the documentation folder is placed right after the
            // opening html tag.
            Assert.Contains("<html lang=\"en\"><base href=\"" + dir + "\\\">", html);
            // The menu and file markers are replaced by placeholder texts in the preview.
            Assert.Contains("<body>Here is menu going...|Here is file going...</body>", html);
        }
    }
}
