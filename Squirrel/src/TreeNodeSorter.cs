/*
 * Compares two TreeNode objects by their Text using culture-sensitive, case-sensitive
 * String.Compare; objects of any other type throw on the cast.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Squirrel
{
    class TreeNodeSorter : IComparer
    {
        int IComparer.Compare(object x, object y)
        {
            TreeNode tx = (TreeNode)x;
            TreeNode ty = (TreeNode)y;

            // compare the two
            return String.Compare(tx.Text, ty.Text);
        }
    }
}
