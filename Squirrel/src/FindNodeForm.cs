/*
 * Searches the text of the nodes of a given TreeView against a case-insensitive regular expression
 * and steps the tree's selection through the matches. The first Find click walks the whole tree
 * depth-first and caches the matches in visit order. Later clicks reuse that cache and select the
 * match after the currently selected one, wrapping to the start. Editing the search text clears
 * the cache, so the next click searches again, and an invalid pattern is reported in a warning
 * box.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace Squirrel
{
    public partial class FindNodeForm : Form
    {
        private TreeView parentTree;
        /// <summary>
        /// Matches in depth-first pre-order, each node at most once, never the first top-level
        /// node; an empty list means the next click must search.
        /// </summary>
        private ArrayList nodes;

        public FindNodeForm(TreeView tree)
        {
            InitializeComponent();
            parentTree = tree;
            nodes = new ArrayList();
        }

        private void findButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The search runs only while the cache is empty, so repeated clicks with unchanged
                // text step through cached results; a search that finds nothing leaves it empty
                // and is rerun on the next click.
                if (nodes.Count == 0)
                    findTreeNode(SearchString, parentTree.Nodes);//find
            }
            catch (ArgumentException ex) // not a valid regular expression
            {
                // Regex.IsMatch throws ArgumentException for a pattern that does not parse, e.g.
                // "a(".
                MessageBox.Show(ex.Message, "Find nodes...", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (nodes.Count == 0)
            {
                MessageBox.Show("No tree nodes found.", "Find nodes...", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            TreeNode activeNode = parentTree.SelectedNode;
            int iNextIndex = 0;
            // Example: with three matches and the third (index 2) selected, 2 + 1 equals Count 3,
            // so the selection wraps to index 0.
            if (nodes.Contains(activeNode))
            {
                iNextIndex = nodes.IndexOf(activeNode) + 1;
                if (iNextIndex == nodes.Count)
                    iNextIndex = 0;
            }
            else
                iNextIndex = getNearestNodeUnderSelected();

            parentTree.SelectedNode = (TreeNode)nodes[iNextIndex];
            findButton.Text = "Find Next";
        }

        /// <summary>
        /// Returns the index of the first cached match whose top edge lies lower than the selected
        /// node's top edge, or 0 when nothing is selected or no match lies lower.
        /// </summary>
        private int getNearestNodeUnderSelected()
        {
            int iRes = 0;
            if (parentTree.SelectedNode == null)
                return iRes;
            for (int i = 0; i < nodes.Count; i++)
            {
                TreeNode n = (TreeNode)nodes[i];
                Rectangle nodeBounds = n.Bounds;
                if (nodeBounds.Top > parentTree.SelectedNode.Bounds.Top)
                    return i;
            }
            return iRes;
        }

        /// <summary>
        /// Pre-order recursion: a node is tested before its children, which fixes the order of the
        /// cache.
        /// </summary>
        private void findTreeNode(string what, TreeNodeCollection col)
        {
            foreach (TreeNode node in col)
            {
                if (isNodeMatch(node, what))
                    addNode(node);
                findTreeNode(what, node.Nodes);
            }
        }

        private void addNode(TreeNode n)
        {
            // Nodes[0] is the first top-level node of the tree.
            if (!nodes.Contains(n) && n != parentTree.Nodes[0])//root node is ignored, doubles are skipped
                nodes.Add(n);
        }

        private bool isNodeMatch(TreeNode node, string what)
        {
            if (node == null)
                return false;

            // The search text is a pattern, not literal text, so "." matches any character.
            return Regex.IsMatch(node.Text, what, RegexOptions.IgnoreCase);
        }

        private void FindNodeForm_Load(object sender, EventArgs e)
        {
            enableFindButton();
        }

        private void enableFindButton()
        {
            findButton.Enabled = (findWhatTextBox.Text.Length > 0);
        }

        private void findWhatTextBox_TextChanged(object sender, EventArgs e)
        {
            enableFindButton();
            findButton.Text = "Find";
            // Emptying the cache makes the next Find search with the new text.
            if (nodes.Count > 0)
                nodes.Clear();
        }

        public string SearchString
        {
            get { return findWhatTextBox.Text; }
            set 
            { 
                // Null is stored as empty text; selecting the text lets typing replace a prefilled
                // value, and the change raises TextChanged, which clears the cache.
                findWhatTextBox.Text = (string.IsNullOrEmpty(value) ? "" : value); 
                findWhatTextBox.SelectAll();
            }
        }
    }
}
