using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace Cyotek.Spriter
{
  /// <summary>
  /// The project's custom fields; keeps each field's Parent pointing at this collection while it is a
  /// member and reports a field's changes through PropertyChanged (the field is the sender).
  /// </summary>
  public class CustomFieldCollection : ObservableCollection<CustomField>
  {
    #region Events

    public new event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Properties

    public CustomField this[string name]
    {
      get { return this.FirstOrDefault(field => field.Name == name); }
    }

    #endregion

    #region Methods

    public bool Contains(string name)
    {
      return this[name] != null;
    }

    internal void NotifyFieldChange(CustomField field, string propertyName)
    {
      this.PropertyChanged?.Invoke(field, new PropertyChangedEventArgs(propertyName));
    }

    protected override void ClearItems()
    {
      foreach (CustomField field in this)
      {
        field.Parent = null;
      }

      base.ClearItems();
    }

    protected override void InsertItem(int index, CustomField item)
    {
      item.Parent = this;

      base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
      this[index].Parent = null;

      base.RemoveItem(index);
    }

    protected override void SetItem(int index, CustomField item)
    {
      this[index].Parent = null;
      item.Parent = this;

      base.SetItem(index, item);
    }

    #endregion
  }
}
