namespace Cyotek.Windows.Forms;

using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;

/// <summary>
/// Represents a customized version of <see cref="ToolStrip"/> which
/// scales its images according to the display DPI.
/// </summary>
/// <example title="Creating a ToolStrip with dynamic image scaling">
/// <code lang="cs">var toolStrip = new Cyotek.Windows.Forms.ToolStrip();
///
/// toolStrip.Items.Add(new ToolStripButton("Cut"));
/// toolStrip.Items.Add(new ToolStripButton("Paste"));
/// toolStrip.Items.Add(new ToolStripButton("Copy"));
///
/// this.Controls.Add(toolStrip);</code>
/// </example>
/// <example title="Creating a ToolStrip with dynamic image scaling (using initialization syntax)">
/// <code lang="cs">this.Controls.Add(new Cyotek.Windows.Forms.ToolStrip(
///   new ToolStripButton("Cut"),
///   new ToolStripButton("Paste"),
///   new ToolStripButton("Copy")
///   ));</code>
/// </example>
/// <seealso cref="System.Windows.Forms.ToolStrip" />
public class ToolStrip : System.Windows.Forms.ToolStrip
{
  #region Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="ToolStrip" /> class.
  /// </summary>
  public ToolStrip()
  {
    // The default ImageScalingSize is scaled in place for the current display DPI.
    SetImageScale(this);
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="ToolStrip" /> class.
  /// </summary>
  /// <param name="items">The items.</param>
  public ToolStrip(params ToolStripItem[] items)
    : base(items)
  {
    // Items go to the base constructor first; scaling afterwards only changes ImageScalingSize.
    SetImageScale(this);
  }

  #endregion

  #region Methods

  /// <summary>
  /// DPI aware <see cref="ToolStrip.ImageScalingSize"/> setter.
  /// </summary>
  /// <param name="toolStrip">The toolStrip to update.</param>
  public static void SetImageScale(System.Windows.Forms.ToolStrip toolStrip)
  {
    Size imageScalingSize;

    imageScalingSize = toolStrip.ImageScalingSize;

    SetImageScale(toolStrip, imageScalingSize.Width, imageScalingSize.Height);
  }

  /// <summary>
  /// DPI aware <see cref="ToolStrip.ImageScalingSize"/> setter.
  /// </summary>
  /// <param name="toolStrip">The toolStrip to update.</param>
  /// <param name="size">Size of the scaled image.</param>
  public static void SetImageScale(System.Windows.Forms.ToolStrip toolStrip, Size size)
  {
    SetImageScale(toolStrip, size.Width, size.Height);
  }

  /// <summary>
  /// DPI aware <see cref="ToolStrip.ImageScalingSize"/> setter.
  /// </summary>
  /// <param name="toolStrip">The toolStrip to update.</param>
  /// <param name="width">Width of the scaled image.</param>
  /// <param name="height">Height of the scaled image.</param>
  public static void SetImageScale(System.Windows.Forms.ToolStrip toolStrip, int width, int height)
  {
    // The scaled values are truncated to whole pixels by the int cast.
    width = (int)DesktopScaler.ScaleWidth(width);
    height = (int)DesktopScaler.ScaleHeight(height);

    // Each call scales the value it is given, so calling the one-argument overload twice on the
    // same strip scales twice.
    toolStrip.ImageScalingSize = new Size(width, height);
  }

  internal static void SetItemsFont(System.Windows.Forms.ToolStrip control, Font value)
  {
    control.Font = value;

    // Each item gets the font explicitly, as well as the strip itself.
    for (var i = 0; i < control.Items.Count; i++)
    {
      control.Items[i].Font = value;
    }
  }

  #endregion
}
