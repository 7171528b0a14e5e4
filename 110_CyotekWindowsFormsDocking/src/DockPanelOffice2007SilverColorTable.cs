/*
 * Provides the silver Office 2007 palette, overriding the same members as the blue table. Each
 * getter returns a fixed colour, an Office2007SilverColors entry, or another property of this
 * table. Many caption, tab and document colours reuse the CaptionGradientBegin and
 * CaptionGradientEnd pair, and the renderer reads them all through the base table type. Base
 * members not overridden here still apply. Those that chain to overridden ones resolve to silver
 * values; for example, InactiveDocumentBorder reads DockPanelBorder, which returns ToolStripBorder
 * here.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.Docking
{
  internal class DockPanelOffice2007SilverColorTable : DockPanelOffice2007ColorTable
  {
    #region Constructors

    public DockPanelOffice2007SilverColorTable()
    {
    }

    #endregion Constructors

    #region Properties

    public override Color ActiveCaptionGradientBegin
    {
      get { return Office2007SilverColors.CaptionGradientBegin; }
    }

    public override Color ActiveCaptionGradientEnd
    {
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    public override Color ActiveCaptionText
    {
      get { return Office2007SilverColors.CaptionText; }
    }

    /// <summary>
    /// The active document sits on plain white with black text, whatever the palette entries are.
    /// </summary>
    public override Color ActiveDocument
    {
      get { return Color.White; }
    }

    public override Color ActiveDocumentBorder
    {
      get { return Office2007SilverColors.ToolStripBorder; }
    }

    public override Color ActiveDocumentGradientBegin
    {
      get { return Office2007SilverColors.ToolStripGradientBegin; }
    }

    /// <summary>
    /// Begin and end both return ToolStripGradientBegin, so this gradient renders as a single solid
    /// colour.
    /// </summary>
    public override Color ActiveDocumentGradientEnd
    {
      get { return Office2007SilverColors.ToolStripGradientBegin; }
    }

    public override Color ActiveDocumentText
    {
      get { return Color.Black; }
    }

    public override Color ActiveTabBorder
    {
      get { return Office2007SilverColors.ToolStripBorder; }
    }

    public override Color ActiveTabText
    {
      get { return Office2007SilverColors.CaptionText; }
    }

    /// <summary>
    /// Tool tabs use the caption pair in reverse order, CaptionGradientEnd first. The renderer
    /// takes this begin colour for the strip's highlight band.
    /// </summary>
    public override Color ActiveToolTabGradientBegin
    {
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    public override Color ActiveToolTabGradientEnd
    {
      get { return Office2007SilverColors.CaptionGradientBegin; }
    }

    public override Color ApplicationWorkspace
    {
      get { return Office2007SilverColors.ApplicationWorkspace; }
    }

    /// <summary>
    /// Auto-hide tabs take their border from MenuBorder rather than ToolStripBorder, which the
    /// document and tab borders use.
    /// </summary>
    public override Color AutoHideTabBorder
    {
      get { return Office2007SilverColors.MenuBorder; }
    }

    public override Color AutoHideTabGradientBegin
    {
      get { return Office2007SilverColors.CaptionGradientBegin; }
    }

    public override Color AutoHideTabGradientEnd
    {
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    public override Color AutoHideTabText
    {
      get { return Office2007SilverColors.CaptionText; }
    }

    public override Color ButtonPressedBorder
    {
      get { return Office2007SilverColors.ButtonPressedBorder; }
    }

    /// <summary>
    /// This member and the other six button gradient and border members below are abstract in the
    /// Office 2007 base table and must be supplied. DrawButtonBackground uses them for the
    /// three-stop pressed and selected fills and their borders.
    /// </summary>
    public override Color ButtonPressedGradientBegin
    {
      get { return Office2007SilverColors.ButtonPressedGradientBegin; }
    }

    public override Color ButtonPressedGradientEnd
    {
      get { return Office2007SilverColors.ButtonPressedGradientEnd; }
    }

    public override Color ButtonPressedGradientMiddle
    {
      get { return Office2007SilverColors.ButtonPressedGradientMiddle; }
    }

    public override Color ButtonSelectedBorder
    {
      get { return Office2007SilverColors.ButtonSelectedBorder; }
    }

    public override Color ButtonSelectedGradientBegin
    {
      get { return Office2007SilverColors.ButtonSelectedGradientBegin; }
    }

    public override Color ButtonSelectedGradientEnd
    {
      get { return Office2007SilverColors.ButtonSelectedGradientEnd; }
    }

    public override Color ButtonSelectedGradientMiddle
    {
      get { return Office2007SilverColors.ButtonSelectedGradientMiddle; }
    }

    public override Color ButtonSelectedHighlight
    {
      get { return Office2007SilverColors.ButtonSelectedHighlight; }
    }

    /// <summary>
    /// Reuses ButtonSelectedBorder, so the two border colours cannot drift apart.
    /// </summary>
    public override Color ButtonSelectedHighlightBorder
    {
      get { return Office2007SilverColors.ButtonSelectedBorder; }
    }

    /// <summary>
    /// Resolves through SplitterOutline, so the dock outline is the first stop of the
    /// pressed-button gradient.
    /// </summary>
    public override Color DockOutline
    {
      get { return this.SplitterOutline; }
    }

    public override Color DockPanel
    {
      get { return Office2007SilverColors.ToolStripBackground; }
    }

    public override Color DockPanelBorder
    {
      get { return Office2007SilverColors.ToolStripBorder; }
    }

    public override Color DockPanelGradientBegin
    {
      get { return Office2007SilverColors.ToolStripPanelGradientBegin; }
    }

    public override Color DockPanelGradientEnd
    {
      get { return Office2007SilverColors.ToolStripPanelGradientEnd; }
    }

    public override Color DockableFormBackColor
    {
      get { return Office2007SilverColors.FormBackground; }
    }

    public override Color DocumentStrip
    {
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    public override Color InactiveCaptionGradientBegin
    {
      get { return Office2007SilverColors.CaptionGradientBegin; }
    }

    public override Color InactiveCaptionGradientEnd
    {
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    public override Color InactiveCaptionText
    {
      get { return Office2007SilverColors.CaptionText; }
    }

    public override Color InactiveDocumentGradientBegin
    {
      get { return Office2007SilverColors.CaptionGradientBegin; }
    }

    public override Color InactiveDocumentGradientEnd
    {
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    /// <summary>
    /// Inactive document text is fixed black here, unlike the blue table, which uses the caption
    /// text colour.
    /// </summary>
    public override Color InactiveDocumentText
    {
      get { return Color.Black; }
    }

    public override Color InactiveTabText
    {
      get { return Office2007SilverColors.CaptionText; }
    }

    /// <summary>
    /// Borrowing the pressed-button begin colour ties the splitter and dock outlines to the
    /// pressed-button look.
    /// </summary>
    public override Color SplitterOutline
    {
      get { return Office2007SilverColors.ButtonPressedGradientBegin; }
    }

    public override Color TabSeparator
    {
      get { return Office2007SilverColors.ToolStripBorder; }
    }

    public override Color TabStrip
    {
      // The tool window strip's base fill, and the same colour as DocumentStrip above.
      get { return Office2007SilverColors.CaptionGradientEnd; }
    }

    #endregion Properties
  }
}
