/*
 * Class attribute that fixes an effect's EffectCategory when it is constructed. The value is
 * read-only, only one is allowed per class, and subclasses inherit it.
 */
using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Effect category metadata attribute
  /// </summary>
  /// <seealso cref="System.Attribute" />
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
  public sealed class EffectCategoryAttribute : Attribute
  {
    #region Constructors

    public EffectCategoryAttribute(EffectCategory category)
    {
      this.Category = category;
    }

    #endregion

    #region Properties

    public EffectCategory Category { get; }

    #endregion
  }
}
