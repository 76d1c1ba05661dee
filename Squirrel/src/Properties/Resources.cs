/*
 * Supplies the program's images and sample XML through static read-only properties. The two XML
 * properties return the same constant text on every read. Every image property calls blank(), so
 * each read creates a new 16x16 Bitmap that the caller owns and should dispose; no bitmap is
 * cached or shared between reads.
 */
using System.Drawing;

namespace Squirrel.Properties
{
    /// <summary>
    /// The program's resources. There is no art: every image is a blank 16x16 placeholder.
    /// TestXmlDoc and TestXmlMenu are a new topic and a menu in the shapes the editor writes,
    /// used to preview templates.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// A sample topic: an XML declaration, then a root xml element holding one file element
        /// with a title and a signature whose function name matches that title, "Title".
        /// </summary>
        internal static string TestXmlDoc
        {
            get
            {
                return "<?xml version=\"1.0\"?>\r\n<xml><file><title>Title</title><signature><function><name>Title</name></function></signature></file></xml>";
            }
        }

        /// <summary>
        /// A two-level sample menu: a node titled "Title" pointing to Title.xml, with one child
        /// "Subtitle" pointing to Subtitle.xml; both have iconindex 0.
        /// </summary>
        internal static string TestXmlMenu
        {
            get
            {
                return "<?xml version=\"1.0\"?>\r\n<menu><node title=\"Title\" file=\"Title.xml\" iconindex=\"0\"><node title=\"Subtitle\" file=\"Subtitle.xml\" iconindex=\"0\" /></node></menu>";
            }
        }

        /// <summary>
        /// Builds a new 16x16 bitmap on each call and keeps nothing. Two reads of one property
        /// therefore give two different objects, and comparing them by reference is always false.
        /// </summary>
        private static Bitmap blank()
        {
            return new Bitmap(16, 16);
        }

        /// <summary>
        /// Each getter here returns blank(), so every icon looks the same and every access
        /// allocates. A control that reads one property several times holds several bitmaps.
        /// </summary>
        internal static Bitmap add_child1 { get { return blank(); } }
        internal static Bitmap add_node1 { get { return blank(); } }
        internal static Bitmap align_center { get { return blank(); } }
        internal static Bitmap align_left { get { return blank(); } }
        internal static Bitmap align_right { get { return blank(); } }
        internal static Bitmap arrow_down { get { return blank(); } }
        internal static Bitmap arrow_up { get { return blank(); } }
        internal static Bitmap bold { get { return blank(); } }
        internal static Bitmap code { get { return blank(); } }
        internal static Bitmap collapse_all { get { return blank(); } }
        internal static Bitmap copy { get { return blank(); } }
        internal static Bitmap cut { get { return blank(); } }
        internal static Bitmap delete_cell { get { return blank(); } }
        internal static Bitmap delete_column { get { return blank(); } }
        internal static Bitmap delete_row { get { return blank(); } }
        internal static Bitmap expand_all { get { return blank(); } }
        internal static Bitmap find_node { get { return blank(); } }
        internal static Bitmap indent { get { return blank(); } }
        internal static Bitmap insert_cell { get { return blank(); } }
        internal static Bitmap insert_column { get { return blank(); } }
        internal static Bitmap insert_image { get { return blank(); } }
        internal static Bitmap insert_link { get { return blank(); } }
        internal static Bitmap insert_row { get { return blank(); } }
        internal static Bitmap italic { get { return blank(); } }
        internal static Bitmap merge_cells { get { return blank(); } }
        internal static Bitmap minus { get { return blank(); } }
        internal static Bitmap node_list { get { return blank(); } }
        internal static Bitmap ol { get { return blank(); } }
        internal static Bitmap outdent { get { return blank(); } }
        internal static Bitmap paste { get { return blank(); } }
        internal static Bitmap plus { get { return blank(); } }
        internal static Bitmap redo { get { return blank(); } }
        internal static Bitmap sort_subnodes { get { return blank(); } }
        internal static Bitmap split_cells { get { return blank(); } }
        internal static Bitmap star { get { return blank(); } }
        internal static Bitmap table { get { return blank(); } }
        internal static Bitmap ul { get { return blank(); } }
        internal static Bitmap underlined { get { return blank(); } }
        internal static Bitmap undo { get { return blank(); } }
    }
}
