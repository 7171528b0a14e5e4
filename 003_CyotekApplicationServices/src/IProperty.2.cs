/*
 * A typed view of a property; its T-typed DefaultValue and Value hide the object-typed members of
 * IProperty.
 */
namespace Cyotek.ApplicationServices
{
  public interface IProperty<T> : IProperty
  {
    #region  Properties

    T DefaultValue { get; set; }

    T Value { get; set; }
    #endregion
  }
}
