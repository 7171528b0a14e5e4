using System;
using Cyotek.ApplicationServices.Windows.Forms.PropertySystem;

namespace Cyotek.ApplicationServices.PropertySystem
{
  /// <summary>
  /// Represents an <see cref="Enum"/> property.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  public class EnumProperty<T> : SelectProperty<T>
    where T : struct
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    public EnumProperty()
      : this(null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public EnumProperty(string name)
      : this(name, default(T))
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public EnumProperty(string name, T defaultValue)
      : this(name, defaultValue, false)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    public EnumProperty(string name, T defaultValue, string labelText)
      : this(name, defaultValue, false, labelText)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    public EnumProperty(string name, T defaultValue, bool isReadOnly, string labelText)
      : this(name, defaultValue, isReadOnly, labelText, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="canAddItemCallback">The can add item callback.</param>
    public EnumProperty(string name, T defaultValue, Predicate<T> canAddItemCallback)
      : this(name, defaultValue, false, canAddItemCallback)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    public EnumProperty(string name, T defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, (string)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="canAddItemCallback">The can add item callback.</param>
    public EnumProperty(string name, T defaultValue, bool isReadOnly, Predicate<T> canAddItemCallback)
      : this(name, defaultValue, isReadOnly, null, canAddItemCallback)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="labelText">The label text.</param>
    /// <param name="canAddItemCallback">The can add item callback.</param>
    public EnumProperty(string name, T defaultValue, string labelText, Predicate<T> canAddItemCallback)
      : this(name, defaultValue, false, labelText, canAddItemCallback)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnumProperty{T}"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <param name="isReadOnly">if set to <see langword="true "/> this instance is read only.</param>
    /// <param name="labelText">The label text.</param>
    /// <param name="canAddItemCallback">The can add item callback.</param>
    public EnumProperty(string name, T defaultValue, bool isReadOnly, string labelText, Predicate<T> canAddItemCallback)
      : base(name, defaultValue, isReadOnly, labelText)
    {
      // The struct constraint also admits non-enum types, so the constructor checks at run time
      // and throws for anything that is not an enum.
      if (!typeof(T).IsEnum)
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(15959));
      }

      // The list is filled once, in the constructor. Without a callback, only the members allowed
      // by CanAddItem are listed.
      this.LoadItems(canAddItemCallback);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the value of this property.
    /// </summary>
    /// <returns>
    /// The value whose type is represented by the <see cref="Property.PropertyType"/> property.
    /// </returns>
    public override T Value
    {
      get
      {
        return base.Value;
      }

      set
      {
        // The enum value is converted to Int32 before it is stored, so the stored value is always
        // numeric.
        this.PropertyValue = Convert.ToInt32(value);
      }
    }

    /// <summary>
    /// Gets or sets the value property. The value may be stored internally in a different format, especially if the owner can be persisted out.
    /// </summary>
    /// <value></value>
    protected override object PropertyValue
    {
      get
      {
        return base.PropertyValue;
      }

      set
      {
        string name;

        name = value as string;

        // A non-empty string is read as a member name, ignoring case. A name that does not parse,
        // or any value that is not a string, is stored unchanged.
        if (!string.IsNullOrEmpty(name))
        {
          T valueOfName;

          if (EnumExtensions.TryParse<T>(name, true, out valueOfName))
          {
            value = valueOfName;
          }
        }

        base.PropertyValue = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Determines whether the current value of the specified <paramref name="item"/> can be added to the list.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns></returns>
    protected bool CanAddItem(T item)
    {
      // Members that IsEnumBrowsable rejects are left out of the default list.
      return item.IsEnumBrowsable();
    }

    /// <summary>
    /// Loads this property value from the specified settings store
    /// </summary>
    /// <param name="storage">The settings store.</param>
    protected override void Load(ISettingsKey storage)
    {
      if (string.IsNullOrEmpty(this.Name))
      {
        throw new InvalidOperationException(StringResourceLoader.LookupString(15892));
      }

      // A missing entry gives DefaultValue, which is default(T) (the member with value 0) when no
      // default was given.
      this.Value = storage.GetEnum<T>(this.Name, this.DefaultValue);
    }

    /// <summary>
    /// Loads the items.
    /// </summary>
    /// <param name="canAddItemCallback">The can add item callback.</param>
    protected virtual void LoadItems(Predicate<T> canAddItemCallback)
    {
      SelectPropertyItemCollection<T> items;

      items = this.Items;

      // Clearing first means that calling this again replaces the list instead of adding duplicate
      // entries.
      items.Clear();

      if (canAddItemCallback == null)
      {
        canAddItemCallback = this.CanAddItem;
      }

      // Enum.GetValues lists members in ascending order of their numeric value, and every member
      // with the same value appears, so aliases can add repeated items.
      foreach (T value in Enum.GetValues(typeof(T)))
      {
        if (canAddItemCallback(value))
        {
          // Each item pairs the member's description, which is the text shown, with the value
          // itself.
          this.Items.Add(new SelectPropertyItem<T>(value.GetEnumDescription<T>(), value));
        }
      }
    }

    #endregion
  }
}
