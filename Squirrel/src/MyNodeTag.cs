using System.Collections;

namespace Squirrel
{
    /// <summary>
    /// Tag of a menu tree node: the node's file, relative to the documentation folder, and the
    /// files that link to it.
    /// </summary>
    public class MyNodeTag
    {
        public string NodeFile = "";
        public ArrayList NodeReferers = new ArrayList();

        public MyNodeTag()
        {
        }

        public MyNodeTag(string file)
        {
            NodeFile = file;
        }

        public int RefCount
        {
            get { return NodeReferers.Count; }
        }

        /// <summary>
        /// A referring file is recorded once.
        /// </summary>
        public void AddRef(string file)
        {
            if (!NodeReferers.Contains(file))
                NodeReferers.Add(file);
        }
    }
}
