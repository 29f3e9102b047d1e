namespace CYVENIA.Meteo.Service
{
    partial class StormsCriteriaDialog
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
            this.dayLabel = new System.Windows.Forms.Label();
            this.dayTimeTextBox = new System.Windows.Forms.TextBox();
            this.dayThresholdsLabel = new System.Windows.Forms.Label();
            this.dayThresholdsTextBox = new System.Windows.Forms.TextBox();
            this.nightLabel = new System.Windows.Forms.Label();
            this.nightTimeTextBox = new System.Windows.Forms.TextBox();
            this.nightThresholdsLabel = new System.Windows.Forms.Label();
            this.nightThresholdsTextBox = new System.Windows.Forms.TextBox();
            this.messageLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dayLabel
            // 
            this.dayLabel.AutoSize = true;
            this.dayLabel.Location = new System.Drawing.Point(12, 15);
            this.dayLabel.Name = "dayLabel";
            this.dayLabel.Text = "День с:";
            // 
            // dayTimeTextBox
            // 
            this.dayTimeTextBox.Location = new System.Drawing.Point(70, 12);
            this.dayTimeTextBox.Name = "dayTimeTextBox";
            this.dayTimeTextBox.Size = new System.Drawing.Size(70, 20);
            this.dayTimeTextBox.TabIndex = 0;
            // 
            // dayThresholdsLabel
            // 
            this.dayThresholdsLabel.AutoSize = true;
            this.dayThresholdsLabel.Location = new System.Drawing.Point(150, 15);
            this.dayThresholdsLabel.Name = "dayThresholdsLabel";
            this.dayThresholdsLabel.Text = "Пороги:";
            // 
            // dayThresholdsTextBox
            // 
            this.dayThresholdsTextBox.Location = new System.Drawing.Point(205, 12);
            this.dayThresholdsTextBox.Name = "dayThresholdsTextBox";
            this.dayThresholdsTextBox.Size = new System.Drawing.Size(210, 20);
            this.dayThresholdsTextBox.TabIndex = 1;
            // 
            // nightLabel
            // 
            this.nightLabel.AutoSize = true;
            this.nightLabel.Location = new System.Drawing.Point(12, 45);
            this.nightLabel.Name = "nightLabel";
            this.nightLabel.Text = "Ночь с:";
            // 
            // nightTimeTextBox
            // 
            this.nightTimeTextBox.Location = new System.Drawing.Point(70, 42);
            this.nightTimeTextBox.Name = "nightTimeTextBox";
            this.nightTimeTextBox.Size = new System.Drawing.Size(70, 20);
            this.nightTimeTextBox.TabIndex = 2;
            // 
            // nightThresholdsLabel
            // 
            this.nightThresholdsLabel.AutoSize = true;
            this.nightThresholdsLabel.Location = new System.Drawing.Point(150, 45);
            this.nightThresholdsLabel.Name = "nightThresholdsLabel";
            this.nightThresholdsLabel.Text = "Пороги:";
            // 
            // nightThresholdsTextBox
            // 
            this.nightThresholdsTextBox.Location = new System.Drawing.Point(205, 42);
            this.nightThresholdsTextBox.Name = "nightThresholdsTextBox";
            this.nightThresholdsTextBox.Size = new System.Drawing.Size(210, 20);
            this.nightThresholdsTextBox.TabIndex = 3;
            // 
            // messageLabel
            // 
            this.messageLabel.ForeColor = System.Drawing.Color.Red;
            this.messageLabel.Location = new System.Drawing.Point(12, 72);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(403, 20);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(259, 98);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(340, 98);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Отмена";
            // 
            // StormsCriteriaDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(427, 133);
            this.Controls.Add(this.dayLabel);
            this.Controls.Add(this.dayTimeTextBox);
            this.Controls.Add(this.dayThresholdsLabel);
            this.Controls.Add(this.dayThresholdsTextBox);
            this.Controls.Add(this.nightLabel);
            this.Controls.Add(this.nightTimeTextBox);
            this.Controls.Add(this.nightThresholdsLabel);
            this.Controls.Add(this.nightThresholdsTextBox);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StormsCriteriaDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Штормовые критерии";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label dayLabel;
        private System.Windows.Forms.TextBox dayTimeTextBox;
        private System.Windows.Forms.Label dayThresholdsLabel;
        private System.Windows.Forms.TextBox dayThresholdsTextBox;
        private System.Windows.Forms.Label nightLabel;
        private System.Windows.Forms.TextBox nightTimeTextBox;
        private System.Windows.Forms.Label nightThresholdsLabel;
        private System.Windows.Forms.TextBox nightThresholdsTextBox;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
