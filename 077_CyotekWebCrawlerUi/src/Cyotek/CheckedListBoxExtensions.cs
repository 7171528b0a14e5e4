/*
 * Fills a CheckedListBox with one EnumListItem per enum member and reads the checked members back.
 * The populate overloads all funnel into PopulateEnumItemsCore: the first predicate picks which
 * members are added, the second picks which added ones start checked, and a resolver supplies the
 * display text, with enum descriptions as the default. GetCheckedEnumValues unwraps the checked
 * items, so it expects every item to have been added by these methods.
 */
using System;
using System.Windows.Forms;

namespace Cyotek
{
  internal static class CheckedListBoxExtensions
  {
    #region Public Methods

    public static void PopulateEnumItems<T>(this CheckedListBox collection, Predicate<T> valueInitialChecked)
      where T : struct
    {
      // A predicate that always returns false leaves every added item unchecked.
      PopulateEnumItemsChecked(collection, valueInitialChecked, _ => false);
    }

    public static void PopulateEnumItemsChecked<T>(this CheckedListBox collection, Predicate<T> valueInitialChecked, Predicate<T> valueInitialDisabled)
      where T : struct
    {
      PopulateEnumItemsCore(collection, valueInitialChecked, EnumExtensions.GetEnumDescription, valueInitialDisabled);
    }

    public static void PopulateEnumItemsDescribed<T>(this CheckedListBox collection, Predicate<T> valueInitialChecked, Func<T, string> nameResolver)
      where T : struct
    {
      PopulateEnumItemsCore(collection, valueInitialChecked, nameResolver, _ => false);
    }

    public static void PopulateEnumItemsCore<T>(this CheckedListBox collection, Predicate<T> valueInitialChecked, Func<T, string> nameResolver, Predicate<T> valueInitialDisabled)
      where T : struct
    {
      CheckedListBox.ObjectCollection items;

      items = collection.Items;
      items.Clear();
      collection.BeginUpdate();

      foreach (T value in Enum.GetValues(typeof(T)))
      {
        if (valueInitialChecked(value))
        {
          items.Add(new EnumListItem<T>(value, nameResolver(value)));
          if (valueInitialDisabled(value))
          {
            // The item just added sits at Count - 1, so this checks it; for example, the third
            // added member is checked at index 2.
            collection.SetItemChecked(items.Count - 1, true);
          }
        }
      }

      collection.EndUpdate();
    }

    public static T[] GetCheckedEnumValues<T>(this CheckedListBox collection)
      where T : struct
    {
      T[] values;
      CheckedListBox.CheckedItemCollection checkedItems;

      checkedItems = collection.CheckedItems;
      values = new T[checkedItems.Count];

      for (int i = 0; i < checkedItems.Count; i++)
      {
        values[i] = ((EnumListItem<T>)checkedItems[i]).Value;
      }

      return values;
    }

    #endregion Public Methods
  }
}
