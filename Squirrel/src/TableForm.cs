using System;
using System.Windows.Forms;

namespace Squirrel
{
    /// <summary>
    /// Asks for the size of a new table; the caller reads the two boxes back as numbers.
    /// </summary>
    public partial class TableForm : Form
    {
        public TableForm()
        {
            InitializeComponent();
        }

        private void TableForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
        }
    }
}
