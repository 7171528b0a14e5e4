/*
 * A borderless popup form, kept out of the taskbar, that hosts added controls in a fill-docked
 * panel and hides itself when it loses activation or Escape is pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  internal class AutoHidePopup : Form
  {
    private bool _isDismissed;

    private bool _closing;

    private Panel _panel;

    public AutoHidePopup()
    {
      InitializeComponent();
    }

    public bool IsDismissed
    {
      get { return _isDismissed; }
    }

    public void CloseNow()
    {
      _closing = true;
      Hide();
    }

    public void AddContent(Control control)
    {
      _panel.Controls.Add(control);
    }

    protected override void OnDeactivate(EventArgs e)
    {
      this.Owner = null;
      base.OnDeactivate(e);
      // Once CloseNow has set _closing, a later deactivation no longer marks the popup as
      // dismissed.
      if (!_closing)
      {
        _isDismissed = true;
      }

      Hide();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);
      if (e.Modifiers == 0 && e.KeyCode == Keys.Escape)
      {
        Hide();
      }
    }

    private void InitializeComponent()
    {
      this._panel = new System.Windows.Forms.Panel();
      this.SuspendLayout();
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(284, 262);
      this.Controls.Add(this._panel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "ToolStripDropDown";
      this.KeyPreview = true;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.ShowInTaskbar = false;
      //
      // _panel
      // 
      this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
      this._panel.Location = new System.Drawing.Point(0, 0);
      this._panel.Name = "panel1";
      this._panel.Size = new System.Drawing.Size(284, 262);
      this._panel.TabIndex = 0;

      this.ResumeLayout(false);
    }
  }
}
