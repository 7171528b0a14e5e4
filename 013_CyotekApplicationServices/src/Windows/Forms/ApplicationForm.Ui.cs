/*
 * Builds the form's fixed chrome: a 16 by 16, 32-bit image list, a menu strip and a status strip
 * whose single label springs to fill the width, and a tooltip. Layout is suspended while the
 * controls are set up, and the status strip's ItemClicked goes to HandleStatusItemClicked.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class ApplicationForm
  {
    #region Private Members

    private IContainer _components;

    private ImageList imageList;

    private CommandMenuStrip _menuStrip;

    private CommandStatusStrip _statusStrip;

    private ToolStripStatusLabel _statusLabel;

    private ToolTip _toolTip;

    #endregion Private Members

    #region Private Methods

    private void InitializeComponent()
    {
      this._components = new Container();
      this.imageList = new ImageList(this._components);
      this._menuStrip = new CommandMenuStrip();
      this._statusStrip = new CommandStatusStrip();
      this._statusLabel = new ToolStripStatusLabel();
      this._statusStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // imageList
      // 
      this.imageList.ColorDepth = ColorDepth.Depth32Bit;
      this.imageList.ImageSize = new Size(16, 16);
      this.imageList.TransparentColor = Color.Transparent;
      // 
      // _statusStrip
      // 
      this._statusStrip.Items.AddRange(new ToolStripItem[] {
            this._statusLabel});
      int width = 606;
      int height = 22;
      this._statusStrip.Location = new Point(0, 347);
      this._statusStrip.Name = Resources.ID_STATUSSTRIP;
      this._statusStrip.Size = new Size(width, height);
      this._statusStrip.TabIndex = 8;
      this._statusStrip.Text = Resources.ID_STATUSSTRIP;
      this._statusStrip.ItemClicked += HandleStatusItemClicked;
      // 
      // _statusLabel
      // 
      width = 591;
      height = 17;
      this._statusLabel.Name = Resources.ID_STATUSLABEL;
      this._statusLabel.Size = new Size(width, height);
      this._statusLabel.Spring = true;
      this._statusLabel.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // _menuStrip
      // 
      this._menuStrip.Location = new Point(0, 0);
      this._menuStrip.Name = Resources.ID_MENUSTRIP;
      width = 606;
      height = 24;
      this._menuStrip.Size = new Size(width, height);
      this._menuStrip.TabIndex = 7;
      this._menuStrip.Text = Resources.ID_MENUSTRIP;
      // 
      // _toolTip
      // 
      this._toolTip = new ToolTip(this._components);
      // 
      // BaseForm
      // 
      this.MainMenuStrip = this._menuStrip;
      this.AutoSaveLayout = false;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      width = 606;
      height = 369;
      this.ClientSize = new Size(width, height);
      this.Controls.Add(this._statusStrip);
      this.Controls.Add(this._menuStrip);
      this.Name = Resources.ID_FORM;
      this.Text = Resources.ID_FORM;
      this._statusStrip.ResumeLayout(false);
      this._statusStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Private Methods
  }
}
