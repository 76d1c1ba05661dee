using System;
using System.Windows.Forms;

namespace Squirrel
{
    /// <summary>
    /// Shows the program's name, version and licence state. A trial copy also gets a Register
    /// button, which closes the dialog with DialogResult.Yes so the caller opens the registration.
    /// </summary>
    public partial class AboutForm : Form
    {
        public AboutForm(bool demo)
        {
            InitializeComponent();
            labelVersion.Text = "Version " + Application.ProductVersion;
            labelLicense.Text = demo ? "Trial version" : "Registered version";
            buttonRegister.Visible = demo;
        }

        private void AboutForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
        }
    }
}
