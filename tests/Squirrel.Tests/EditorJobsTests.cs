/*
 * Drives the editor's export, its import from XML doc comments, its Subversion command and its
 * help command from the main window, each test on a fresh copy of the sample documentation. The
 * import tests share importGears, which runs the import on a window that is then disposed, and
 * afterwards either reopen the folder or read the generated topic files directly. Message boxes
 * and dialogs raised by a click are answered by an Answer call made before that click, and the
 * results are checked on disk or in Settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Squirrel;
using Squirrel.Properties;
using Xunit;
using static EditorHarness;

// Export, import from XML doc comments, SVN and help, each run from the main window.
public class EditorJobsTests
{
    /// <summary>
    /// A doc-comment file with a member of each prefix (T, M for a constructor and a method, P, E,
    /// F) and one member whose parenthesised part climbs out of the folder. Its crefs point both at
    /// its own members and at System types, so the tests can tell linked references from unlinked
    /// ones. The escaped &amp;lt; and &amp;amp; check that entities keep their escaping.
    /// </summary>
    const string GearsXml = @"<?xml version=""1.0""?>
<doc><members>
<member name=""T:Gears.Gear""><summary>A wheel.</summary><remarks>Like <see cref=""T:System.Object""/>.</remarks><seealso cref=""E:Gears.Gear.Turned""/></member>
<member name=""M:Gears.Gear.#ctor(System.Int32)""><summary>Makes a gear.</summary><param name=""teeth"">Teeth.</param></member>
<member name=""M:Gears.Gear.Turn(System.Int32)""><summary>Turns.</summary><param name=""steps"">Steps.</param>
<returns cref=""T:System.Boolean"">true when turned.</returns><exception cref=""T:System.ArgumentException"">steps is negative.</exception>
<example>Turning:<code>g.Turn(2);</code></example><seealso cref=""P:Gears.Gear.Teeth""/></member>
<member name=""P:Gears.Gear.Teeth""><summary>Tooth count.</summary><value cref=""T:System.Int32"">Count.</value></member>
<member name=""E:Gears.Gear.Turned""><summary>After <see cref=""M:Gears.Gear.Turn(System.Int32)""/>.</summary></member>
<member name=""F:Gears.Gear.MaxTeeth""><summary>Most teeth: &lt; 100 &amp; even.</summary></member>
<member name=""M:Evil.Run(..\..\..\x)""><summary>Outside.</summary></member>
</members></doc>";

    /// <summary>
    /// Writes GearsXml to a temp file, imports it into doc and returns doc, so a test can chain it
    /// onto MakeDocFolder. The window is disposed before the return, so the callers read what the
    /// import left on disk.
    /// </summary>
    static string importGears(string doc)
    {
        // The GUID name keeps each call's XML file apart in the shared temp folder.
        string xml = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
        File.WriteAllText(xml, GearsXml);
        using (MainForm f = Open(doc))
            Assert.True((bool)Call(f, "ImportDocsFromXMLFile", xml, doc));
        return doc;
    }

    [Fact]
    public void ExportWritesTheHtmlSetAndTheChm()
    {
        // The output folder is a sibling path named after the documentation folder, created before
        // the export runs.
        string doc = MakeDocFolder(), outDir = doc + "-out";
        Directory.CreateDirectory(outDir);
        using (MainForm f = Open(doc))
        {
            // The test host is not the editor's executable, so doc2chm.exe is not beside it and the button says so.
            Answer(DialogResult.OK);
            // Click blocks inside the message box's modal loop. The Answer registered just before
            // it runs on Application.Idle within that loop and closes the box with OK.
            Click(f, "toolStripButtonExport_Click");
            // Messages.Last holds the text that Answer copied from the message box's msgbox_text
            // field.
            Assert.EndsWith("doc2chm.exe\" is not found.", Messages.Last());
            // The dialog as prepareExportForm fills it, with the converter the build puts in bin/.
            ExportForm ef = new ExportForm { DocFolderPath = doc, ExecutablePath = Path.Combine(Root, "bin", "doc2chm.exe") };
            // The settings are loaded first, so the check boxes and output paths assigned after
            // this override whatever was stored.
            Call(f, "loadExportSettings", ef);
            ef.setDefaultDocs((TextPair[])Call(f, "makeProjFilesArray"));
            ef.ChmChecked = ef.HtmlChecked = true;
            ef.OutChmPath = outDir + "/doc.chm";
            ef.OutHtmlPath = outDir + "/html";
            // ShowDialog blocks. While it is open, the answer runs the dialog's export handler and
            // then closes the dialog with Cancel, so the files asserted below come from that
            // handler.
            Answer(d => { Click(d, "buttonExport_Click"); return DialogResult.Cancel; });
            ef.ShowDialog(f);
            // Writes the dialog's choices back into Settings, which the template assertion at the
            // end reads.
            Call(f, "saveExportSettings", ef);
        }
        // The HTML page keeps the topic's Classes subfolder, as in the sample's
        // Classes\Widget.Resize.xml.
        Assert.Contains("Changes the size of the widget.", File.ReadAllText(outDir + "/html/Classes/Widget.Resize.html"));
        Assert.True(new FileInfo(outDir + "/doc.chm").Length > 0);
        // Templates in the documentation folder are kept relative to it.
        Assert.Equal("_TemplateMSDN.xsl", Settings.Default.ExportXslFilePathChm);
    }

    [Fact]
    public void ImportFromXmlDocCommentsMakesATopicAndMenuNodeForEachMember()
    {
        // The folder is reopened in a new window, so the tree is built from the _Menu.xml that the
        // import wrote.
        string doc = importGears(MakeDocFolder());
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            // FindNode searches depth first, parent before children, so the first "Gear" it finds
            // is the type node, not its constructor child of the same title. The children follow
            // the order of the members in GearsXml.
            Assert.Equal(new[] { "Gear", "Turn", "Teeth", "Turned", "MaxTeeth" }, FindNode(tree, "Gear").Nodes.Cast<TreeNode>().Select(n => n.Text));
            tree.SelectedNode = FindNode(tree, "Turn");
            // Pumping messages lets the selection handler load the Turn topic before its title is
            // read.
            Application.DoEvents();
            Assert.Equal("Turn", Get<TextBox>(f, "textBoxTitle").Text);
        }
        // A member whose file name leads out of the chosen folder gets neither a file nor a node.
        Assert.DoesNotContain("Evil", File.ReadAllText(doc + "/_Menu.xml"));
    }

    [Fact]
    public void ImportedMemberKindDecidesTheSignatureAndCrefsLinkTopicFiles()
    {
        // Topic file names turn each dot of the member name into an underscore and keep the
        // parameter list: M:Gears.Gear.Turn(System.Int32) becomes
        // Gears_Gear_Turn(System.Int32).xml.
        string doc = importGears(MakeDocFolder());
        Func<string, string> read = name => File.ReadAllText(Path.Combine(doc, name));
        Assert.Contains("<class><mod1>public</mod1><name>Gear</name>", read("Gears_Gear.xml"));
        // A constructor gets an empty return element.
        Assert.Contains("<return />", read("Gears_Gear_Gear(System.Int32).xml"));
        string turn = read("Gears_Gear_Turn(System.Int32).xml");
        Assert.Contains("<function><mod1>public</mod1><name>Turn</name>", turn);
        // The returns cref becomes the type attribute; the returns text is kept inside it.
        Assert.Contains("<return type=\"System.Boolean\"><text>true when turned.</text></return>", turn);
        // The parameter's type comes from the member's signature, where steps is matched with
        // System.Int32.
        Assert.Contains("<parameter name=\"steps\" type=\"System.Int32\"><text>Steps.</text></parameter>", turn);
        // The replacement of CRLF with LF lets the assertion hold whichever line ending the import
        // writes.
        Assert.Contains("<sampletitle>Turning:</sampletitle>\n<samplecode><![CDATA[g.Turn(2);]]>", turn.Replace("\r\n", "\n"));
        // The seealso cref to P:Gears.Gear.Teeth becomes a ref whose caption drops the prefix and
        // whose file is the property's topic.
        Assert.Contains("<ref caption=\"Gears.Gear.Teeth\" file=\"Gears_Gear_Teeth.xml\"/>", turn);
        Assert.Contains("<property access=\"full\"><mod1>public</mod1><name>Teeth</name>", read("Gears_Gear_Teeth.xml"));
        Assert.Contains("<return type=\"System.Int32\">", read("Gears_Gear_Teeth.xml"));
        Assert.Contains("<variable><mod1>public</mod1><name>MaxTeeth</name>", read("Gears_Gear_MaxTeeth.xml"));
        Assert.Contains("<text>Most teeth: &lt; 100 &amp; even.</text>", read("Gears_Gear_MaxTeeth.xml"));
        // A cref to an imported member links its topic file; one to a System type links nothing.
        Assert.Contains("<event><mod1>public</mod1><name>Turned</name>", read("Gears_Gear_Turned.xml"));
        // The see cref inside the event's summary links the method's topic file.
        Assert.Contains("<link file=\"Gears_Gear_Turn(System.Int32).xml\">", read("Gears_Gear_Turned.xml"));
        Assert.DoesNotContain("System.Object", read("Gears_Gear.xml"));
        // The class's member list links each member's topic file, constructor included.
        Assert.Contains("file=\"Gears_Gear_Gear(System.Int32).xml\"><name>Gear(System.Int32)</name>", read("Gears_Gear.xml"));
        Assert.Contains("file=\"Gears_Gear_Turn(System.Int32).xml\"><name>Turn(System.Int32)</name>", read("Gears_Gear.xml"));
    }

    [Fact]
    public void SvnButtonAddsAndRemovesTheTopicFilesInTheWorkingCopy()
    {
        // Three sibling paths: the source folder, the repository and the working copy that the
        // editor opens.
        string doc = MakeDocFolder(), repo = doc + "-repo", wc = doc + "-wc";
        File.WriteAllText(doc + "/Old.xml", "<xml><file><title>Old</title></file></xml>");
        // Old.xml is created and put in the menu before the import, so it is under version control
        // and its deletion can be scheduled.
        File.WriteAllText(doc + "/_Menu.xml", File.ReadAllText(doc + "/_Menu.xml").Replace("</menu>", "<node title=\"Old\" file=\"Old.xml\" /></menu>"));
        // These create a repository, commit the folder into it and check it out. Their exit codes
        // and output are ignored.
        Run(doc, "svnadmin", "create \"" + repo + "\"", out _);
        Run(doc, "svn", "import -q -m doc . \"file://" + repo + "\"", out _);
        Run(doc, "svn", "checkout -q \"file://" + repo + "\" \"" + wc + "\"", out _);
        Utils.svnProceed(false); // whatever earlier tests queued is settled as the editor does with tracking off
        using (MainForm f = Open(wc))
        {
            // This is set after Open because Open resets Settings; a value set before it would be
            // lost.
            Settings.Default.TrackSvn = true;
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            tree.SelectedNode = FindNode(tree, "Sample library");
            Answer(d => { ((PropertiesForm)d).textBoxTitle.Text = "Gear"; ((PropertiesForm)d).textBoxFile.Text = "Gear.xml"; return DialogResult.OK; });
            Click(f, "addNode_Click");
            tree.SelectedNode = FindNode(tree, "Resize method");
            // Changing only the file path of the Resize node is expected to schedule the new path
            // as an add and the old one as a delete.
            Answer(d => { ((PropertiesForm)d).textBoxFile.Text = @"Classes\Widget.Grow.xml"; return DialogResult.OK; });
            Click(f, "editNode_Click");
            tree.SelectedNode = FindNode(tree, "Old");
            // Yes answers the question about deleting the node's file as well.
            Answer(DialogResult.Yes);
            Click(f, "delNode_Click");
            // Carries out the queued adds and deletes in the working copy.
            Click(f, "toolStripButtonSvnProcess_Click");
        }
        string status;
        Run(wc, "svn", "status", out status);
        // In svn status, A marks a scheduled add and D a scheduled delete.
        foreach (string line in new[] { "A       Gear.xml", "A       Classes/Widget.Grow.xml", "D       Classes/Widget.Resize.xml", "D       Old.xml" })
            Assert.Contains(line, status);
    }

    [Fact]
    public void HelpWithoutItsFileSaysWhereItWasLookedFor()
    {
        using (MainForm f = Open(MakeDocFolder()))
        {
            Answer(DialogResult.OK);
            // Help looks for Squirrel.chm beside Application.ExecutablePath, and the test host has
            // no such file there.
            Click(f, "squirrelHelpToolStripMenuItem_Click");
        }
        string dir = Path.GetDirectoryName(Application.ExecutablePath);
        // The message mixes a bare "\n", a backslash separator and Environment.NewLine, so the
        // expected text is built the same way.
        Assert.Equal("Can't find file\n\"" + dir + "\\Squirrel.chm\"" + Environment.NewLine + "Try to reinstall application.", Messages.Last());
    }
}
