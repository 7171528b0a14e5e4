/*
 * A text editor control that starts with a sunken 3D border and, once loaded outside the designer,
 * takes its font from the application settings' fixed font. Font is hidden from the property grid
 * and from designer serialization, so no designer-set font is stored for it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.TextEditor;

namespace Cyotek.Web.Crawler.Ui
{
  internal sealed class FixedBorderTextEditor : TextEditorControl
  {
    #region Constructors

    public FixedBorderTextEditor()
    {
      this.EditorBorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    }

    #endregion

    #region Properties

    /// <summary>
    /// This default matches the Fixed3D set in the constructor, so the designer treats Fixed3D as
    /// unchanged and does not write it out.
    /// </summary>
    [DefaultValue(typeof(System.Windows.Forms.BorderStyle), "Fixed3D")]
    public System.Windows.Forms.BorderStyle EditorBorderStyle
    {
      get { return base.BorderStyle; }
      set { base.BorderStyle = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      get { return base.Font; }
      set { base.Font = value; }
    }

    #endregion

    #region Protected Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Skipped at design time so the designer never reads the settings service. If there is no
      // service or no settings, the base font is kept.
      if (!Cyotek.Windows.Forms.Extensions.IsDesignTime(this))
      {
        AppSettings settings;

        settings = ServiceManager.Current?.Settings;

        if (settings != null)
        {
          this.Font = settings.FixedFont;
        }
      }
    }

    #endregion
  }
}
