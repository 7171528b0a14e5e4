/*
 * Class attribute that carries one AutoLoad flag. [AutoLoad] alone sets it to true through the
 * parameterless constructor, and [AutoLoad(false)] sets it to false.
 */
using System;

namespace Cyotek.ApplicationServices
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class AutoLoadAttribute : Attribute
  {
    #region Constructors

    public AutoLoadAttribute()
      : this(true)
    {
    }

    public AutoLoadAttribute(bool autoLoad)
    {
      this.AutoLoad = autoLoad;
    }

    #endregion

    #region Properties

    public bool AutoLoad { get; private set; }

    #endregion
  }
}
