/*
 * Base dialog for the error reporter: a fixed, non-resizable box that stays out of the taskbar,
 * centres on its parent and has its controls formatted by ErrorReporter on every load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  internal class ErrorDialog : Form
  {
    public ErrorDialog()
    {
      this.SuspendLayout();
      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.ResumeLayout(false);
    }

    protected override void OnLoad(EventArgs e)
    {
      if (!this.DesignMode)
      {
        if (this.MinimumSize.IsEmpty)
        {
          // The size is recorded before the font changes, so the minimum size matches the layout
          // as it was before any font-based rescaling.
          this.MinimumSize = this.Size;
          this.Font = SystemFonts.MessageBoxFont;
        }
      }

      ErrorReporter.FormatControls(this);

      base.OnLoad(e);
    }
  }
}
