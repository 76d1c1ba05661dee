using System.IO;
using System.Windows.Forms;
using Squirrel;
using Xunit;
using static EditorHarness;

public class MainFormTests
{
    [Fact]
    public void OpensOnTheFolderTopicTree()
    {
        string doc = MakeDocFolder();
        using (MainForm f = Open(doc))
        {
            TreeView tree = Get<TreeView>(f, "menuTreeView");
            Assert.Equal(Path.GetFileName(doc), tree.Nodes[0].Text);
            tree.SelectedNode = FindNode(tree, "Widget class");
            Application.DoEvents();
            Assert.Equal("Widget class", Get<TextBox>(f, "textBoxTitle").Text);
        }
    }
}
