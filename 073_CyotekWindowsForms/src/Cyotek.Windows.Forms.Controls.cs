using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Represents a Windows status bar control that displays information about an object, the Windows Forms application, or from the underlying application.
  /// </summary>
  public class StatusStrip : System.Windows.Forms.StatusStrip
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StatusStrip" /> class.
    /// </summary>
    public StatusStrip()
    {
      // Scales the strip's images to the display's DPI, so icons keep their relative size on
      // high-DPI screens.
      ToolStrip.SetImageScale(this);
    }

    #endregion Constructors
  }
}
