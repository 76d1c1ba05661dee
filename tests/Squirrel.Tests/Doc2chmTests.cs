/*
 * Runs the doc2chm converter as a separate Mono process and inspects the files and exit codes it
 * produces. The constructor fills a fresh documentation folder with a menu, three topics in two
 * folders and some non-topic files. The html helper runs the HTML mode with the sample templates,
 * asserts success and returns the output folder. Dispose deletes both folders.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using static EditorHarness;

// Runs bin/doc2chm.exe under Mono on a copy of the sample documentation with a menu and topics made here.
public class Doc2chmTests : IDisposable
{
    readonly string doc = MakeDocFolder();
    readonly string tmp;

    public Doc2chmTests()
    {
        // The output folder is named after the doc folder with -out added, so each test instance
        // has its own.
        tmp = Directory.CreateDirectory(doc + "-out").FullName;
        Directory.CreateDirectory(Path.Combine(doc, "Sub"));
        Directory.CreateDirectory(Path.Combine(doc, "Unused"));
        // Page is nested under Intro and Other sits beside Intro; the crop-menu test depends on
        // this shape.
        write("_Menu.xml", "<menu><node title=\"Intro\" file=\"Intro.xml\"><node title=\"Page\" file=\"Sub\\Page.xml\" /></node><node title=\"Other\" file=\"Other.xml\" /></menu>");
        // Intro links to a topic in a subfolder, to an XML file that is no topic, to a plain HTML
        // page and to an image; these decide what the export keeps.
        write("Intro.xml", topic("Intro", "<p><link file=\"Sub\\Page.xml\"><text>page</text></link> <link file=\"data.xml\"><text>data</text></link> <link file=\"guide.html\"><text>guide</text></link><img src=\"pic.png\" /></p>"));
        // Page links back once with a backslash path and once with a forward-slash path; both must
        // become ../Intro.html.
        write("Sub/Page.xml", topic("Page", "<p><link file=\"..\\Intro.xml\"><text>back</text></link> <link file=\"../Intro.xml\"><text>up</text></link></p>"));
        write("Other.xml", topic("Other", "<p><text>other</text></p>"));
        write("data.xml", "<data />");
        write("pic.png", "png");
        write("guide.html", "<html><body>an original page</body></html>");
        // Nothing links to old.htm or Unused/note.txt, so the export is expected to drop them.
        write("old.htm", "<html><body>nothing links here</body></html>");
        write("Unused/note.txt", "note");
    }

    public void Dispose()
    {
        Directory.Delete(doc, true);
        Directory.Delete(tmp, true);
    }

    void write(string rel, string text)
    {
        File.WriteAllText(Path.Combine(doc, rel), text);
    }

    static string topic(string title, string descr)
    {
        return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><xml><file><title>" + title + "</title><descriptionarticle only=\"true\">" + descr + "</descriptionarticle></file></xml>";
    }

    static int run(out string output, params string[] args)
    {
        // Joining with quote-space-quote and adding outer quotes wraps every argument, so a path
        // with spaces stays one argument.
        return Run("", "mono", "\"" + Path.Combine(Root, "bin", "doc2chm.exe") + "\" \"" + string.Join("\" \"", args) + "\"", out output);
    }

    string html(params string[] extra)
    {
        string o;
        // The order for -h is: doc folder, title, page template, start topic, output folder,
        // container page, menu template. Extra switches such as -cm follow.
        string[] args = { "-h", doc, "Test", Path.Combine(doc, "_TemplateMSDN_HTML2Pilots.xsl"), "Intro.xml", Path.Combine(tmp, "out"), Path.Combine(doc, "_Html2PilotsTemplate.htm"), Path.Combine(doc, "_TemplateMenu.xsl") };
        Assert.Equal(0, run(out o, args.Concat(extra).ToArray()));
        return Path.Combine(tmp, "out");
    }

    [Fact]
    public void Html_MakesPagesFromTemplateWithMenu_LinksToPages_DropsUnlinkedFiles()
    {
        string container = Path.Combine(doc, "_Html2PilotsTemplate.htm");
        // Puts an absolute stylesheet URL into the container's head, to check it is not rebased on
        // pages in subfolders.
        File.WriteAllText(container, File.ReadAllText(container).Replace("</head>", "<link href=\"http://example.com/site.css\" rel=\"stylesheet\">\n</head>"));
        string o = html();
        string intro = File.ReadAllText(Path.Combine(o, "Intro.html"));
        string page = File.ReadAllText(Path.Combine(o, "Sub", "Page.html"));
        Assert.Contains("<td class=\"menu\">", intro);
        Assert.Contains("Trial Version", intro);
        // Each page gets its own menu, with hrefs relative to that page: Other.html from the root,
        // ../Other.html from Sub.
        Assert.Contains("<a href=\"Other.html\">Other</a>", intro);
        Assert.Contains("<a href=\"../Other.html\">Other</a>", page);
        Assert.Contains("href=\"../_TemplateMSDN_files/msdn.css\"", page);
        // topic links go to the pages; a linked XML file that is no topic keeps its link
        Assert.Contains("<a href=\"Sub/Page.html\">page</a>", intro);
        Assert.Contains("<a href=\"data.xml\">data</a>", intro);
        Assert.Contains("<a href=\"../Intro.html\">back</a>", page);
        Assert.Contains("<a href=\"../Intro.html\">up</a>", page);
        // an external URL in the container is left as it is on a page in a subfolder
        Assert.Contains("<link href=\"http://example.com/site.css\"", page);
        // linked files stay, the rest and the emptied folder go
        foreach (string kept in new[] { "Other.html", "guide.html", "data.xml", "pic.png", "_TemplateMSDN_files/msdn.css", "_Html2PilotsTemplate_files/container.css" })
            Assert.True(File.Exists(Path.Combine(o, kept)), kept);
        foreach (string gone in new[] { "Intro.xml", "old.htm", "_TemplateMSDN.xsl", "Unused/note.txt" })
            Assert.False(File.Exists(Path.Combine(o, gone)), gone);
        // Unused held only the dropped note, so the folder itself goes too.
        Assert.False(Directory.Exists(Path.Combine(o, "Unused")));
    }

    [Fact]
    public void Html_FolderOfTopicPagesOnly()
    {
        string only = Directory.CreateDirectory(Path.Combine(tmp, "only")).FullName, o;
        File.Copy(Path.Combine(doc, "Other.xml"), Path.Combine(only, "Other.xml"));
        File.WriteAllText(Path.Combine(only, "_Menu.xml"), "<menu><node title=\"Other\" file=\"Other.xml\" /></menu>");
        Assert.Equal(0, run(out o, "-h", only, "Test", Path.Combine(doc, "_TemplateMSDN_HTML2Pilots.xsl"), "Other.xml", Path.Combine(tmp, "out"), Path.Combine(doc, "_Html2PilotsTemplate.htm"), Path.Combine(doc, "_TemplateMenu.xsl")));
        Assert.True(File.Exists(Path.Combine(tmp, "out", "Other.html")));
    }

    [Fact]
    public void Html_CropMenu_KeepsTheCurrentBranchOnly()
    {
        string o = html("-cm");
        string page = File.ReadAllText(Path.Combine(o, "Sub", "Page.html"));
        string other = File.ReadAllText(Path.Combine(o, "Other.html"));
        // With -cm a page keeps only its own branch. Page sees its parent Intro but not Other, and
        // Other sees Intro but not Intro's child Page.
        Assert.Contains("<a href=\"../Intro.html\">Intro</a>", page);
        Assert.DoesNotContain("Other.html", page);
        Assert.Contains("<a href=\"Intro.html\">Intro</a>", other);
        Assert.DoesNotContain("Page.html", other);
    }

    [Fact]
    public void Chm_CompilesTheTopicPages()
    {
        string o, chm = Path.Combine(tmp, "out.chm");
        Assert.Equal(0, run(out o, "-c", doc, "Test", Path.Combine(doc, "_TemplateMSDN.xsl"), "Intro.xml", chm, "1252"));
        Assert.Contains("Compiling help project succeeded.", o);
        // Reading the file as ASCII is enough to find the ITSF signature at its start and the page
        // paths stored inside.
        string bytes = Encoding.ASCII.GetString(File.ReadAllBytes(chm));
        Assert.StartsWith("ITSF", bytes);
        Assert.Contains("/Intro.html", bytes);
        Assert.Contains("/Sub/Page.html", bytes);
    }

    [Fact]
    public void Errors_Usage_NotFound_BadMenu()
    {
        string o;
        // Too few arguments print the usage text and still exit with 0.
        Assert.Equal(0, run(out o, "-h", doc));
        Assert.Contains("USAGE:", o);
        // 404 is cut to its low byte by the Unix exit status
        Assert.Equal(404 & 0xFF, run(out o, "-c", Path.Combine(tmp, "none"), "T", Path.Combine(doc, "_TemplateMSDN.xsl"), "Intro.xml", Path.Combine(tmp, "o.chm"), "1252"));
        Assert.Contains("not found", o);
        write("_Menu.xml", "<nav />");
        // A menu file whose root element is not menu makes the converter exit with 2.
        Assert.Equal(2, run(out o, "-c", doc, "T", Path.Combine(doc, "_TemplateMSDN.xsl"), "Intro.xml", Path.Combine(tmp, "o.chm"), "1252"));
        Assert.Contains("is not valid menu file", o);
    }
}
