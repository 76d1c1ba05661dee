/*
 * Tests the static helpers of Utils and XmlUtils against files written into a temporary folder.
 * The areas covered are relative and absolute link paths, a template name stored inside a template
 * file, the SVN delete and add queues, and template type detection. xUnit builds a new instance
 * for each test, so every test gets its own folder, and Dispose deletes that folder recursively.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using Squirrel;
using Xunit;

public class UtilsTests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so folders from parallel runs never
    /// collide.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "squirrel-utils-" + Guid.NewGuid().ToString("N"));

    public UtilsTests() { Directory.CreateDirectory(dir); }

    public void Dispose() { Directory.Delete(dir, true); }

    string write(string name, string text)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    /// <summary>
    /// The {0} placeholder fills the template's match attribute, and that value alone changes
    /// between the type-detection cases.
    /// </summary>
    const string Xsl = "<?xml version=\"1.0\"?>\n<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\">\n"
        + "<xsl:template match=\"{0}\"><html><body/></html></xsl:template>\n</xsl:stylesheet>\n";

    [Fact]
    public void LinksAreMadeRelativeAndResolvedBack()
    {
        // From folder C:\a\b, the target is one level up and then into c, giving ..\c\f.xml. The
        // next case shows that a trailing backslash on the base is accepted.
        Assert.Equal(@"..\c\f.xml", Utils.MakeRelPath(@"C:\a\b", @"C:\a\c\f.xml"));
        Assert.Equal(@"sub\b.xml", Utils.MakeRelPath(@"C:\Docs\", @"C:\Docs\sub\b.xml"));
        // The base is a file, so links resolve from its folder. Forward slashes come back as
        // backslashes.
        Assert.Equal(@"C:\a\img\p.png", Utils.GetAbsPath(@"C:\a\b\x.xml", "../img/p.png"));
        Assert.Equal(@"C:\img\p.png", Utils.GetAbsPath(@"C:\a\b\x.xml", @"..\..\img\p.png"));
        Assert.Equal(@"C:\a\b\p.png", Utils.GetAbsPath(@"C:\a\b\x.xml", @".\p.png"));
        // Climbing above the drive root yields an empty string.
        Assert.Equal("", Utils.GetAbsPath(@"C:\x.xml", "../p.png"));
    }

    [Fact]
    public void TemplateNameIsWrittenIntoTheFileAndReadBack()
    {
        string xsl = write("t.xsl", string.Format(Xsl, "/xml/file"));
        // A file with no name comment reads as "Unnamed".
        Assert.Equal("Unnamed", Utils.GetTemplateNameFromFile(xsl));
        Utils.SetTemplateNameInFile(xsl, "My Docs");
        Assert.Contains("<!-- name:\"My Docs\" -->", File.ReadAllText(xsl));
        Assert.Equal("My Docs", Utils.GetTemplateNameFromFile(xsl));
        // Setting the name again replaces the stored one.
        Utils.SetTemplateNameInFile(xsl, "Plain");
        Assert.Equal("Plain", Utils.GetTemplateNameFromFile(xsl));

        // The name is stored in HTML pages too, with or without attributes on the html element.
        string htm = write("t.htm", "<html lang=\"en\"><body><!-- file --></body></html>");
        Utils.SetTemplateNameInFile(htm, "Site");
        Assert.Equal("Site", Utils.GetTemplateNameFromFile(htm));
        string plain = write("p.htm", "<html><body><!-- file --></body></html>");
        Utils.SetTemplateNameInFile(plain, "Plain page");
        Assert.Equal("Plain page", Utils.GetTemplateNameFromFile(plain));
        // A missing file also reads as "Unnamed".
        Assert.Equal("Unnamed", Utils.GetTemplateNameFromFile(Path.Combine(dir, "missing.xsl")));
    }

    [Fact]
    public void SvnQueuedDeleteAndAddOfOneFileCancelOut()
    {
        // The queues are static: what other tests left in them goes first.
        foreach (FieldInfo queue in typeof(Utils).GetFields(BindingFlags.NonPublic | BindingFlags.Static))
            if (queue.Name.StartsWith("m_svn"))
                ((ArrayList)queue.GetValue(null)).Clear();
        // The file is never created, so only its path goes into the queues.
        string file = Path.Combine(dir, "topic.xml");
        Utils.svnDelFile(file);
        Assert.True(Utils.svnNeedUpdate());
        Utils.svnAddFile(file);
        // A queued delete followed by an add of the same path leaves nothing to update.
        Assert.False(Utils.svnNeedUpdate());
    }

    [Fact]
    public void TemplateTypeIsReadFromTheFile()
    {
        // A match of "/xml/file" selects a files template, "/menu" a menu template, and "/" an
        // unknown one.
        Assert.Equal(TemplateDataType.FilesTemplate, XmlUtils.GetTemplateType(write("f.xsl", string.Format(Xsl, "/xml/file"))));
        Assert.Equal(TemplateDataType.MenuTemplate, XmlUtils.GetTemplateType(write("m.xsl", string.Format(Xsl, "/menu"))));
        Assert.Equal(TemplateDataType.Unknown, XmlUtils.GetTemplateType(write("u.xsl", string.Format(Xsl, "/"))));
        // HTML marked with head, menu and file comments is a container. Plain HTML, non-stylesheet
        // XML, text that is not XML, and a missing file all count as Wrong.
        Assert.Equal(TemplateDataType.HtmlContainer, XmlUtils.GetTemplateType(write("c.htm", "<html><!-- head --><body><!-- menu --><!-- file --></body></html>")));
        Assert.Equal(TemplateDataType.Wrong, XmlUtils.GetTemplateType(write("p.html", "<html><body>page</body></html>")));
        Assert.Equal(TemplateDataType.Wrong, XmlUtils.GetTemplateType(write("x.xsl", "<xml><file/></xml>")));
        Assert.Equal(TemplateDataType.Wrong, XmlUtils.GetTemplateType(write("b.xsl", "not xml")));
        Assert.Equal(TemplateDataType.Wrong, XmlUtils.GetTemplateType(Path.Combine(dir, "missing.xsl")));
    }
}
