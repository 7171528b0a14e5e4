using System;

namespace Cyotek
{
  /// <summary>
  /// Stores the product title shown in place of the product name.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyProductTitleAttribute : Attribute
  {
    #region Constructors

    public AssemblyProductTitleAttribute(string title)
    {
      this.Title = title;
    }

    #endregion

    #region Properties

    public string Title { get; }

    #endregion
  }
}
