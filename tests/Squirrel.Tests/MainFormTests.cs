/*
 * Checks the main window's topic editing against fresh copies of the sample documentation:
 * building the menu tree, filling the fields from a selected topic, saving, adding, renaming,
 * deleting, reordering, finding, previewing, changing the folder and creating a missing topic.
 * Each test opens its own window with Open and drives its handlers by name through Click and Call.
 * Modal prompts are answered by an Answer call registered before the call that raises them. Most
 * checks read the topic files and _Menu.xml once the window is gone, and compare them with what
 * was edited.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Squirrel;
using Squirrel.Properties;
using Xunit;
using static EditorHarness;
using WebBrowser = Squirrel.WebBrowser;

public class MainFormTests
{
    static string read(string doc, string file) { return File.ReadAllText(Path.Combine(doc, file)); }

    /// <summary>
    /// Pumping messages after setting the selection lets the selection handlers load the node's
    /// topic or page before the caller asserts on it.
    /// </summary>
    static void select(TreeView tree, string title) { tree.SelectedNode = FindNode(tree, title); Application.DoEvents(); }

    /// <summary>
    /// Only the node's direct children, in tree order.
    /// </summary>
    static string[] titles(TreeNode n) { return n.Nodes.Cast<TreeNode>().Select(x => x.Text).ToArray(); }

    // Whether the node properties dialog last answered could be closed with OK as it opened.
    static bool okAtOpen;

    // Fills the node properties dialog: the title, and the file after what the dialog suggests.
    static void answerProperties(string title, string file, bool append)
    {
        // With append set, the file typed is added after the path the dialog suggests. With Widget
        // class selected, "Widget.Hide.xml" ends up as Classes\Widget.Hide.xml in the menu.
        Answer(d =>
        {
            PropertiesForm p = (PropertiesForm)d;
            // This is read before any field is set, so it records the dialog's state as it opened.
            okAtOpen = Get<Button>(p, "buttonOk").Enabled;
            p.textBoxTitle.Text = title;
            p.textBoxFile.Text = (append ? p.textBoxFile.Text : "") + file;
            return DialogResult.OK;
        });
    }

    [Fact]
    public void OpensOnTheFolderTopicTree()
    {
        string doc = MakeDocFolder();
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            // The root node is titled with the folder's own name.
            Assert.Equal(Path.GetFileName(doc), tree.Nodes[0].Text);
            Assert.Equal(new[] { "Resize method" }, titles(FindNode(tree, "Widget class")));
            // The tag keeps the menu's relative path with its backslash.
            Assert.Equal(@"Classes\Widget.Resize.xml", ((MyNodeTag)FindNode(tree, "Resize method").Tag).NodeFile);
        }
    }

    [Fact]
    public void SelectingATopicFillsItsFields()
    {
        using (MainForm f = Open(MakeDocFolder()))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView"), pages = Get<TreeView>(f, "fileTreeView");
            select(tree, "Resize method");
            // The title box shows the topic's own title, which differs from the node text "Resize
            // method".
            Assert.Equal("Widget.Resize method", Get<TextBox>(f, "textBoxTitle").Text);
            // The pages get the room at first start; the page tree beside them keeps the rest.
            SplitContainer split = Get<SplitContainer>(f, "splitContainer2");
            Assert.True(split.Panel1.Width > 2 * split.Panel2.Width);
            select(pages, "Signature");
            Assert.Contains("bool Resize(int width, int height)", Get<TextBox>(f, "textBoxSignature").Text);
            // getRawDhtmlText reads the HTML held by the description and remarks editors.
            Assert.Contains("Changes the size of the widget.", (string)Call(f, "getRawDhtmlText", Get<WebBrowser>(f, "webBrowser1Description")));
            Assert.Contains("Call it as in:", (string)Call(f, "getRawDhtmlText", Get<WebBrowser>(f, "webBrowser2Remarks")));
            Assert.Equal(new[] { "width", "height" }, titles(FindNode(pages, "Parameters")));
            Assert.Equal(new[] { "Widget class" }, titles(FindNode(pages, "See Also")));
            // A right click selects its node before the page tree's menu is built: Down is off for the last parameter.
            select(pages, "width");
            TreeNode height = FindNode(pages, "height");
            // A right click 2 pixels inside the height node's bounds. The handler selects height
            // before it sets up the menu, which makes height the last parameter.
            Call(f, "fileTreeView_MouseClick", pages, new MouseEventArgs(MouseButtons.Right, 1, height.Bounds.X + 2, height.Bounds.Y + 2, 0));
            ContextMenuStrip menu = Get<ContextMenuStrip>(f, "fileTreeContextMenu");
            menu.Close();
            Assert.Equal("height", pages.SelectedNode.Text);
            Assert.False(menu.Items[menu.Items.Count - 1].Enabled);
            // Selecting height through the click also loaded its description.
            Assert.Equal("New height.", Get<TextBox>(f, "textBoxParamDescription").Text);
            select(tree, "Widget class");
            select(pages, "[C#] Creating a widget");
            Assert.Contains("w.Resize(10, 20);", Get<TextBox>(f, "textBoxSampleCode").Text);
        }
    }

    [Fact]
    public void LoadingAPageChangesNothingAndEmptyFieldsStayEmpty()
    {
        string doc = MakeDocFolder();
        // Before opening, the class's base gets type IShape and a file link, and the width
        // parameter of Resize loses its text.
        File.WriteAllText(Path.Combine(doc, "Classes/Widget.xml"), read(doc, "Classes/Widget.xml").Replace("type=\"Object\" file=\"\"", "type=\"IShape\" file=\"Widget.Resize.xml\""));
        File.WriteAllText(Path.Combine(doc, "Classes/Widget.Resize.xml"), read(doc, "Classes/Widget.Resize.xml").Replace("New width.", ""));
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView"), pages = Get<TreeView>(f, "fileTreeView");
            select(tree, "Widget class");
            select(pages, "IShape");
            Assert.Equal("IShape", Get<ComboBox>(f, "comboBoxBaseType").Text);
            // The next topic has an empty modifier where this one has "sealed".
            select(tree, "Resize method");
            // Resize has an empty mod2 while Widget has "sealed"; the combo must be cleared, not
            // left with the previous topic's value.
            Assert.NotEqual("sealed", Get<MyComboBox>(f, "comboBoxMethodMod2").Text);
            select(tree, "Widget class");
        }
        // After selecting back and forth, the files still hold what was written before opening;
        // only self-closing forms of the empty elements are expected.
        Assert.Contains("<base type=\"IShape\" file=\"Widget.Resize.xml\" />", read(doc, "Classes/Widget.xml"));
        Assert.Contains("<mod2 />", read(doc, "Classes/Widget.Resize.xml"));
        Assert.Contains("<parameter name=\"width\" type=\"int\" />", read(doc, "Classes/Widget.Resize.xml"));
    }

    [Fact]
    public void EditedFieldsAreSavedToTheTopicAndTheMenu()
    {
        string doc = MakeDocFolder();
        using (MainForm f = Open(doc))
        {
            select(Get<TreeView>(f, "menuTreeView"), "Resize method");
            Get<TextBox>(f, "textBoxTitle").Text = "Widget.Resize method, edited";
            // Setting Text does not raise Leave, so the handler is run to push the new title to
            // the node.
            Click(f, "textBoxTitle_Leave");
            select(Get<TreeView>(f, "fileTreeView"), "width");
            Get<TextBox>(f, "textBoxParamDescription").Text = "Width in pixels.";
            Answer(DialogResult.OK);
            // Saves the topic and the menu, then shows a confirmation that the OK answer closes.
            Click(f, "saveAll_Click");
            Assert.Equal("File and menu saved", Messages.Last());
        }
        string topic = read(doc, "Classes/Widget.Resize.xml"), menu = read(doc, "_Menu.xml");
        Assert.Contains("<title>Widget.Resize method, edited</title>", topic);
        Assert.Contains(">Width in pixels.</parameter>", topic);
        Assert.Contains("title=\"Widget.Resize method, edited\"", menu);
        // The topic links to the class, so the class's node records the topic as a referrer.
        Assert.Contains(@"<ref>Classes\Widget.Resize.xml</ref>", menu);
    }

    [Fact]
    public void AddChildAndSiblingCreateTopicFilesBesideTheSelectedOne()
    {
        string doc = MakeDocFolder();
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            select(tree, "Widget class");
            // The new child goes under Widget class and becomes selected, so the sibling added
            // next is placed after it.
            answerProperties("Move method", "Widget.Move.xml", true);
            Click(f, "addNode_Click");
            Assert.False(okAtOpen); // no title yet
            answerProperties("Hide method", "Widget.Hide.xml", true);
            Click(f, "addNodeSibling_Click");
            // The title box shows Hide, so adding a node also selects it and loads its new topic.
            Assert.Equal(new[] { "Resize method", "Move method", "Hide method" }, titles(FindNode(tree, "Widget class")));
            Assert.Equal("Hide method", Get<TextBox>(f, "textBoxTitle").Text);
        }
        Assert.Contains("<title>Move method</title>", read(doc, "Classes/Widget.Move.xml"));
        Assert.Contains("<title>Hide method</title>", read(doc, "Classes/Widget.Hide.xml"));
        Assert.Contains("<node title=\"Hide method\" file=\"Classes\\Widget.Hide.xml\"", read(doc, "_Menu.xml"));
    }

    [Fact]
    public void EditPropertiesRenamesTheTopicAndRewritesLinksToIt()
    {
        string doc = MakeDocFolder();
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            // Saving the class topic records it as a file that links to the method topic.
            select(tree, "Widget class");
            Call(f, "saveFile");
            select(tree, "Resize method");
            // With append off, the suggested path is replaced by a full relative path.
            answerProperties("Resize to", @"Classes\Widget.ResizeTo.xml", false);
            Click(f, "editNode_Click");
            Assert.Equal("Resize to", tree.SelectedNode.Text);
        }
        Assert.Contains("<title>Resize to</title>", read(doc, "Classes/Widget.ResizeTo.xml"));
        // The link in Widget.xml is relative to the Classes folder, so it has no Classes prefix.
        Assert.Contains("<ref caption=\"Resize to\" file=\"Widget.ResizeTo.xml\" />", read(doc, "Classes/Widget.xml"));
        Assert.Contains("file=\"Classes\\Widget.ResizeTo.xml\"", read(doc, "_Menu.xml"));
    }

    [Fact]
    public void DeleteRemovesTheNodeAndItsFileOnClosing()
    {
        string doc = MakeDocFolder();
        // There is no using block: the window is closed and disposed explicitly, so the file can
        // be checked after closing while the menu is checked before.
        MainForm f = Open(doc);
        select(Get<TreeView>(f, "menuTreeView"), "Resize method");
        Answer(DialogResult.Yes);
        Click(f, "delNode_Click");
        Assert.Contains("Delete associated file \"Classes\\Widget.Resize.xml\" as well?", Messages.Last());
        // The menu is already saved without the node before the window closes.
        Assert.DoesNotContain("Resize method", read(doc, "_Menu.xml"));
        f.Close();
        f.Dispose();
        // The topic file is gone only once the window has closed.
        Assert.False(File.Exists(Path.Combine(doc, "Classes/Widget.Resize.xml")));
    }

    [Fact]
    public void MoveSortExpandAndCollapseReorderTheTree()
    {
        string doc = MakeDocFolder();
        // The menu is rewritten so the library holds Zeta, Widget class and Alpha in that order;
        // Zeta and Alpha have no file.
        File.WriteAllText(Path.Combine(doc, "_Menu.xml"), "<menu><node title=\"Sample library\" file=\"Overview.xml\"><node title=\"Zeta\" />"
            + "<node title=\"Widget class\" file=\"Classes\\Widget.xml\"><node title=\"Resize method\" file=\"Classes\\Widget.Resize.xml\" /></node>"
            + "<node title=\"Alpha\" /></node></menu>");
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            TreeNode lib = FindNode(tree, "Sample library"), widget = FindNode(tree, "Widget class");
            select(tree, "Zeta");
            Click(f, "moveNodeUp_Click");   // the first child stays first
            Assert.Equal(new[] { "Zeta", "Widget class", "Alpha" }, titles(lib));
            Click(f, "moveNodeDown_Click");
            Assert.Equal(new[] { "Widget class", "Zeta", "Alpha" }, titles(lib));
            Click(f, "moveNodeUp_Click");
            Assert.Equal(new[] { "Zeta", "Widget class", "Alpha" }, titles(lib));
            select(tree, "Sample library");
            Click(f, "sortSubnodes_Click");
            // Sorting the library's children by title gives Alpha, Widget class, Zeta.
            Assert.Equal(new[] { "Alpha", "Widget class", "Zeta" }, titles(lib));
            Click(f, "expandAll_Click");
            // Expand all reaches nested nodes, and collapse all closes the top ones too.
            Assert.True(widget.IsExpanded);
            Click(f, "collapseAll_Click");
            Assert.False(lib.IsExpanded);
            // The menu is saved explicitly, so the order on disk can be checked after the window
            // closes.
            Call(f, "saveMenu");
        }
        string menu = read(doc, "_Menu.xml");
        Assert.True(menu.IndexOf("Alpha") < menu.IndexOf("Widget class") && menu.IndexOf("Widget class") < menu.IndexOf("Zeta"));
    }

    [Fact]
    public void FindNodeSelectsTheNextMatchOrSaysNoneIsFound()
    {
        using (MainForm f = Open(MakeDocFolder()))
        {
            // The whole search runs inside the find dialog's modal loop. Each nested Answer is
            // registered before the search whose message box it must close.
            Answer(d =>
            {
                FindNodeForm find = (FindNodeForm)d;
                // The lowercase "resize" matches the "Resize method" node.
                find.SearchString = "resize";
                Call(find, "findButton_Click", find, System.EventArgs.Empty);
                find.SearchString = "nothing like it";
                Answer(DialogResult.OK);
                Call(find, "findButton_Click", find, System.EventArgs.Empty);
                // An unbalanced parenthesis, so the text does not parse as a regular expression.
                find.SearchString = "oak(";
                Answer(DialogResult.OK);
                Call(find, "findButton_Click", find, System.EventArgs.Empty);
                return DialogResult.Cancel;
            });
            Click(f, "findNode_Click");
            Assert.Equal("Resize method", Get<TreeView>(f, "menuTreeView").SelectedNode.Text);
            // The next-to-last message is the one for the search that matched nothing.
            Assert.Equal("No tree nodes found.", Messages[Messages.Count - 2]);
            // text that is no regular expression is said to be so
            Assert.Contains("oak(", Messages.Last());
        }
    }

    [Fact]
    public void PreviewShowsTheTopicThroughTheTemplate()
    {
        using (MainForm f = Open(MakeDocFolder()))
        {
            select(Get<TreeView>(f, "menuTreeView"), "Resize method");
            // The Preview page renders the selected topic through the template into
            // webBrowserPreview.
            select(Get<TreeView>(f, "fileTreeView"), "Preview");
            string html = Get<WebBrowser>(f, "webBrowserPreview").DocumentText;
            Assert.Contains("<h1>Widget.Resize method</h1>", html);
            Assert.Contains("Trial Version", html);
        }
    }

    [Fact]
    public void ChangeFolderOpensTheChosenFolder()
    {
        string other = MakeDocFolder();
        File.WriteAllText(Path.Combine(other, "_Menu.xml"), "<menu><node title=\"Other topic\" file=\"Overview.xml\" /></menu>");
        using (MainForm f = Open(MakeDocFolder()))
        {
            select(Get<TreeView>(f, "menuTreeView"), "Resize method");
            Answer(d =>
            {
                // The modal form that Answer finds keeps the folder dialog in its field named
                // owner. Setting SelectedPath there and returning OK chooses the folder.
                Get<FolderBrowserDialog>(d, "owner").SelectedPath = other;
                return DialogResult.OK;
            });
            Click(f, "changeFolder_Click");
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            Assert.Equal(other, Settings.Default.DocFolder);
            // Only the other folder's rewritten menu, with its single topic, is shown.
            Assert.Equal(new[] { "Other topic" }, titles(tree.Nodes[0]));
            // the page loaded in the editor resolves its paths in the new folder
            Assert.StartsWith("<html><base href=\"" + other + "\\\">", Get<WebBrowser>(f, "webBrowser1Description").DocumentText);
        }
    }

    [Fact]
    public void AMissingTopicFileIsOfferedForCreation()
    {
        string doc = MakeDocFolder();
        // Both topic files are deleted, so selecting either node raises the creation prompt.
        File.Delete(Path.Combine(doc, "Classes/Widget.xml"));
        File.Delete(Path.Combine(doc, "Classes/Widget.Resize.xml"));
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            // No leaves the node selected but without a tag, since no file is loaded for it.
            Answer(DialogResult.No);
            select(tree, "Widget class");
            Assert.Equal("File is not exists.\nCreate new file?", Messages.Last());
            Assert.Null(tree.SelectedNode.Tag);
            // Yes creates the missing file, titled after the node.
            Answer(DialogResult.Yes);
            select(tree, "Resize method");
        }
        Assert.Contains("<title>Resize method</title>", read(doc, "Classes/Widget.Resize.xml"));
    }
}
