using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the appropriate layout category for a class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
  public sealed class LayoutHintAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// Several hints may be applied to one class, and each can have its own order index.
    /// </summary>
    private readonly LayoutHint _hint;
    private readonly int _orderIndex;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LayoutHintAttribute" /> class.
    /// </summary>
    /// <param name="hint">The hint.</param>
    public LayoutHintAttribute(LayoutHint hint)
      : this(hint, -1)
    {
      _hint = hint;
    }

    public LayoutHintAttribute(LayoutHint hint, int orderIndex)
    {
      _hint = hint;
      // An order index of -1 is what the single-argument constructor passes when no order is
      // given.
      _orderIndex = orderIndex;
    }
    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the hint.
    /// </summary>
    /// <value>The hint.</value>
    public LayoutHint Hint
    {
      get { return _hint; }
    }

    /// <summary>
    /// Returns -1 when the attribute was declared without an order index.
    /// </summary>
    public int OrderIndex
    {
      get { return _orderIndex; }
    }

    #endregion
  }
}
