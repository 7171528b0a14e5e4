/*
 * A list of MenuButtonItem that sets each inserted item's Parent to the owner given at
 * construction. A list made with the parameterless constructor, such as the button's top-level
 * one, sets Parent to null.
 */
using System.Collections.ObjectModel;

namespace Cyotek.Windows.Forms
{
  public class MenuButtonCollection : Collection<MenuButtonItem>
  {
    #region Instance Fields

    private readonly MenuButtonItem owner;

    #endregion

    #region Constructors

    public MenuButtonCollection()
    {
    }

    public MenuButtonCollection(MenuButtonItem owner)
      : this()
    {
      this.owner = owner;
    }

    #endregion

    #region Methods

    public MenuButtonItem Add(string text)
    {
      MenuButtonItem item = new MenuButtonItem
      {
        Text = text
      };

      this.Add(item);

      return item;
    }

    public void AddSeparator()
    {
      if (this.Count > 0)
      {
        this.Add(StringTable.bgv(21301));
      }
    }

    /// <summary>
    /// Collection&lt;T&gt; routes both Add and Insert through here, so every added item gets its
    /// Parent set before it is stored.
    /// </summary>
    protected override void InsertItem(int index, MenuButtonItem item)
    {
      item.Parent = this.owner;
      base.InsertItem(index, item);
    }

    #endregion
  }
}
