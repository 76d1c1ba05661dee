/*
 * Orders directory path strings deepest first, where depth is the number of non-empty segments
 * between separators.
 */
namespace doc2chm
{
    using System;
    using System.Collections;
    using System.IO;

    public class DirComparer : IComparer
    {
        /// <summary>Reverse sorts by level in hierarchy</summary>
        /// <param name="x">Object to compare</param>
        /// <param name="y">Object to compare with</param>
        int IComparer.Compare(object x, object y)
        {
            string Directory1 = x.ToString();
            string Directory2 = y.ToString();
            int depth1;
            int depth2;

            // Dropping empty entries makes leading, trailing or doubled separators not count, so
            // "\a\b\" has depth 2.
            depth1 = Directory1.Split(
                new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Length;
            depth2 = Directory2.Split(
                new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries).Length;

            // Negating reverses the order: depths 3 and 1 give -1, so the deeper path sorts first,
            // and equal depths give 0.
            return (-depth1.CompareTo(depth2));
        }
    }
}
