/*
 * Overrides selected colors of the system color table with system palette values, and takes some
 * inactive-document colors from other properties of the same table.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace Cyotek.Windows.Forms.Docking
{
  internal class DockPanelVisualStylesColorTable : DockPanelSystemColorTable
  {
    public override Color ActiveDocumentBorder
    {
      get
      {
        // Uses the themed text-control border only when visual styles are rendering; otherwise it
        // falls back to the base table's color.
        return Application.RenderWithVisualStyles ? VisualStyleInformation.TextControlBorder : base.ActiveDocumentBorder;
      }
    }

    public override Color InactiveCaptionText
    {
      get { return SystemColors.InactiveCaptionText; }
    }

    public override Color InactiveDocumentBorder
    {
      // Tied to DockPanelBorder, so inactive documents pick up whatever that property returns.
      get { return DockPanelBorder; }
    }

    public override Color InactiveDocumentGradientBegin
    {
      get { return ActiveDocumentGradientBegin; }
    }

    public override Color InactiveDocumentGradientEnd
    {
      // The inactive gradient runs from the active document's start color to the DockPanel color.
      get { return DockPanel; }
    }

    public override Color InactiveDocumentText
    {
      get { return SystemColors.ControlText; }
    }

    public override Color InactiveTabText
    {
      get { return SystemColors.ControlDarkDark; }
    }

    public override Color TabSeparator
    {
      get { return SystemColors.GrayText; }
    }

    public override Color TabStrip
    {
      get { return SystemColors.Control; }
    }

    public override Color TabStripGradientBegin
    {
      get { return SystemColors.Control; }
    }

    public override Color TabStripGradientEnd
    {
      get { return SystemColors.ControlLight; }
    }
  }
}
