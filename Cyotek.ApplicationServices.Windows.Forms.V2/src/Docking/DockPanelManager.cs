using System;
using System.Collections.Generic;
using Cyotek.ApplicationServices.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// The render mode shared by every <see cref="DockPanel"/> of the process; a mode is drawn by
  /// the matching <see cref="DockPanelRendererTheme"/>. DockPanelSuite only takes a theme while a
  /// panel is empty, so a panel that already holds windows keeps its look until it is rebuilt.
  /// </summary>
  public static class DockPanelManager
  {
    #region Fields

    private static readonly List<WeakReference> _panels = new List<WeakReference>();

    private static DockPanelRenderMode? _renderMode;

    #endregion

    #region Properties

    public static DockPanelRenderMode RenderMode
    {
      get { return _renderMode ?? DockPanelRenderMode.Professional; }
      set
      {
        _renderMode = value;

        _panels.RemoveAll(reference => !reference.IsAlive);

        foreach (WeakReference reference in _panels)
        {
          if (reference.Target is DockPanel panel)
          {
            ApplyRenderMode(panel);
          }
        }
      }
    }

    #endregion

    #region Methods

    internal static void Register(DockPanel panel)
    {
      _panels.Add(new WeakReference(panel));

      if (_renderMode.HasValue)
      {
        ApplyRenderMode(panel);
      }
    }

    private static void ApplyRenderMode(DockPanel panel)
    {
      ThemeBase theme;

      switch (RenderMode)
      {
        case DockPanelRenderMode.Office2007Blue:
          theme = DockPanelRendererTheme.Office2007Blue();
          break;
        case DockPanelRenderMode.Office2007Black: // no black colour table: the nearest is silver
        case DockPanelRenderMode.Office2007Silver:
          theme = DockPanelRendererTheme.Office2007Silver();
          break;
        case DockPanelRenderMode.System:
          theme = DockPanelRendererTheme.System();
          break;
        case DockPanelRenderMode.VisualStyles:
          theme = DockPanelRendererTheme.VisualStyles();
          break;
        case DockPanelRenderMode.Custom:
          theme = null;
          break;
        default:
          theme = DockPanelRendererTheme.Professional();
          break;
      }

      if (theme != null && panel.Contents.Count == 0 && panel.Panes.Count == 0 && panel.FloatWindows.Count == 0)
      {
        panel.Theme = theme;
      }
    }

    #endregion
  }
}
