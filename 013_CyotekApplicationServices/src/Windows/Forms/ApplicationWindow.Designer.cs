namespace Cyotek.ApplicationServices.Windows.Forms
{
    partial class ApplicationWindow
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_application != null)
                {
                    _application.OptionsChanged -= this.ApplicationOptionsChangedHandler;
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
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
            this.dropTimer = new System.Windows.Forms.Timer(this.components);
            this.topToolStripPanel = new ToolbarPanel();
            this.menuStrip = new Cyotek.Windows.Forms.MenuStrip();
            this.rightToolStripPanel = new ToolbarPanel();
            this.leftToolStripPanel = new ToolbarPanel();
            this.bottomToolStripPanel = new ToolbarPanel();
            this.statusStrip = new Cyotek.Windows.Forms.StatusStrip();
            this.topToolStripPanel.SuspendLayout();
            this.bottomToolStripPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dropTimer
            // 
            this.dropTimer.Tick += new System.EventHandler(this.DropTimerTickHandler);
            // 
            // topToolStripPanel
            // 
            this.topToolStripPanel.Controls.Add(this.menuStrip);
            this.topToolStripPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.topToolStripPanel.Name = "topToolStripPanel";
            this.topToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.topToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.topToolStripPanel.Size = new System.Drawing.Size(901, 24);
            // 
            // menuStrip
            // 
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(901, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // rightToolStripPanel
            // 
            this.rightToolStripPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightToolStripPanel.Location = new System.Drawing.Point(901, 0);
            this.rightToolStripPanel.Name = "rightToolStripPanel";
            this.rightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.rightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.rightToolStripPanel.Size = new System.Drawing.Size(0, 448);
            // 
            // leftToolStripPanel
            // 
            this.leftToolStripPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftToolStripPanel.Location = new System.Drawing.Point(0, 0);
            this.leftToolStripPanel.Name = "leftToolStripPanel";
            this.leftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.leftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.leftToolStripPanel.Size = new System.Drawing.Size(0, 448);
            // 
            // bottomToolStripPanel
            // 
            this.bottomToolStripPanel.Controls.Add(this.statusStrip);
            this.bottomToolStripPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomToolStripPanel.Location = new System.Drawing.Point(0, 448);
            this.bottomToolStripPanel.Name = "bottomToolStripPanel";
            this.bottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.bottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.bottomToolStripPanel.Size = new System.Drawing.Size(901, 22);
            // 
            // statusStrip
            // 
            this.statusStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip.Location = new System.Drawing.Point(0, 0);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(901, 22);
            this.statusStrip.TabIndex = 0;
            // 
            // ApplicationWindow
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(901, 470);
            this.Controls.Add(this.topToolStripPanel);
            this.Controls.Add(this.rightToolStripPanel);
            this.Controls.Add(this.leftToolStripPanel);
            this.Controls.Add(this.bottomToolStripPanel);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "ApplicationWindow";
            this.topToolStripPanel.ResumeLayout(false);
            this.topToolStripPanel.PerformLayout();
            this.bottomToolStripPanel.ResumeLayout(false);
            this.bottomToolStripPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Cyotek.Windows.Forms.StatusStrip statusStrip;
        private ToolbarPanel rightToolStripPanel;
        private ToolbarPanel leftToolStripPanel;
        private ToolbarPanel bottomToolStripPanel;
        private ToolbarPanel topToolStripPanel;
        private Cyotek.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.Timer dropTimer;
    }
}
