/*
 * Typed layer over Property: each typed member casts the base class's object storage to T, so
 * value changes still pass through the base's equality check, dirty tracking and events.
 */
namespace Cyotek.ApplicationServices.PropertySystem
{
  public abstract class Property<T> : Property, IProperty<T>
  {
    #region Constructors

    protected Property(string name, T defaultValue, bool isReadOnly)
      : this(name, defaultValue, isReadOnly, null)
    {
    }

    protected Property(string name, T defaultValue, bool isReadOnly, string labelText)
      : base(name, defaultValue, isReadOnly, labelText)
    {
    }

    #endregion Constructors

    #region Properties

    public virtual T DefaultValue
    {
      get { return (T)DefaultPropertyValue; }
      set { DefaultPropertyValue = value; }
    }

    public virtual T Value
    {
      get { return (T)PropertyValue; }
      set { PropertyValue = value; }
    }

    #endregion Properties

    #region Interfaces

    /// <summary>
    /// Explicit interface members forward to the virtual typed properties, so subclass overrides
    /// also apply through IProperty&lt;T&gt;.
    /// </summary>
    T IProperty<T>.DefaultValue
    {
      get { return DefaultValue; }
      set { DefaultValue = value; }
    }

    T IProperty<T>.Value
    {
      get { return Value; }
      set { Value = value; }
    }

    #endregion Interfaces
  }
}
