/*
 * Checks the converter command line that ExportForm builds from its paths and default topic. The
 * CHM form starts with -c and ends with a code page. The HTML form starts with -h and adds the
 * container and menu template. Clearing the full-menu box appends -cm.
 */
using Squirrel;
using Xunit;

public class DialogsTests
{
    [Fact]
    public void ExportArgumentsFollowTheChosenFormatAndMenu()
    {
        using (ExportForm f = new ExportForm())
        {
            f.DocFolderPath = "/d/doc";
            f.DocTitle = "Doc";
            f.XslFilePathChm = "/d/doc/chm.xsl";
            f.XslFilePathHtml = "/d/doc/t.xsl";
            f.XslMenuPath = "/d/doc/m.xsl";
            f.HtmlContainerPath = "/d/doc/c.htm";
            f.OutChmPath = "/d/out.chm";
            f.OutHtmlPath = "/d/out";
            f.setDefaultDocs(new TextPair[] { new TextPair("Start", "start.xml") });
            Assert.Equal("-c \"/d/doc\" \"Doc\" \"/d/doc/chm.xsl\" \"start.xml\" \"/d/out.chm\" 1252", f.MakeArguments(true));
            f.BuildFullMenuChecked = true;
            Assert.Equal("-h \"/d/doc\" \"Doc\" \"/d/doc/t.xsl\" \"start.xml\" \"/d/out\" \"/d/doc/c.htm\" \"/d/doc/m.xsl\"", f.MakeArguments(false));
            f.BuildFullMenuChecked = false;
            Assert.EndsWith("\"/d/doc/m.xsl\" -cm", f.MakeArguments(false));
        }
    }
}
