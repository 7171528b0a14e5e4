/*
 * A combo box on a command bar that can be sized and focused. It tracks its selection both by
 * index and by item, and may be made editable.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IComboBoxCommandBarItem : ISizableCommandBarItem, IFocusableCommandBarItem
  {
    #region  Events

    event EventHandler SelectedIndexChanged;

    #endregion

    #region  Properties

    bool Editable { get; set; }

    int SelectedIndex { get; set; }

    ICommandBarItem SelectedItem { get; set; }

    #endregion
  }
}
