namespace CYVENIA.Meteo.D6272
{
    partial class D6272ControlDialog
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
            this.intervalLabel = new System.Windows.Forms.Label();
            this.intervalUpDown = new System.Windows.Forms.NumericUpDown();
            this.periodicalButton = new System.Windows.Forms.Button();
            this.singleButton = new System.Windows.Forms.Button();
            this.waitingButton = new System.Windows.Forms.Button();
            this.messageLabel = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // intervalLabel
            // 
            this.intervalLabel.AutoSize = true;
            this.intervalLabel.Location = new System.Drawing.Point(12, 15);
            this.intervalLabel.Name = "intervalLabel";
            this.intervalLabel.Text = "Интервал, с (15-3600, кратно 15):";
            // 
            // intervalUpDown
            // 
            this.intervalUpDown.Increment = new decimal(new int[] { 15, 0, 0, 0 });
            this.intervalUpDown.Location = new System.Drawing.Point(200, 12);
            this.intervalUpDown.Maximum = new decimal(new int[] { 3600, 0, 0, 0 });
            this.intervalUpDown.Minimum = new decimal(new int[] { 15, 0, 0, 0 });
            this.intervalUpDown.Name = "intervalUpDown";
            this.intervalUpDown.Size = new System.Drawing.Size(70, 20);
            this.intervalUpDown.TabIndex = 0;
            this.intervalUpDown.Value = new decimal(new int[] { 15, 0, 0, 0 });
            // 
            // periodicalButton
            // 
            this.periodicalButton.Location = new System.Drawing.Point(12, 42);
            this.periodicalButton.Name = "periodicalButton";
            this.periodicalButton.Size = new System.Drawing.Size(258, 23);
            this.periodicalButton.TabIndex = 1;
            this.periodicalButton.Text = "Периодический режим";
            this.periodicalButton.Click += new System.EventHandler(this.periodicalButton_Click);
            // 
            // singleButton
            // 
            this.singleButton.Location = new System.Drawing.Point(12, 71);
            this.singleButton.Name = "singleButton";
            this.singleButton.Size = new System.Drawing.Size(258, 23);
            this.singleButton.TabIndex = 2;
            this.singleButton.Text = "Разовое измерение";
            this.singleButton.Click += new System.EventHandler(this.singleButton_Click);
            // 
            // waitingButton
            // 
            this.waitingButton.Location = new System.Drawing.Point(12, 100);
            this.waitingButton.Name = "waitingButton";
            this.waitingButton.Size = new System.Drawing.Size(258, 23);
            this.waitingButton.TabIndex = 3;
            this.waitingButton.Text = "Режим ожидания";
            this.waitingButton.Click += new System.EventHandler(this.waitingButton_Click);
            // 
            // messageLabel
            // 
            this.messageLabel.Location = new System.Drawing.Point(12, 130);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(258, 30);
            // 
            // closeButton
            // 
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(195, 165);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "Закрыть";
            // 
            // D6272ControlDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(282, 200);
            this.Controls.Add(this.intervalLabel);
            this.Controls.Add(this.intervalUpDown);
            this.Controls.Add(this.periodicalButton);
            this.Controls.Add(this.singleButton);
            this.Controls.Add(this.waitingButton);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "D6272ControlDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Управление прибором";
            ((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label intervalLabel;
        private System.Windows.Forms.NumericUpDown intervalUpDown;
        private System.Windows.Forms.Button periodicalButton;
        private System.Windows.Forms.Button singleButton;
        private System.Windows.Forms.Button waitingButton;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button closeButton;
    }
}
