/*
 * Class attribute that carries one flag. The parameterless constructor sets the flag to true, so
 * [AllowMultiple] alone means true and [AllowMultiple(false)] is needed to clear it.
 */
using System;

namespace Cyotek.ApplicationServices
{
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public sealed class AllowMultipleAttribute : Attribute
  {
    #region Constructors

    public AllowMultipleAttribute()
      : this(true)
    {
    }

    public AllowMultipleAttribute(bool allowMultiple)
    {
      this.AllowMultiple = allowMultiple;
    }

    #endregion

    #region Properties

    public bool AllowMultiple { get; private set; }

    #endregion
  }
}
