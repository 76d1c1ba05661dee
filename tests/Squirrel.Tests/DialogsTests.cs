using System;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using Squirrel;
using Xunit;

public class DialogsTests
{
    static readonly Type doc2chm = Type.GetType("doc2chm.Program, doc2chm");

    static ExportForm makeExportForm(string dir)
    {
        ExportForm f = new ExportForm();
        f.ExecutablePath = doc2chm.Assembly.Location;
        f.DocFolderPath = dir + "/doc";
        f.DocTitle = "Doc";
        f.XslFilePathChm = dir + "/doc/chm.xsl";
        f.XslFilePathHtml = dir + "/doc/t.xsl";
        f.XslMenuPath = dir + "/doc/m.xsl";
        f.HtmlContainerPath = dir + "/doc/c.htm";
        f.OutChmPath = dir + "/out.chm";
        f.OutHtmlPath = dir + "/out";
        f.setDefaultDocs(new TextPair[] { new TextPair("Start", "start.xml") });
        return f;
    }

    [Fact]
    public void ExportToHtmlRunsTheConverterAndWritesTheStartPage()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir + "/doc");
        File.WriteAllText(dir + "/doc/_Menu.xml", "<menu><node title=\"Start\" file=\"start.xml\"/></menu>");
        File.WriteAllText(dir + "/doc/start.xml", "<xml><file><title>Start</title></file></xml>");
        string xsl = "<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\"><xsl:template match=\"/\"><html><head></head><body>{0}</body></html></xsl:template></xsl:stylesheet>";
        File.WriteAllText(dir + "/doc/t.xsl", string.Format(xsl, "<xsl:value-of select=\"//title\"/>"));
        File.WriteAllText(dir + "/doc/m.xsl", string.Format(xsl, "<xsl:value-of select=\"//node/@title\"/>"));
        File.WriteAllText(dir + "/doc/c.htm", "<html><head><!-- head --></head><body><!-- menu --><!-- file --></body></html>");
        using (ExportForm f = makeExportForm(dir))
        {
            f.HtmlChecked = true;
            f.Export();
        }
        Assert.Contains("Start", File.ReadAllText(dir + "/out/start.html"));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ExportArgumentsFollowTheChosenFormatAndMenu()
    {
        using (ExportForm f = makeExportForm("/d"))
        {
            Assert.Equal("-c \"/d/doc\" \"Doc\" \"/d/doc/chm.xsl\" \"start.xml\" \"/d/out.chm\" 1252", f.MakeArguments(true));
            f.BuildFullMenuChecked = true;
            Assert.Equal("-h \"/d/doc\" \"Doc\" \"/d/doc/t.xsl\" \"start.xml\" \"/d/out\" \"/d/doc/c.htm\" \"/d/doc/m.xsl\"", f.MakeArguments(false));
            f.BuildFullMenuChecked = false;
            Assert.EndsWith("\"/d/doc/m.xsl\" -cm", f.MakeArguments(false));
        }
    }

    [Fact]
    public void WrongRegistrationCodeIsRefusedAndTheCopyStaysATrial()
    {
        const string key = @"HKEY_LOCAL_MACHINE\Software\Two Pilots\Squirrel";
        MethodInfo isDemo = doc2chm.GetMethod("isDemo", BindingFlags.NonPublic | BindingFlags.Static);
        Func<bool> chk = () => (bool)isDemo.Invoke(null, null);
        string before = (string)Registry.GetValue(key, "RegCode", null);
        try
        {
            using (RegisterForm rf = new RegisterForm())
            {
                rf.chkFn = chk;
                Assert.False(rf.Register("User", "1234-5678-9ABC-DEF0-1234"));
            }
            Assert.Equal(before ?? "", (string)Registry.GetValue(key, "RegCode", ""));
            Assert.True(chk());
        }
        finally
        {
            if (before == null)
                Registry.LocalMachine.OpenSubKey(@"Software\Two Pilots\Squirrel", true).DeleteValue("RegCode", false);
        }
    }
}
