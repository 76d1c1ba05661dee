/*
 * Dialog for choosing an image path and its alternative text, with the path typed or picked from a
 * file dialog. The box keeps the path as entered, while ImgFullPath follows an absolute form:
 * rooted paths are kept, and relative ones are resolved against the base directory on every text
 * change. BaseDir falls back to the user's Personal folder when it is empty or does not exist. OK
 * is enabled only while the path box is non-empty.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Squirrel
{
    public partial class ImgForm : Form
    {
        string m_BaseDir;
        string m_ImgFullPath;//abs path
        MyCropPasteWnd cropPasteWatcher1;
        MyCropPasteWnd cropPasteWatcher2;

        public ImgForm()
        {
            InitializeComponent();
            dlg.RestoreDirectory = true;//remember last dir opened
            dlg.Multiselect = false;
            dlg.Title = "Select image";
            dlg.Filter = "Image files|*.gif;*.jpg;*.bmp;*.png;*.emf;*.tiff;*.tif|All files (*.*)|*.*";
        }

        private void ImgForm_Load(object sender, EventArgs e)
        {
            cropPasteWatcher1 = new MyCropPasteWnd(textBoxImgPath);
            cropPasteWatcher2 = new MyCropPasteWnd(textBoxImgAlt);
            CenterToParent();
            enableOK();
        }

        public string BaseDir
        {
            set 
            { 
                m_BaseDir = value;
                // An empty, null or missing directory falls back to the Personal folder, so
                // relative paths always have a base.
                if (string.IsNullOrEmpty(m_BaseDir) || !Directory.Exists(m_BaseDir))
                    m_BaseDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        //normalized. converted to absolute path(full path)
        public string ImgFullPath
        {
            get { return m_ImgFullPath; }
        }

        //returns relative if local, else isAbsolute
        public string ImgPath
        {
            get { return textBoxImgPath.Text; }
            set 
            { 
                // Setting the text raises TextChanged, which resolves the path against m_BaseDir,
                // so set BaseDir first.
                textBoxImgPath.Text = value;
            }
        }

        public string ImgAlt
        {
            get { return textBoxImgAlt.Text; }
            set { textBoxImgAlt.Text = value; } 
        }


        OpenFileDialog dlg = new OpenFileDialog();

        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            // The dialog opens in the configured DocFolder on each use.
            dlg.InitialDirectory = Properties.Settings.Default.DocFolder;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                m_ImgFullPath = dlg.FileName;
                // The box shows the picked file relative to m_BaseDir; setting it raises
                // TextChanged, which recomputes m_ImgFullPath from that relative text.
                textBoxImgPath.Text = Utils.MakeRelPath(m_BaseDir, m_ImgFullPath);
                textBoxImgAlt.Focus();
            }
            dlg.Dispose();
        }

        private void textBoxImgPath_TextChanged(object sender, EventArgs e)
        {
            // Forward slashes become backslashes, so "img/a.png" and "img\a.png" resolve alike.
            string sPath = textBoxImgPath.Text.Replace("/", "\\");
            // Relative paths go to Utils.GetAbsPath with a file name appended to m_BaseDir as the
            // reference.
            if (Path.IsPathRooted(sPath))
                m_ImgFullPath = sPath;
            else
                m_ImgFullPath =  Utils.GetAbsPath(m_BaseDir + "\\q.q", sPath);

            enableOK();
        }

        private void enableOK()
        {
            buttonOk.Enabled = textBoxImgPath.Text.Length > 0;
        }

    }
}
