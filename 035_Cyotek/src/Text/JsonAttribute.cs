using System;

namespace Cyotek.Text
{
  /// <summary>
  /// Marks a type for JSON, or gives a member the key it is written and read under.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Property | AttributeTargets.Field)]
  public sealed class JsonAttribute : Attribute
  {
    #region Constructors

    public JsonAttribute()
    {
    }

    public JsonAttribute(string key)
    {
      this.Key = key;
    }

    #endregion

    #region Properties

    public string Key { get; }

    #endregion
  }
}
