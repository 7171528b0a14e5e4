using System;

namespace Cyotek
{
  /// <summary>
  /// Stores the name of the product component the assembly belongs to.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyProductComponentAttribute : Attribute
  {
    #region Constructors

    public AssemblyProductComponentAttribute(string componentName)
    {
      this.ComponentName = componentName;
    }

    #endregion

    #region Properties

    public string ComponentName { get; }

    #endregion
  }
}
