/*
 * Property attribute that carries a category, display text and order index for presenting an
 * effect setting. All three are plain settable values with no checks, and OrderIndex defaults to
 * 0.
 */
using System;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Property design metadata attribute
  /// </summary>
  /// <seealso cref="System.Attribute" />
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class DesignHintAttribute : Attribute
  {
    #region Fields

    private string _category;

    private string _displayText;

    private int _orderIndex;

    #endregion

    #region Properties

    public string Category
    {
      get => _category;
      set => _category = value;
    }

    public string DisplayText
    {
      get => _displayText;
      set => _displayText = value;
    }

    public int OrderIndex
    {
      get => _orderIndex;
      set => _orderIndex = value;
    }

    #endregion
  }
}
