using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Simple collection class
  /// </summary>
  public class CommandDropDownItemCollection : ObservableCollection<CommandDropDownItem>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandDropDownItemCollection"/> class.
    /// </summary>
    public CommandDropDownItemCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandDropDownItemCollection"/> class, containing the specified items.
    /// </summary>
    /// <param name="items">The items.</param>
    public CommandDropDownItemCollection(IEnumerable<CommandDropDownItem> items)
      : base(items)
    {
    }

    #endregion
  }
}
