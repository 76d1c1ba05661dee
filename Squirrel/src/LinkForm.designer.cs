namespace Squirrel
{
    partial class LinkForm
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
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.textBoxCustomLink = new System.Windows.Forms.TextBox();
            this.radioButtonDoc = new System.Windows.Forms.RadioButton();
            this.comboBoxLinks = new System.Windows.Forms.ComboBox();
            this.radioButtonCust = new System.Windows.Forms.RadioButton();
            this.buttonSelFile = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(58, 132);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(139, 132);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // textBoxCustomLink
            // 
            this.textBoxCustomLink.Location = new System.Drawing.Point(12, 96);
            this.textBoxCustomLink.Name = "textBoxCustomLink";
            this.textBoxCustomLink.Size = new System.Drawing.Size(207, 20);
            this.textBoxCustomLink.TabIndex = 3;
            this.textBoxCustomLink.TextChanged += new System.EventHandler(this.textBoxCustomLink_TextChanged);
            // 
            // radioButtonDoc
            // 
            this.radioButtonDoc.Location = new System.Drawing.Point(5, 12);
            this.radioButtonDoc.Name = "radioButtonDoc";
            this.radioButtonDoc.Size = new System.Drawing.Size(255, 17);
            this.radioButtonDoc.TabIndex = 0;
            this.radioButtonDoc.TabStop = true;
            this.radioButtonDoc.Text = "Documentation File Link";
            this.radioButtonDoc.UseVisualStyleBackColor = true;
            this.radioButtonDoc.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // comboBoxLinks
            // 
            this.comboBoxLinks.FormattingEnabled = true;
            this.comboBoxLinks.Location = new System.Drawing.Point(12, 35);
            this.comboBoxLinks.Name = "comboBoxLinks";
            this.comboBoxLinks.Size = new System.Drawing.Size(248, 21);
            this.comboBoxLinks.TabIndex = 2;
            this.comboBoxLinks.TextChanged += new System.EventHandler(this.textBoxCustomLink_TextChanged);
            // 
            // radioButtonCust
            // 
            this.radioButtonCust.Location = new System.Drawing.Point(5, 73);
            this.radioButtonCust.Name = "radioButtonCust";
            this.radioButtonCust.Size = new System.Drawing.Size(255, 17);
            this.radioButtonCust.TabIndex = 1;
            this.radioButtonCust.TabStop = true;
            this.radioButtonCust.Text = "Custom Link";
            this.radioButtonCust.UseVisualStyleBackColor = true;
            this.radioButtonCust.CheckedChanged += new System.EventHandler(this.radio_CheckedChanged);
            // 
            // buttonSelFile
            // 
            this.buttonSelFile.Location = new System.Drawing.Point(225, 94);
            this.buttonSelFile.Name = "buttonSelFile";
            this.buttonSelFile.Size = new System.Drawing.Size(35, 23);
            this.buttonSelFile.TabIndex = 6;
            this.buttonSelFile.Text = "..";
            this.buttonSelFile.UseVisualStyleBackColor = true;
            this.buttonSelFile.Click += new System.EventHandler(this.buttonSelFile_Click);
            // 
            // LinkForm
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(272, 167);
            this.Controls.Add(this.buttonSelFile);
            this.Controls.Add(this.radioButtonCust);
            this.Controls.Add(this.comboBoxLinks);
            this.Controls.Add(this.radioButtonDoc);
            this.Controls.Add(this.textBoxCustomLink);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LinkForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Link";
            this.Load += new System.EventHandler(this.LinkForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TextBox textBoxCustomLink;
        private System.Windows.Forms.RadioButton radioButtonDoc;
        private System.Windows.Forms.RadioButton radioButtonCust;
        public System.Windows.Forms.ComboBox comboBoxLinks;
        private System.Windows.Forms.Button buttonSelFile;
    }
}
