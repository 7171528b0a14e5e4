using System;
using WeifenLuo.WinFormsUI.Docking;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// A form that a <see cref="DockPanel"/> hosts through its <see cref="DockingHandler"/>.
  /// </summary>
  public interface IDockableForm : IDockContent
  {
    #region Properties

    DockingHandler DockingHandler { get; }

    #endregion

    #region Methods

    new void OnActivated(EventArgs e);

    new void OnDeactivate(EventArgs e);

    void OnShowTabPageContextMenu(EventArgs e);

    #endregion
  }
}
