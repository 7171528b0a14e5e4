using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Custom control supporting checking and unchecking nested items in enum based lists
  /// </summary>
  internal class EnumCheckedListBox : System.Windows.Forms.CheckedListBox
  {
    #region Private Fields

    private bool _internalCheckChange;

    private Type _type;

    private Enum _value;

    #endregion Private Fields

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumCheckedListBox"/> class.
    /// </summary>
    public EnumCheckedListBox()
    {
      // Without this, a first click only selects and a second click toggles, which would feel
      // broken for a flags editor.
      this.CheckOnClick = true;
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Gets a value indicating whether the item should be checked on click, rather than requiring a double-click.
    /// </summary>
    /// <value>Setting this property always enables checking on click.</value>
    [DefaultValue(true)]
    public bool AlwaysCheckOnClick
    {
      get{ return this.CheckOnClick; }
      // The setter ignores the value, so the property can never turn check-on-click off.
      set
      {
        // required state
        this.CheckOnClick = true;
      }
    }

    /// <summary>
    /// Gets or sets the enumeration value the list represents
    /// </summary>
    /// <value>The enumeration value.</value>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Enum EnumValue
    {
      // The checked boxes are the source of truth; the stored _value is only the starting state
      // and goes stale after user edits.
      get { return (Enum)Enum.ToObject(this._type, this.GetCheckedFlags()); }
      set
      {
        // Old items are cleared first, or a second assignment would append a second copy of every
        // enum member.
        this.Items.Clear();
        this._value = value;
        this._type = value.GetType();
        // Items must exist before setValue runs, because SetCheckedFlags walks the item list.
        reflectEnum();
        setValue();
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Add an item to the CheckList
    /// </summary>
    /// <param name="value">The numeric value of this item</param>
    /// <param name="text">The text to display for this item</param>
    /// <returns>The EnumItem object just added</returns>
    public EnumItem AddItem(int value, string text)
    {
      EnumItem value1 = new EnumItem(value, text);
      this.Items.Add(value1);

      return value1;
    }

    /// <summary>
    /// Add an item to the CheckList
    /// </summary>
    /// <param name="item">The item to add</param>
    /// <returns>The EnumItem object just added</returns>
    public EnumItem AddItem(EnumItem item)
    {
      this.Items.Add(item);

      return item;
    }

    /// <summary>
    /// Gets the value of all the checked items as a single numeric value
    /// </summary>
    /// <returns></returns>
    public int GetCheckedFlags()
    {
      int value = default;
      EnumItem item;

      for (int i = 0; i < this.Items.Count; i++)
      {
        if (this.GetItemChecked(i))
        {
          item = this.Items[i] as EnumItem;
          // Items that are not EnumItem would make this null and throw; the list is expected to
          // hold only EnumItems.
          value |= item.FlagValue;
        }
      }

      return value;
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Raises the ItemCheck event.
    /// </summary>
    /// <param name="e">An <see cref="ItemCheckEventArgs"/> that contains the event data.</param>
    protected override void OnItemCheck(System.Windows.Forms.ItemCheckEventArgs e)
    {
      EnumItem thisItem;

      // The flag guards against re-entry, since SetCheckedFlags raises ItemCheck again for every
      // item it changes.
      base.OnItemCheck(e);

      // if we're internally updating, ignore this event
      if (this._internalCheckChange)
      {
        return;
      }

      thisItem = this.Items[e.Index] as EnumItem;
      // e.NewValue is used because GetItemChecked still reports the old state while this event is
      // running.
      this.UpdateItemFlag(thisItem, e.NewValue);
    }

    /// <summary>
    /// Changes the checked items on the checkbox list to match value
    /// </summary>
    /// <param name="value">The numeric value of the checked items</param>
    protected void SetCheckedFlags(int value)
    {
      EnumItem item;

      // The flag stops OnItemCheck from recomputing flags while items are set here. An exception
      // mid-loop would leave it true and ignore later clicks.
      this._internalCheckChange = true;

      for (int i = 0; i < this.Items.Count; i++)
      {
        item = this.Items[i] as EnumItem;
        // A zero member such as None is checked only when the whole value is zero; the usual mask
        // test would always pass for zero.
        if (item.FlagValue == 0)
        {
          this.SetItemChecked(i, value == 0);
        }
        else
        {
          // Composite members are checked only when all their bits are set. For example, with
          // Read=1, Write=2 and ReadWrite=3, a value of 1 checks Read but not ReadWrite.
          if ((item.FlagValue & value) == item.FlagValue)
          {
            if (item.FlagValue != 0)
            {
              this.SetItemChecked(i, true);
              continue;
            }
          }

          this.SetItemChecked(i, false);
        }
      }

      this._internalCheckChange = false;
    }

    /// <summary>
    /// Handles the checking or unchecking of a value.
    /// </summary>
    /// <param name="thisItem">The item.</param>
    /// <param name="state">The check state.</param>
    protected void UpdateItemFlag(EnumItem thisItem, CheckState state)
    {
      int value = 0;
      EnumItem item;

      int thisValue = thisItem.FlagValue;

      if (thisValue == 0)
      {
        // Checking a zero member clears every other box before the value is rebuilt.
        this.SetCheckedFlags(0);
      }

      for (int i = 0; i < this.Items.Count; i++)
      {
        if (this.GetItemChecked(i))
        {
          item = this.Items[i] as EnumItem;
          value |= item.FlagValue;
        }
      }

      // The clicked item's new state is applied on top of the other checked boxes, since its own
      // box still shows the old state.
      if (state != CheckState.Unchecked)
      {
        // additional flags
        value |= thisItem.FlagValue;
      }
      else
      {
        // remove conflicting flags
        value &= ~thisItem.FlagValue;
      }

      this.SetCheckedFlags(value);
    }

    #endregion Protected Methods

    #region Private Methods

    private void setValue()
    {
      // The conversion to int fails on enum members outside the int range, such as large uint or
      // long values.
      this.SetCheckedFlags((int)Convert.ChangeType(this._value, typeof(int)));
    }

    private void reflectEnum()
    {
      string[] names = Enum.GetNames(this._type);

      for (int i = 0; i < names.Length; i++)
      {
        string v = names[i];
        // Aliases with the same value each get their own item, and they always end up checked
        // together.
        int n = (int)Convert.ChangeType(Enum.Parse(this._type, v), typeof(int));

        this.AddItem(n, v);
      }
    }

    #endregion Private Methods
  }
}
