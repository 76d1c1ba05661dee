namespace Squirrel
{
    partial class ExportForm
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
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelDefaultDoc = new System.Windows.Forms.Label();
            this.comboBoxDefaultDoc = new System.Windows.Forms.ComboBox();
            this.checkBoxChm = new System.Windows.Forms.CheckBox();
            this.labelOutChm = new System.Windows.Forms.Label();
            this.textBoxOutChm = new System.Windows.Forms.TextBox();
            this.buttonOutChm = new System.Windows.Forms.Button();
            this.labelXslChm = new System.Windows.Forms.Label();
            this.textBoxXslChm = new System.Windows.Forms.TextBox();
            this.buttonXslChm = new System.Windows.Forms.Button();
            this.checkBoxOpenChm = new System.Windows.Forms.CheckBox();
            this.checkBoxHtml = new System.Windows.Forms.CheckBox();
            this.labelOutHtml = new System.Windows.Forms.Label();
            this.textBoxOutHtml = new System.Windows.Forms.TextBox();
            this.buttonOutHtml = new System.Windows.Forms.Button();
            this.labelXslHtml = new System.Windows.Forms.Label();
            this.textBoxXslHtml = new System.Windows.Forms.TextBox();
            this.buttonXslHtml = new System.Windows.Forms.Button();
            this.labelXslMenu = new System.Windows.Forms.Label();
            this.textBoxXslMenu = new System.Windows.Forms.TextBox();
            this.buttonXslMenu = new System.Windows.Forms.Button();
            this.labelHtmlContainer = new System.Windows.Forms.Label();
            this.textBoxHtmlContainer = new System.Windows.Forms.TextBox();
            this.buttonHtmlContainer = new System.Windows.Forms.Button();
            this.checkBoxBuildFullMenu = new System.Windows.Forms.CheckBox();
            this.checkBoxOpenHtml = new System.Windows.Forms.CheckBox();
            this.textBoxOutput = new System.Windows.Forms.TextBox();
            this.buttonExport = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Location = new System.Drawing.Point(12, 15);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(100, 17);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "Title:";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Location = new System.Drawing.Point(118, 12);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(342, 20);
            this.textBoxTitle.TabIndex = 1;
            // 
            // labelDefaultDoc
            // 
            this.labelDefaultDoc.Location = new System.Drawing.Point(12, 41);
            this.labelDefaultDoc.Name = "labelDefaultDoc";
            this.labelDefaultDoc.Size = new System.Drawing.Size(100, 17);
            this.labelDefaultDoc.TabIndex = 2;
            this.labelDefaultDoc.Text = "Start page:";
            // 
            // comboBoxDefaultDoc
            // 
            this.comboBoxDefaultDoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDefaultDoc.Location = new System.Drawing.Point(118, 38);
            this.comboBoxDefaultDoc.Name = "comboBoxDefaultDoc";
            this.comboBoxDefaultDoc.Size = new System.Drawing.Size(342, 21);
            this.comboBoxDefaultDoc.TabIndex = 3;
            // 
            // checkBoxChm
            // 
            this.checkBoxChm.Location = new System.Drawing.Point(12, 72);
            this.checkBoxChm.Name = "checkBoxChm";
            this.checkBoxChm.Size = new System.Drawing.Size(448, 17);
            this.checkBoxChm.TabIndex = 4;
            this.checkBoxChm.Text = "Export to CHM";
            this.checkBoxChm.UseVisualStyleBackColor = true;
            this.checkBoxChm.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // labelOutChm
            // 
            this.labelOutChm.Location = new System.Drawing.Point(12, 97);
            this.labelOutChm.Name = "labelOutChm";
            this.labelOutChm.Size = new System.Drawing.Size(100, 17);
            this.labelOutChm.TabIndex = 5;
            this.labelOutChm.Text = "CHM file:";
            // 
            // textBoxOutChm
            // 
            this.textBoxOutChm.Location = new System.Drawing.Point(118, 94);
            this.textBoxOutChm.Name = "textBoxOutChm";
            this.textBoxOutChm.Size = new System.Drawing.Size(301, 20);
            this.textBoxOutChm.TabIndex = 6;
            // 
            // buttonOutChm
            // 
            this.buttonOutChm.Location = new System.Drawing.Point(425, 92);
            this.buttonOutChm.Name = "buttonOutChm";
            this.buttonOutChm.Size = new System.Drawing.Size(35, 23);
            this.buttonOutChm.TabIndex = 7;
            this.buttonOutChm.Text = "..";
            this.buttonOutChm.UseVisualStyleBackColor = true;
            this.buttonOutChm.Click += new System.EventHandler(this.buttonOutChm_Click);
            // 
            // labelXslChm
            // 
            this.labelXslChm.Location = new System.Drawing.Point(12, 123);
            this.labelXslChm.Name = "labelXslChm";
            this.labelXslChm.Size = new System.Drawing.Size(100, 17);
            this.labelXslChm.TabIndex = 8;
            this.labelXslChm.Text = "XSLT:";
            // 
            // textBoxXslChm
            // 
            this.textBoxXslChm.Location = new System.Drawing.Point(118, 120);
            this.textBoxXslChm.Name = "textBoxXslChm";
            this.textBoxXslChm.Size = new System.Drawing.Size(301, 20);
            this.textBoxXslChm.TabIndex = 9;
            // 
            // buttonXslChm
            // 
            this.buttonXslChm.Location = new System.Drawing.Point(425, 118);
            this.buttonXslChm.Name = "buttonXslChm";
            this.buttonXslChm.Size = new System.Drawing.Size(35, 23);
            this.buttonXslChm.TabIndex = 10;
            this.buttonXslChm.Text = "..";
            this.buttonXslChm.UseVisualStyleBackColor = true;
            this.buttonXslChm.Click += new System.EventHandler(this.buttonXslChm_Click);
            // 
            // checkBoxOpenChm
            // 
            this.checkBoxOpenChm.Location = new System.Drawing.Point(12, 146);
            this.checkBoxOpenChm.Name = "checkBoxOpenChm";
            this.checkBoxOpenChm.Size = new System.Drawing.Size(448, 17);
            this.checkBoxOpenChm.TabIndex = 11;
            this.checkBoxOpenChm.Text = "Open the CHM file after export";
            this.checkBoxOpenChm.UseVisualStyleBackColor = true;
            // 
            // checkBoxHtml
            // 
            this.checkBoxHtml.Location = new System.Drawing.Point(12, 176);
            this.checkBoxHtml.Name = "checkBoxHtml";
            this.checkBoxHtml.Size = new System.Drawing.Size(448, 17);
            this.checkBoxHtml.TabIndex = 12;
            this.checkBoxHtml.Text = "Export to HTML";
            this.checkBoxHtml.UseVisualStyleBackColor = true;
            this.checkBoxHtml.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // labelOutHtml
            // 
            this.labelOutHtml.Location = new System.Drawing.Point(12, 201);
            this.labelOutHtml.Name = "labelOutHtml";
            this.labelOutHtml.Size = new System.Drawing.Size(100, 17);
            this.labelOutHtml.TabIndex = 13;
            this.labelOutHtml.Text = "Output folder:";
            // 
            // textBoxOutHtml
            // 
            this.textBoxOutHtml.Location = new System.Drawing.Point(118, 198);
            this.textBoxOutHtml.Name = "textBoxOutHtml";
            this.textBoxOutHtml.Size = new System.Drawing.Size(301, 20);
            this.textBoxOutHtml.TabIndex = 14;
            // 
            // buttonOutHtml
            // 
            this.buttonOutHtml.Location = new System.Drawing.Point(425, 196);
            this.buttonOutHtml.Name = "buttonOutHtml";
            this.buttonOutHtml.Size = new System.Drawing.Size(35, 23);
            this.buttonOutHtml.TabIndex = 15;
            this.buttonOutHtml.Text = "..";
            this.buttonOutHtml.UseVisualStyleBackColor = true;
            this.buttonOutHtml.Click += new System.EventHandler(this.buttonOutHtml_Click);
            // 
            // labelXslHtml
            // 
            this.labelXslHtml.Location = new System.Drawing.Point(12, 227);
            this.labelXslHtml.Name = "labelXslHtml";
            this.labelXslHtml.Size = new System.Drawing.Size(100, 17);
            this.labelXslHtml.TabIndex = 16;
            this.labelXslHtml.Text = "XSLT:";
            // 
            // textBoxXslHtml
            // 
            this.textBoxXslHtml.Location = new System.Drawing.Point(118, 224);
            this.textBoxXslHtml.Name = "textBoxXslHtml";
            this.textBoxXslHtml.Size = new System.Drawing.Size(301, 20);
            this.textBoxXslHtml.TabIndex = 17;
            // 
            // buttonXslHtml
            // 
            this.buttonXslHtml.Location = new System.Drawing.Point(425, 222);
            this.buttonXslHtml.Name = "buttonXslHtml";
            this.buttonXslHtml.Size = new System.Drawing.Size(35, 23);
            this.buttonXslHtml.TabIndex = 18;
            this.buttonXslHtml.Text = "..";
            this.buttonXslHtml.UseVisualStyleBackColor = true;
            this.buttonXslHtml.Click += new System.EventHandler(this.buttonXslHtml_Click);
            // 
            // labelXslMenu
            // 
            this.labelXslMenu.Location = new System.Drawing.Point(12, 253);
            this.labelXslMenu.Name = "labelXslMenu";
            this.labelXslMenu.Size = new System.Drawing.Size(100, 17);
            this.labelXslMenu.TabIndex = 19;
            this.labelXslMenu.Text = "Menu XSLT:";
            // 
            // textBoxXslMenu
            // 
            this.textBoxXslMenu.Location = new System.Drawing.Point(118, 250);
            this.textBoxXslMenu.Name = "textBoxXslMenu";
            this.textBoxXslMenu.Size = new System.Drawing.Size(301, 20);
            this.textBoxXslMenu.TabIndex = 20;
            // 
            // buttonXslMenu
            // 
            this.buttonXslMenu.Location = new System.Drawing.Point(425, 248);
            this.buttonXslMenu.Name = "buttonXslMenu";
            this.buttonXslMenu.Size = new System.Drawing.Size(35, 23);
            this.buttonXslMenu.TabIndex = 21;
            this.buttonXslMenu.Text = "..";
            this.buttonXslMenu.UseVisualStyleBackColor = true;
            this.buttonXslMenu.Click += new System.EventHandler(this.buttonXslMenu_Click);
            // 
            // labelHtmlContainer
            // 
            this.labelHtmlContainer.Location = new System.Drawing.Point(12, 279);
            this.labelHtmlContainer.Name = "labelHtmlContainer";
            this.labelHtmlContainer.Size = new System.Drawing.Size(100, 17);
            this.labelHtmlContainer.TabIndex = 22;
            this.labelHtmlContainer.Text = "HTML container:";
            // 
            // textBoxHtmlContainer
            // 
            this.textBoxHtmlContainer.Location = new System.Drawing.Point(118, 276);
            this.textBoxHtmlContainer.Name = "textBoxHtmlContainer";
            this.textBoxHtmlContainer.Size = new System.Drawing.Size(301, 20);
            this.textBoxHtmlContainer.TabIndex = 23;
            // 
            // buttonHtmlContainer
            // 
            this.buttonHtmlContainer.Location = new System.Drawing.Point(425, 274);
            this.buttonHtmlContainer.Name = "buttonHtmlContainer";
            this.buttonHtmlContainer.Size = new System.Drawing.Size(35, 23);
            this.buttonHtmlContainer.TabIndex = 24;
            this.buttonHtmlContainer.Text = "..";
            this.buttonHtmlContainer.UseVisualStyleBackColor = true;
            this.buttonHtmlContainer.Click += new System.EventHandler(this.buttonHtmlContainer_Click);
            // 
            // checkBoxBuildFullMenu
            // 
            this.checkBoxBuildFullMenu.Location = new System.Drawing.Point(12, 302);
            this.checkBoxBuildFullMenu.Name = "checkBoxBuildFullMenu";
            this.checkBoxBuildFullMenu.Size = new System.Drawing.Size(448, 17);
            this.checkBoxBuildFullMenu.TabIndex = 25;
            this.checkBoxBuildFullMenu.Text = "Build the full menu on every page";
            this.checkBoxBuildFullMenu.UseVisualStyleBackColor = true;
            // 
            // checkBoxOpenHtml
            // 
            this.checkBoxOpenHtml.Location = new System.Drawing.Point(12, 325);
            this.checkBoxOpenHtml.Name = "checkBoxOpenHtml";
            this.checkBoxOpenHtml.Size = new System.Drawing.Size(448, 17);
            this.checkBoxOpenHtml.TabIndex = 26;
            this.checkBoxOpenHtml.Text = "Open the start page after export";
            this.checkBoxOpenHtml.UseVisualStyleBackColor = true;
            // 
            // textBoxOutput
            // 
            this.textBoxOutput.Multiline = true;
            this.textBoxOutput.ReadOnly = true;
            this.textBoxOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxOutput.WordWrap = false;
            this.textBoxOutput.Location = new System.Drawing.Point(12, 352);
            this.textBoxOutput.Name = "textBoxOutput";
            this.textBoxOutput.Size = new System.Drawing.Size(448, 130);
            this.textBoxOutput.TabIndex = 27;
            // 
            // buttonExport
            // 
            this.buttonExport.Location = new System.Drawing.Point(304, 494);
            this.buttonExport.Name = "buttonExport";
            this.buttonExport.Size = new System.Drawing.Size(75, 23);
            this.buttonExport.TabIndex = 28;
            this.buttonExport.Text = "Export";
            this.buttonExport.UseVisualStyleBackColor = true;
            this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(385, 494);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 29;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            // 
            // ExportForm
            // 
            this.AcceptButton = this.buttonExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(472, 529);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelDefaultDoc);
            this.Controls.Add(this.comboBoxDefaultDoc);
            this.Controls.Add(this.checkBoxChm);
            this.Controls.Add(this.labelOutChm);
            this.Controls.Add(this.textBoxOutChm);
            this.Controls.Add(this.buttonOutChm);
            this.Controls.Add(this.labelXslChm);
            this.Controls.Add(this.textBoxXslChm);
            this.Controls.Add(this.buttonXslChm);
            this.Controls.Add(this.checkBoxOpenChm);
            this.Controls.Add(this.checkBoxHtml);
            this.Controls.Add(this.labelOutHtml);
            this.Controls.Add(this.textBoxOutHtml);
            this.Controls.Add(this.buttonOutHtml);
            this.Controls.Add(this.labelXslHtml);
            this.Controls.Add(this.textBoxXslHtml);
            this.Controls.Add(this.buttonXslHtml);
            this.Controls.Add(this.labelXslMenu);
            this.Controls.Add(this.textBoxXslMenu);
            this.Controls.Add(this.buttonXslMenu);
            this.Controls.Add(this.labelHtmlContainer);
            this.Controls.Add(this.textBoxHtmlContainer);
            this.Controls.Add(this.buttonHtmlContainer);
            this.Controls.Add(this.checkBoxBuildFullMenu);
            this.Controls.Add(this.checkBoxOpenHtml);
            this.Controls.Add(this.textBoxOutput);
            this.Controls.Add(this.buttonExport);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Export";
            this.Load += new System.EventHandler(this.ExportForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label labelDefaultDoc;
        private System.Windows.Forms.ComboBox comboBoxDefaultDoc;
        private System.Windows.Forms.CheckBox checkBoxChm;
        private System.Windows.Forms.Label labelOutChm;
        private System.Windows.Forms.TextBox textBoxOutChm;
        private System.Windows.Forms.Button buttonOutChm;
        private System.Windows.Forms.Label labelXslChm;
        private System.Windows.Forms.TextBox textBoxXslChm;
        private System.Windows.Forms.Button buttonXslChm;
        private System.Windows.Forms.CheckBox checkBoxOpenChm;
        private System.Windows.Forms.CheckBox checkBoxHtml;
        private System.Windows.Forms.Label labelOutHtml;
        private System.Windows.Forms.TextBox textBoxOutHtml;
        private System.Windows.Forms.Button buttonOutHtml;
        private System.Windows.Forms.Label labelXslHtml;
        private System.Windows.Forms.TextBox textBoxXslHtml;
        private System.Windows.Forms.Button buttonXslHtml;
        private System.Windows.Forms.Label labelXslMenu;
        private System.Windows.Forms.TextBox textBoxXslMenu;
        private System.Windows.Forms.Button buttonXslMenu;
        private System.Windows.Forms.Label labelHtmlContainer;
        private System.Windows.Forms.TextBox textBoxHtmlContainer;
        private System.Windows.Forms.Button buttonHtmlContainer;
        private System.Windows.Forms.CheckBox checkBoxBuildFullMenu;
        private System.Windows.Forms.CheckBox checkBoxOpenHtml;
        private System.Windows.Forms.TextBox textBoxOutput;
        private System.Windows.Forms.Button buttonExport;
        private System.Windows.Forms.Button buttonClose;
    }
}
