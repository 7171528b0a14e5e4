namespace Cyotek.WebCopy.LinkCheckerClient
{
  partial class LinkCheckerClientForm
  {
    #region Fields

    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.ToolStrip toolStrip;

    private System.Windows.Forms.ToolStripLabel urlToolStripLabel;

    private MruToolStripComboBox urlToolStripComboBox;

    private System.Windows.Forms.ToolStripButton checkToolStripButton;

    private System.Windows.Forms.ToolStripButton stopToolStripButton;

    private System.Windows.Forms.ToolStripButton openToolStripButton;

    private System.Windows.Forms.ToolStripButton clearToolStripButton;

    private System.Windows.Forms.ToolStripButton aboutToolStripButton;

    private System.Windows.Forms.ListView linksListView;

    private System.Windows.Forms.ColumnHeader addressColumnHeader;

    private System.Windows.Forms.ColumnHeader statusColumnHeader;

    private System.Windows.Forms.ColumnHeader descriptionColumnHeader;

    private System.Windows.Forms.ImageList imageList;

    private System.Windows.Forms.StatusStrip statusStrip;

    private System.Windows.Forms.ToolStripStatusLabel statusToolStripStatusLabel;

    #endregion

    #region Methods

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
      this.components = new System.ComponentModel.Container();
      this.toolStrip = new System.Windows.Forms.ToolStrip();
      this.urlToolStripLabel = new System.Windows.Forms.ToolStripLabel();
      this.urlToolStripComboBox = new MruToolStripComboBox();
      this.checkToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.stopToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.openToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.clearToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.aboutToolStripButton = new System.Windows.Forms.ToolStripButton();
      this.linksListView = new System.Windows.Forms.ListView();
      this.addressColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.statusColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.descriptionColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.statusStrip = new System.Windows.Forms.StatusStrip();
      this.statusToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
      this.toolStrip.SuspendLayout();
      this.statusStrip.SuspendLayout();
      this.SuspendLayout();
      //
      // toolStrip
      //
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.urlToolStripLabel, this.urlToolStripComboBox, this.checkToolStripButton, this.stopToolStripButton, new System.Windows.Forms.ToolStripSeparator(), this.openToolStripButton, this.clearToolStripButton, this.aboutToolStripButton });
      this.toolStrip.Name = "toolStrip";
      //
      // urlToolStripLabel
      //
      this.urlToolStripLabel.Name = "urlToolStripLabel";
      this.urlToolStripLabel.Text = "&Address:";
      //
      // urlToolStripComboBox
      //
      this.urlToolStripComboBox.Name = "urlToolStripComboBox";
      this.urlToolStripComboBox.Size = new System.Drawing.Size(340, 25);
      this.urlToolStripComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.urlToolStripComboBox_KeyDown);
      //
      // checkToolStripButton
      //
      this.checkToolStripButton.Image = Properties.Resources.ImageNine;
      this.checkToolStripButton.Name = "checkToolStripButton";
      this.checkToolStripButton.Text = "&Check";
      this.checkToolStripButton.Click += new System.EventHandler(this.checkToolStripButton_Click);
      //
      // stopToolStripButton
      //
      this.stopToolStripButton.Enabled = false;
      this.stopToolStripButton.Image = Properties.Resources.ImageTen;
      this.stopToolStripButton.Name = "stopToolStripButton";
      this.stopToolStripButton.Text = "&Stop";
      this.stopToolStripButton.Click += new System.EventHandler(this.stopToolStripButton_Click);
      //
      // openToolStripButton
      //
      this.openToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.openToolStripButton.Image = Properties.Resources.ImageFive;
      this.openToolStripButton.Name = "openToolStripButton";
      this.openToolStripButton.Text = "Open in Browser";
      this.openToolStripButton.Click += new System.EventHandler(this.openToolStripButton_Click);
      //
      // clearToolStripButton
      //
      this.clearToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.clearToolStripButton.Image = Properties.Resources.ImageThree;
      this.clearToolStripButton.Name = "clearToolStripButton";
      this.clearToolStripButton.Text = "Clear History";
      this.clearToolStripButton.Click += new System.EventHandler(this.clearToolStripButton_Click);
      //
      // aboutToolStripButton
      //
      this.aboutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      this.aboutToolStripButton.Image = Properties.Resources.ImageSeven;
      this.aboutToolStripButton.Name = "aboutToolStripButton";
      this.aboutToolStripButton.Text = "About";
      this.aboutToolStripButton.Click += new System.EventHandler(this.aboutToolStripButton_Click);
      //
      // linksListView
      //
      this.linksListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.addressColumnHeader, this.statusColumnHeader, this.descriptionColumnHeader });
      this.linksListView.Dock = System.Windows.Forms.DockStyle.Fill;
      this.linksListView.FullRowSelect = true;
      this.linksListView.HideSelection = false;
      this.linksListView.MultiSelect = false;
      this.linksListView.Name = "linksListView";
      this.linksListView.SmallImageList = this.imageList;
      this.linksListView.UseCompatibleStateImageBehavior = false;
      this.linksListView.View = System.Windows.Forms.View.Details;
      this.linksListView.ItemActivate += new System.EventHandler(this.openToolStripButton_Click);
      this.addressColumnHeader.Text = "Address";
      this.addressColumnHeader.Width = 420;
      this.statusColumnHeader.Text = "Status";
      this.statusColumnHeader.Width = 60;
      this.descriptionColumnHeader.Text = "Description";
      this.descriptionColumnHeader.Width = 200;
      //
      // imageList: good, redirect, error and unchecked links
      //
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imageList.ImageSize = new System.Drawing.Size(16, 16);
      this.imageList.Images.Add(Properties.Resources.ImageEight);
      this.imageList.Images.Add(Properties.Resources.ImageSix);
      this.imageList.Images.Add(Properties.Resources.ImageFour);
      this.imageList.Images.Add(Properties.Resources.ImageTwo);
      //
      // statusStrip
      //
      this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.statusToolStripStatusLabel });
      this.statusStrip.Name = "statusStrip";
      this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
      this.statusToolStripStatusLabel.Spring = true;
      this.statusToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // LinkCheckerClientForm
      //
      this.ClientSize = new System.Drawing.Size(760, 480);
      this.Controls.Add(this.linksListView);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.statusStrip);
      this.Name = "LinkCheckerClientForm";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Cyotek Link Checker";
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.statusStrip.ResumeLayout(false);
      this.statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
