namespace Squirrel
{
    partial class TemplateManagerForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listBoxTemplateNames = new System.Windows.Forms.ListBox();
            this.labelListCaption = new System.Windows.Forms.Label();
            this.webBrowser1 = new WebBrowser();
            this.labelPreviewCaption = new System.Windows.Forms.Label();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBoxTemplateNames
            // 
            this.listBoxTemplateNames.FormattingEnabled = true;
            this.listBoxTemplateNames.Location = new System.Drawing.Point(12, 25);
            this.listBoxTemplateNames.Name = "listBoxTemplateNames";
            this.listBoxTemplateNames.Size = new System.Drawing.Size(120, 225);
            this.listBoxTemplateNames.Sorted = true;
            this.listBoxTemplateNames.TabIndex = 1;
            this.listBoxTemplateNames.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxTemplateNames_MouseDoubleClick);
            this.listBoxTemplateNames.SelectedIndexChanged += new System.EventHandler(this.listBoxTemplateNames_SelectedIndexChanged);
            this.listBoxTemplateNames.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxTemplateNames_KeyDown);
            // 
            // labelListCaption
            // 
            this.labelListCaption.AutoSize = true;
            this.labelListCaption.Location = new System.Drawing.Point(12, 9);
            this.labelListCaption.Name = "labelListCaption";
            this.labelListCaption.Size = new System.Drawing.Size(59, 13);
            this.labelListCaption.TabIndex = 0;
            this.labelListCaption.Text = "Templates:";
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(138, 25);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(275, 224);
            this.webBrowser1.TabIndex = 8;
            // 
            // labelPreviewCaption
            // 
            this.labelPreviewCaption.AutoSize = true;
            this.labelPreviewCaption.Location = new System.Drawing.Point(135, 9);
            this.labelPreviewCaption.Name = "labelPreviewCaption";
            this.labelPreviewCaption.Size = new System.Drawing.Size(48, 13);
            this.labelPreviewCaption.TabIndex = 7;
            this.labelPreviewCaption.Text = "Preview:";
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(12, 257);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 2;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Enabled = false;
            this.buttonEdit.Location = new System.Drawing.Point(93, 257);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(75, 23);
            this.buttonEdit.TabIndex = 3;
            this.buttonEdit.Text = "Edit";
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.buttonEdit_Click);
            // 
            // buttonSelect
            // 
            this.buttonSelect.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonSelect.Enabled = false;
            this.buttonSelect.Location = new System.Drawing.Point(255, 257);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(75, 23);
            this.buttonSelect.TabIndex = 5;
            this.buttonSelect.Text = "Select";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(338, 257);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // buttonRemove
            // 
            this.buttonRemove.Enabled = false;
            this.buttonRemove.Location = new System.Drawing.Point(174, 257);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(75, 23);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // TemplateManagerForm
            // 
            this.AcceptButton = this.buttonSelect;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(425, 288);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.labelPreviewCaption);
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.labelListCaption);
            this.Controls.Add(this.listBoxTemplateNames);
            this.DoubleBuffered = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(433, 322);
            this.Name = "TemplateManagerForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Template Manager";
            this.Load += new System.EventHandler(this.TemplateManagerForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TemplateManagerForm_FormClosing);
            this.Resize += new System.EventHandler(this.TemplateManagerForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ListBox listBoxTemplateNames;
        private System.Windows.Forms.Label labelListCaption;
        private WebBrowser webBrowser1;
        private System.Windows.Forms.Label labelPreviewCaption;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonEdit;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button buttonRemove;
    }
}
