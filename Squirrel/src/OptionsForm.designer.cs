namespace Squirrel
{
    partial class OptionsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBoxAutoSave = new System.Windows.Forms.CheckBox();
            this.checkBoxTrackSvn = new System.Windows.Forms.CheckBox();
            this.checkBoxUseSpellChecking = new System.Windows.Forms.CheckBox();
            this.labelXslt = new System.Windows.Forms.Label();
            this.textBoxXslt = new System.Windows.Forms.TextBox();
            this.buttonXslt = new System.Windows.Forms.Button();
            this.labelMainFont = new System.Windows.Forms.Label();
            this.buttonMainFont = new System.Windows.Forms.Button();
            this.labelCodeFont = new System.Windows.Forms.Label();
            this.buttonCodeFont = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.SuspendLayout();
            // 
            // checkBoxAutoSave
            // 
            this.checkBoxAutoSave.Location = new System.Drawing.Point(12, 12);
            this.checkBoxAutoSave.Name = "checkBoxAutoSave";
            this.checkBoxAutoSave.Size = new System.Drawing.Size(300, 17);
            this.checkBoxAutoSave.TabIndex = 0;
            this.checkBoxAutoSave.Text = "Save changes automatically";
            this.checkBoxAutoSave.UseVisualStyleBackColor = true;
            // 
            // checkBoxTrackSvn
            // 
            this.checkBoxTrackSvn.Location = new System.Drawing.Point(12, 35);
            this.checkBoxTrackSvn.Name = "checkBoxTrackSvn";
            this.checkBoxTrackSvn.Size = new System.Drawing.Size(300, 17);
            this.checkBoxTrackSvn.TabIndex = 1;
            this.checkBoxTrackSvn.Text = "Track changes in SVN";
            this.checkBoxTrackSvn.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseSpellChecking
            // 
            this.checkBoxUseSpellChecking.Location = new System.Drawing.Point(12, 58);
            this.checkBoxUseSpellChecking.Name = "checkBoxUseSpellChecking";
            this.checkBoxUseSpellChecking.Size = new System.Drawing.Size(300, 17);
            this.checkBoxUseSpellChecking.TabIndex = 2;
            this.checkBoxUseSpellChecking.Text = "Check spelling";
            this.checkBoxUseSpellChecking.UseVisualStyleBackColor = true;
            // 
            // labelXslt
            // 
            this.labelXslt.Location = new System.Drawing.Point(12, 89);
            this.labelXslt.Name = "labelXslt";
            this.labelXslt.Size = new System.Drawing.Size(100, 17);
            this.labelXslt.TabIndex = 3;
            this.labelXslt.Text = "Preview template:";
            // 
            // textBoxXslt
            // 
            this.textBoxXslt.Location = new System.Drawing.Point(118, 86);
            this.textBoxXslt.Name = "textBoxXslt";
            this.textBoxXslt.ReadOnly = true;
            this.textBoxXslt.Size = new System.Drawing.Size(201, 20);
            this.textBoxXslt.TabIndex = 4;
            // 
            // buttonXslt
            // 
            this.buttonXslt.Location = new System.Drawing.Point(325, 84);
            this.buttonXslt.Name = "buttonXslt";
            this.buttonXslt.Size = new System.Drawing.Size(35, 23);
            this.buttonXslt.TabIndex = 5;
            this.buttonXslt.Text = "..";
            this.buttonXslt.UseVisualStyleBackColor = true;
            this.buttonXslt.Click += new System.EventHandler(this.buttonXslt_Click);
            // 
            // labelMainFont
            // 
            this.labelMainFont.Location = new System.Drawing.Point(12, 120);
            this.labelMainFont.Name = "labelMainFont";
            this.labelMainFont.Size = new System.Drawing.Size(226, 17);
            this.labelMainFont.TabIndex = 6;
            // 
            // buttonMainFont
            // 
            this.buttonMainFont.Location = new System.Drawing.Point(244, 116);
            this.buttonMainFont.Name = "buttonMainFont";
            this.buttonMainFont.Size = new System.Drawing.Size(116, 23);
            this.buttonMainFont.TabIndex = 7;
            this.buttonMainFont.Text = "Text font...";
            this.buttonMainFont.UseVisualStyleBackColor = true;
            this.buttonMainFont.Click += new System.EventHandler(this.buttonMainFont_Click);
            // 
            // labelCodeFont
            // 
            this.labelCodeFont.Location = new System.Drawing.Point(12, 149);
            this.labelCodeFont.Name = "labelCodeFont";
            this.labelCodeFont.Size = new System.Drawing.Size(226, 17);
            this.labelCodeFont.TabIndex = 8;
            // 
            // buttonCodeFont
            // 
            this.buttonCodeFont.Location = new System.Drawing.Point(244, 145);
            this.buttonCodeFont.Name = "buttonCodeFont";
            this.buttonCodeFont.Size = new System.Drawing.Size(116, 23);
            this.buttonCodeFont.TabIndex = 9;
            this.buttonCodeFont.Text = "Code font...";
            this.buttonCodeFont.UseVisualStyleBackColor = true;
            this.buttonCodeFont.Click += new System.EventHandler(this.buttonCodeFont_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(204, 184);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 10;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(285, 184);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 11;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // fontDialog
            // 
            this.fontDialog.ShowColor = true;
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(372, 219);
            this.Controls.Add(this.checkBoxAutoSave);
            this.Controls.Add(this.checkBoxTrackSvn);
            this.Controls.Add(this.checkBoxUseSpellChecking);
            this.Controls.Add(this.labelXslt);
            this.Controls.Add(this.textBoxXslt);
            this.Controls.Add(this.buttonXslt);
            this.Controls.Add(this.labelMainFont);
            this.Controls.Add(this.buttonMainFont);
            this.Controls.Add(this.labelCodeFont);
            this.Controls.Add(this.buttonCodeFont);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.CheckBox checkBoxAutoSave;
        public System.Windows.Forms.CheckBox checkBoxTrackSvn;
        public System.Windows.Forms.CheckBox checkBoxUseSpellChecking;
        private System.Windows.Forms.Label labelXslt;
        public System.Windows.Forms.TextBox textBoxXslt;
        private System.Windows.Forms.Button buttonXslt;
        private System.Windows.Forms.Label labelMainFont;
        private System.Windows.Forms.Button buttonMainFont;
        private System.Windows.Forms.Label labelCodeFont;
        private System.Windows.Forms.Button buttonCodeFont;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.FontDialog fontDialog;
    }
}
