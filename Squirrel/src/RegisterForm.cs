using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Squirrel
{
    /// <summary>
    /// Takes the user name and registration code. The code is stored where the licence check
    /// reads it, and chkFn (the caller's check, true while the copy is a trial) then decides.
    /// </summary>
    public partial class RegisterForm : Form
    {
        internal const string regKey = @"HKEY_LOCAL_MACHINE\Software\Two Pilots\Squirrel";

        public Func<bool> chkFn;

        public RegisterForm()
        {
            InitializeComponent();
        }

        private void RegisterForm_Load(object sender, EventArgs e)
        {
            CenterToParent();
        }

        /// <summary>
        /// Stores the code and checks again; a code that leaves the copy a trial is refused and the
        /// value stored before is put back.
        /// </summary>
        internal bool Register(string userName, string code)
        {
            string oldCode = (string)Registry.GetValue(regKey, "RegCode", "");
            Registry.SetValue(regKey, "RegCode", code.Trim());
            if (chkFn())
            {
                Registry.SetValue(regKey, "RegCode", oldCode ?? "");
                return false;
            }
            Registry.SetValue(regKey, "UserName", userName.Trim());
            return true;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            if (Register(textBoxName.Text, textBoxCode.Text))
            {
                MessageBox.Show("Thank you for registering.", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show("The registration code is wrong.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
