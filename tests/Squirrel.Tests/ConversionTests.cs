/*
 * Checks RegExUtils' conversions between topic XML and the editor's HTML, in both directions, and
 * its rewriting of preview image paths. The constructor sets both folder paths before every test.
 * Link paths are made relative to these folders.
 */
using Squirrel;
using Squirrel.Properties;
using Xunit;

// RegExUtils keeps its state in static fields, so all its tests stay in this one class.
public class ConversionTests
{
    public ConversionTests()
    {
        RegExUtils.DocFolderPath = @"C:\Docs";
        RegExUtils.CurFileDir = @"C:\Docs";
    }

    [Fact]
    public void TopicXmlBecomesEditorHtmlAndComesBack()
    {
        string xml = "<text>See </text><link file=\"sub\\a.xml\"><text>A</text></link>"
            + "<codesnip><![CDATA[if (a<b)\n  x();]]></codesnip>"
            + "<ul><li>one</li></ul><table><tr><td colspan=\"2\">c</td></tr></table>";
        string html = RegExUtils.ConvertXmlTagsToHtml(xml);
        // The CDATA code becomes an h6 block: spaces turn into &nbsp;, the less-than sign is
        // escaped and the newline becomes <br/>. The text wrappers are dropped, so the reverse
        // check strips them from the expected XML.
        Assert.Equal("See <a href=\"sub\\a.xml\">A</a><h6>if&nbsp;(a&lt;b)<br/>&nbsp;&nbsp;x();</h6>"
            + "<ul><li>one</li></ul><table><tr><td colspan=\"2\">c</td></tr></table>", html);
        Assert.Equal(xml.Replace("<text>", "").Replace("</text>", ""), RegExUtils.ConvertHtmlTagsToXml(html));
    }

    [Fact]
    public void BrowserHtmlIsCleanedIntoTopicXml()
    {
        string html = "<P align=center class=x>Hi &amp; <A href=\"file:///C:/Docs/sub/b.xml\" target=_blank>B</A> <STRONG>s</STRONG></P>"
            + "<H6 class=x>if&nbsp;(a&lt;b)<BR>&nbsp;&nbsp;x();</H6>"
            + "<UL><LI>one<LI>two</UL><TABLE><TBODY><TR><TD colspan=2 width=5>c</TD></TR></TBODY></TABLE>";
        // The file URL under C:\Docs becomes a backslashed path relative to that folder. STRONG
        // becomes b, and the unclosed LI items are closed.
        Assert.Equal("<p align=\"center\">Hi &#038; <link file=\"sub\\b.xml\">B</link> <b>s</b></p>"
            + "<codesnip><![CDATA[if (a<b)\n  x();]]></codesnip>"
            + "<ul><li>one</li><li>two</li></ul><table><tbody><tr><td colspan=\"2\">c</td></tr></tbody></table>",
            RegExUtils.ConvertHtmlTagsToXml(html));
    }

    [Fact]
    public void PreviewImageSourcesAreMadeRelativeToTheFolder()
    {
        Settings.Default.DocFolder = @"C:\Docs";
        Assert.Equal("<img src=\"sub/p.png\" alt=\"a\\b\" />", RegExUtils.ProcessImages("<img src=\"p.png\" alt=\"a\\b\" />", "sub"));
    }
}
