namespace Squirrel
{
    partial class FindNodeForm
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
            if (disposing) {
                if (components != null)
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
            findWhatLabel = new System.Windows.Forms.Label();
            findWhatTextBox = new System.Windows.Forms.TextBox();
            findButton = new System.Windows.Forms.Button();
            cancelButton = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // findWhatLabel
            // 
            findWhatLabel.AutoSize = true;
            findWhatLabel.Location = new System.Drawing.Point(12, 9);
            findWhatLabel.Name = "findWhatLabel";
            findWhatLabel.Size = new System.Drawing.Size(56, 13);
            findWhatLabel.TabIndex = 0;
            findWhatLabel.Text = "Find what:";
            // 
            // findWhatTextBox
            // 
            findWhatTextBox.Location = new System.Drawing.Point(12, 25);
            findWhatTextBox.Name = "findWhatTextBox";
            findWhatTextBox.Size = new System.Drawing.Size(222, 20);
            findWhatTextBox.TabIndex = 1;
            findWhatTextBox.TextChanged += new System.EventHandler(findWhatTextBox_TextChanged);
            // 
            // findButton
            // 
            findButton.Location = new System.Drawing.Point(159, 51);
            findButton.Name = "findButton";
            findButton.Size = new System.Drawing.Size(75, 23);
            findButton.TabIndex = 2;
            findButton.Text = "Find";
            findButton.UseVisualStyleBackColor = true;
            findButton.Click += new System.EventHandler(findButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(78, 51);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.TabIndex = 3;
            cancelButton.Text = "Close";
            cancelButton.UseVisualStyleBackColor = true;
            // 
            // FindNodeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AcceptButton = findButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(246, 86);
            this.Controls.Add(cancelButton);
            this.Controls.Add(findButton);
            this.Controls.Add(findWhatTextBox);
            this.Controls.Add(findWhatLabel);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Name = "FindNodeForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Find Node";
            Load += new System.EventHandler(FindNodeForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label findWhatLabel;
        private System.Windows.Forms.TextBox findWhatTextBox;
        private System.Windows.Forms.Button findButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
