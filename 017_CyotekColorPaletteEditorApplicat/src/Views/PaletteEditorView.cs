/*
 * Base view for palette editing. It exposes the application, palette and settings as typed
 * properties and postpones refreshes until the view is active.
 */
using System.ComponentModel;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  public class PaletteEditorView : ViewerInterfaceBase
  {
    #region Properties

    /// <summary>
    /// This casts the base Application to the palette editor interface, so it throws if the host
    /// application has a different type.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPaletteEditorApplication Application => (IPaletteEditorApplication)base.Application;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorPalette Palette => this.Application?.Palette;

    /// <summary>
    /// The null-conditional means this returns null instead of throwing while no application is
    /// attached.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPaletteEditorSettings Settings => (IPaletteEditorSettings)((IApplication)this.Application)?.Settings;

    #endregion Properties

    #region Methods

    /// <summary>
    /// A refresh that was requested while the view was inactive is replayed when the view becomes
    /// active.
    /// </summary>
    protected sealed override void OnActivated()
    {
      base.OnActivated();

      if (this.IsUpdatePending)
      {
        this.OnRefreshRequest();
      }
    }

    /// <summary>
    /// Only an active view rebuilds its contents. An inactive view just sets IsUpdatePending, which
    /// OnActivated checks later. Both overrides are sealed, so subclasses can customise the refresh
    /// only through RefreshContents.
    /// </summary>
    protected sealed override void OnRefreshRequest()
    {
      base.OnRefreshRequest();

      if (this.IsActive)
      {
        this.RefreshContents();
      }
      else
      {
        this.IsUpdatePending = true;
      }
    }

    /// <summary>
    /// Derived views override this to redraw. It is called only while the view is active.
    /// </summary>
    protected virtual void RefreshContents()
    {
    }

    #endregion Methods
  }
}
