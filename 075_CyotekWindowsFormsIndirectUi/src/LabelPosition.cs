namespace Cyotek.Windows.Forms.IndirectUi
{
  public enum LabelPosition
  {
    /// <summary>
    /// Let the editor decide where to place the UI setting label.
    /// </summary>
    Default,

    /// <summary>
    /// Place the UI setting label at the top.
    /// </summary>
    Top,

    /// <summary>
    /// Place the UI setting label on the left.
    /// </summary>
    Left
  }
}
