/*
 * Wraps an ImportPaletteControl as a wizard page. On initialize it shows the current palette. On
 * moving next it checks the control's fields: a failed check cancels the move, and a passing one
 * stores the control's Imported value in the provider's PropertyBag under "Palette" for
 * GeneralImport.Import to read.
 */
using System.ComponentModel;
using Cyotek.ApplicationServices.ImportExport;
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Import.General
{
  public class ImportWizardPage : WizardPage<ColorPalette>
  {
    private System.ComponentModel.IContainer _components;

    private ImportPaletteControl _importControl;

    public ImportWizardPage()
      : this(null)
    {
    }

    public ImportWizardPage(ColorPalette current)
      : base(current)
    {
      this.InitializeComponent();
    }

    protected override void OnInitialize(WizardPageEventArgs e)
    {
      base.OnInitialize(e);

      _importControl.Palette = base.Current.Palette;
    }

    protected override void OnMoveNext(WizardPageEventArgs e)
    {
      if (!_importControl.ValidateFields())
      {
        e.Cancel = true;
      }
      else
      {
        e.Provider.PropertyBag["Palette"] = _importControl.Imported;
      }

      // The base handler runs in both branches, and on failure it sees e.Cancel already set.
      base.OnMoveNext(e);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._importControl = new ImportPaletteControl();
      this.SuspendLayout();
      // 
      // _importControl
      // 
      this._importControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this._importControl.Location = new System.Drawing.Point(0, 0);
      this._importControl.Name = "_importControl";
      this._importControl.Size = new System.Drawing.Size(449, 262);
      this._importControl.TabIndex = 0;
      // 
      // ImportWizardPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._importControl);
      this.Name = "ImportWizardPage";
      this.Size = new System.Drawing.Size(449, 262);
      this.ResumeLayout(false);
    }
  }
}
