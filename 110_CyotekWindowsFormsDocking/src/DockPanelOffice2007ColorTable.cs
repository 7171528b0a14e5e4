/*
 * Adds, as abstract members, the button gradient stops and selected border that only the Office
 * 2007 look needs, so every concrete palette must supply them. DrawButtonBackground casts the
 * renderer's table to this type and draws no background when the cast fails.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.Docking
{
  internal abstract class DockPanelOffice2007ColorTable : DockPanelProfessionalColorTable
  {
    #region Constructors

    protected DockPanelOffice2007ColorTable()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Begin, middle and end form a three-stop vertical fill. The button's top half runs from begin
    /// to middle, and its bottom half runs from middle to end.
    /// </summary>
    public abstract Color ButtonPressedGradientBegin { get; }

    public abstract Color ButtonPressedGradientEnd { get; }

    public abstract Color ButtonPressedGradientMiddle { get; }

    public abstract Color ButtonSelectedBorder { get; }

    public abstract Color ButtonSelectedGradientBegin { get; }

    public abstract Color ButtonSelectedGradientEnd { get; }

    public abstract Color ButtonSelectedGradientMiddle { get; }

    #endregion Properties
  }
}
