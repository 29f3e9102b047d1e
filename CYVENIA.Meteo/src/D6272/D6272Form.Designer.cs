namespace CYVENIA.Meteo.D6272
{
    partial class D6272Form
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
            this.components = new System.ComponentModel.Container();
            this.averageCaptionLabel = new System.Windows.Forms.Label();
            this.averageLabel = new CYVENIA.Meteo.AntiAliasingLabel();
            this.vvLabel = new System.Windows.Forms.Label();
            this.layersCaptionLabel = new System.Windows.Forms.Label();
            this.layer1Label = new CYVENIA.Meteo.AntiAliasingLabel();
            this.layer2Label = new CYVENIA.Meteo.AntiAliasingLabel();
            this.layer3Label = new CYVENIA.Meteo.AntiAliasingLabel();
            this.verticalLabel = new System.Windows.Forms.Label();
            this.scoreLabel = new System.Windows.Forms.Label();
            this.generalStatusLabel = new System.Windows.Forms.Label();
            this.stateListView = new System.Windows.Forms.ListView();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.controlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.criteriaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stormTimer = new System.Windows.Forms.Timer(this.components);
            this.statusStrip.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // averageCaptionLabel
            // 
            this.averageCaptionLabel.AutoSize = true;
            this.averageCaptionLabel.Location = new System.Drawing.Point(12, 9);
            this.averageCaptionLabel.Name = "averageCaptionLabel";
            this.averageCaptionLabel.Text = "Нижняя граница облаков, м";
            // 
            // averageLabel
            // 
            this.averageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Bold);
            this.averageLabel.Location = new System.Drawing.Point(12, 25);
            this.averageLabel.Name = "averageLabel";
            this.averageLabel.Size = new System.Drawing.Size(200, 60);
            this.averageLabel.Text = "    ";
            // 
            // vvLabel
            // 
            this.vvLabel.AutoSize = true;
            this.vvLabel.ForeColor = System.Drawing.Color.Red;
            this.vvLabel.Location = new System.Drawing.Point(218, 45);
            this.vvLabel.Name = "vvLabel";
            this.vvLabel.Text = "ВВ";
            this.vvLabel.Visible = false;
            // 
            // layersCaptionLabel
            // 
            this.layersCaptionLabel.AutoSize = true;
            this.layersCaptionLabel.Location = new System.Drawing.Point(12, 92);
            this.layersCaptionLabel.Name = "layersCaptionLabel";
            this.layersCaptionLabel.Text = "Слои 1, 2, 3, м";
            // 
            // layer1Label
            // 
            this.layer1Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.layer1Label.Location = new System.Drawing.Point(12, 108);
            this.layer1Label.Name = "layer1Label";
            this.layer1Label.Size = new System.Drawing.Size(80, 26);
            this.layer1Label.Text = "    ";
            // 
            // layer2Label
            // 
            this.layer2Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.layer2Label.Location = new System.Drawing.Point(98, 108);
            this.layer2Label.Name = "layer2Label";
            this.layer2Label.Size = new System.Drawing.Size(80, 26);
            this.layer2Label.Text = "    ";
            // 
            // layer3Label
            // 
            this.layer3Label.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.layer3Label.Location = new System.Drawing.Point(184, 108);
            this.layer3Label.Name = "layer3Label";
            this.layer3Label.Size = new System.Drawing.Size(80, 26);
            this.layer3Label.Text = "    ";
            // 
            // verticalLabel
            // 
            this.verticalLabel.AutoSize = true;
            this.verticalLabel.Location = new System.Drawing.Point(12, 140);
            this.verticalLabel.Name = "verticalLabel";
            // 
            // scoreLabel
            // 
            this.scoreLabel.AutoSize = true;
            this.scoreLabel.Location = new System.Drawing.Point(12, 160);
            this.scoreLabel.Name = "scoreLabel";
            this.scoreLabel.Text = "Балл: ";
            // 
            // generalStatusLabel
            // 
            this.generalStatusLabel.AutoSize = true;
            this.generalStatusLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.generalStatusLabel.Location = new System.Drawing.Point(12, 180);
            this.generalStatusLabel.Name = "generalStatusLabel";
            // 
            // stateListView
            // 
            this.stateListView.Location = new System.Drawing.Point(12, 202);
            this.stateListView.Name = "stateListView";
            this.stateListView.Size = new System.Drawing.Size(300, 90);
            this.stateListView.View = System.Windows.Forms.View.List;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Name = "statusStrip";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.controlMenuItem,
            this.criteriaMenuItem,
            this.chartMenuItem,
            this.reportMenuItem});
            this.contextMenu.Name = "contextMenu";
            // 
            // controlMenuItem
            // 
            this.controlMenuItem.Name = "controlMenuItem";
            this.controlMenuItem.Text = "Управление прибором";
            this.controlMenuItem.Click += new System.EventHandler(this.controlMenuItem_Click);
            // 
            // criteriaMenuItem
            // 
            this.criteriaMenuItem.Name = "criteriaMenuItem";
            this.criteriaMenuItem.Text = "Штормовые критерии";
            this.criteriaMenuItem.Click += new System.EventHandler(this.criteriaMenuItem_Click);
            // 
            // chartMenuItem
            // 
            this.chartMenuItem.Name = "chartMenuItem";
            this.chartMenuItem.Text = "График";
            this.chartMenuItem.Click += new System.EventHandler(this.chartMenuItem_Click);
            // 
            // reportMenuItem
            // 
            this.reportMenuItem.Name = "reportMenuItem";
            this.reportMenuItem.Text = "Отчет";
            this.reportMenuItem.Click += new System.EventHandler(this.reportMenuItem_Click);
            // 
            // stormTimer
            // 
            this.stormTimer.Enabled = true;
            this.stormTimer.Interval = 10000;
            this.stormTimer.Tick += new System.EventHandler(this.stormTimer_Tick);
            // 
            // D6272Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 320);
            this.ContextMenuStrip = this.contextMenu;
            this.Controls.Add(this.averageCaptionLabel);
            this.Controls.Add(this.averageLabel);
            this.Controls.Add(this.vvLabel);
            this.Controls.Add(this.layersCaptionLabel);
            this.Controls.Add(this.layer1Label);
            this.Controls.Add(this.layer2Label);
            this.Controls.Add(this.layer3Label);
            this.Controls.Add(this.verticalLabel);
            this.Controls.Add(this.scoreLabel);
            this.Controls.Add(this.generalStatusLabel);
            this.Controls.Add(this.stateListView);
            this.Controls.Add(this.statusStrip);
            this.Name = "D6272Form";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label averageCaptionLabel;
        private CYVENIA.Meteo.AntiAliasingLabel averageLabel;
        private System.Windows.Forms.Label vvLabel;
        private System.Windows.Forms.Label layersCaptionLabel;
        private CYVENIA.Meteo.AntiAliasingLabel layer1Label;
        private CYVENIA.Meteo.AntiAliasingLabel layer2Label;
        private CYVENIA.Meteo.AntiAliasingLabel layer3Label;
        private System.Windows.Forms.Label verticalLabel;
        private System.Windows.Forms.Label scoreLabel;
        private System.Windows.Forms.Label generalStatusLabel;
        private System.Windows.Forms.ListView stateListView;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem controlMenuItem;
        private System.Windows.Forms.ToolStripMenuItem criteriaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem chartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem reportMenuItem;
        private System.Windows.Forms.Timer stormTimer;
    }
}
